using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using BellaZo.MelnoFen.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class MasterDataTest
    {
        /// <summary>
        /// 357 with 121/149/395/396: a client with its account type, class, accounts and a
        /// document type saved through the models read back once the database opens again.
        /// </summary>
        [TestMethod]
        public void Save_ChartOfAccounts_ReadsBackAfterTheDatabaseOpensAgain()
        {
            using (var database = new TestDatabase())
            {
                var plugins = BaseData.Join(database);
                var facade = plugins.Get<IPluginModelFacade>();
                new Chart(facade);

                BaseData.Open(plugins, database);

                var client = facade.GetAvailable<IMandatoryClient>().Single();
                Assert.AreEqual("100", client.Number);
                var type = client.GetAvailableMainTypes().Single();
                Assert.AreEqual("Sachkonten", type.Name);
                CollectionAssert.AreEqual(new[] { "1200", "8400" }, type.GetAvailableAccounts().Select(a => a.Number).OrderBy(n => n).ToArray());
                Assert.AreEqual(AccountCategory.Asset, type.GetAvailableAccountByNumber("1200").Category);
                Assert.AreEqual("Ausgangsrechnung", facade.GetAvailable<IDocumentType>().Single(t => t.Number == "AR").Name);
                Assert.IsTrue(facade.Default<IAccountingUnit>().IsDefault);
            }
        }

        /// <summary>
        /// 395: a class with accounts may not be deleted; once its accounts are deleted it may,
        /// and it reads back as deleted.
        /// </summary>
        [TestMethod]
        public void Delete_AccountClass_OnlyWithoutAccounts()
        {
            using (var database = new TestDatabase())
            {
                var plugins = BaseData.Join(database);
                var facade = plugins.Get<IPluginModelFacade>();
                var chart = new Chart(facade);
                var classes = plugins.Get<IPluginModel<AccountClass>>();

                Assert.IsFalse(classes.Delete(chart.Class));
                facade.Delete(chart.Bank, chart.Revenue);
                Assert.IsTrue(classes.Delete(chart.Class));

                BaseData.Open(plugins, database);
                Assert.IsTrue(facade.Select<AccountClass>().Single().IsDeleted);
                Assert.IsFalse(facade.GetAvailable<IAccount>().Any());
            }
        }
    }
}
