using System;
using BellaZo.Base.FacadeTransactionData;
using BellaZo.Base.Lib;
using BellaZo.Base.ServiceWcfHosting;
using BellaZo.Tests.Shared;
using BellaZo.MelnoFen.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class WcfServiceTest
    {
        /// <summary>
        /// 419: the Excel add-in's operations answer from the master data (account names) and from
        /// the transaction data (the amount of an account with the drafts included).
        /// </summary>
        [TestMethod]
        public void ServiceOperations_AnswerNamesAndAmounts()
        {
            using (var database = new TestDatabase())
            {
                var realData = new Mock<IPluginTransactionDataSourceRealData>();
                realData.Setup(s => s.GetSimpleBalances(It.IsAny<QueryByDateParameter[]>())).Returns((QueryByDateParameter[] q) => new SimpleBalanceResult(q));
                var plugins = BaseData.Join(database, new PluginFacadeTransactionData(), new Mock<IPluginTransactionDataSinkRealData>().Object,
                    realData.Object, new PluginServiceWcf());
                var chart = new Chart(plugins.Get<IPluginModelFacade>());
                plugins.Get<IPluginTransactionDataFacade>().Draft(chart.CreateCircle(new DateTime(2024, 5, 2), 80m, "Miete"));
                var service = plugins.Get<PluginServiceWcf>();
                service.Start();

                Assert.AreEqual("Erlöse", service.GetAccountName("100", "1", "8400"));
                Assert.AreEqual(80m, service.GetAmount(null, "100", "1", new[] { "1200" }, null, false, new DateTime(2024, 12, 31), true));
                Assert.AreEqual(-80m, service.GetAmount(null, "100", "1", new[] { "8400" }, null, false, new DateTime(2024, 12, 31), true));
            }
        }
    }
}
