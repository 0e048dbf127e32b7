using System;
using System.Linq;
using BellaZo.Base.FacadeTransactionData;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using BellaZo.MelnoFen.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class DraftTest
    {
        /// <summary>
        /// 380 with 432/433: a draft of a document type with a pattern gets the next number, reads
        /// back through the facade (circles and simple balances) after the database opens again,
        /// and is gone once deleted.
        /// </summary>
        [TestMethod]
        public void Draft_IsNumberedByItsDocumentTypeReadsBackAndIsDeleted()
        {
            using (var database = new TestDatabase())
            {
                var plugins = BaseData.Join(database, new PluginFacadeTransactionData(),
                    new Mock<IPluginTransactionDataSinkRealData>().Object, new Mock<IPluginTransactionDataSourceRealData>().Object);
                var facade = plugins.Get<IPluginTransactionDataFacade>();
                var chart = new Chart(plugins.Get<IPluginModelFacade>(), "E{NNNN}");
                var date = new DateTime(2024, 3, 15);

                facade.Draft(chart.CreateCircle(date, 119m, "Rechnung 1"));
                facade.Draft(chart.CreateCircle(date, 50m, "Rechnung 2"));
                BaseData.Open(plugins, database);

                var client = plugins.Get<IPluginModelFacade>().GetAvailable<IMandatoryClient>().Single();
                var query = new QueryByDateFieldParameter(client, null, TransactionDataEnum.Dynamic, date.AddDays(-1), date.AddDays(1));
                var drafts = facade.GetAccountingCircles(query).GetResults(query).OrderBy(c => c.DocumentNumber).ToList();
                CollectionAssert.AreEqual(new[] { "E0001", "E0002" }, drafts.Select(c => c.DocumentNumber).ToArray());
                Assert.IsTrue(drafts.All(c => c.IsDraft()));
                Assert.AreEqual("Rechnung 1", drafts[0].Text);
                var balances = facade.GetSimpleBalances(new QueryByDateParameter(client, null, TransactionDataEnum.Dynamic, date, date));
                Assert.AreEqual(169m, balances.Single(b => b.Account.Number == "1200").Amount);

                plugins.Get<IPluginTransactionDataSinkDynamicData>().Delete(drafts[0]);
                BaseData.Open(plugins, database);
                client = plugins.Get<IPluginModelFacade>().GetAvailable<IMandatoryClient>().Single();
                query = new QueryByDateFieldParameter(client, null, TransactionDataEnum.Dynamic, date.AddDays(-1), date.AddDays(1));
                Assert.AreEqual("E0002", facade.GetAccountingCircles(query).GetResults(query).Single().DocumentNumber);
            }
        }
    }
}
