using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using BellaZo.MelnoFen.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class OpenItemTest
    {
        /// <summary>
        /// 418 with 398: an open item created under a debtor account (whose type has an open-item
        /// type by an account type rule) reads back under that account after the database opens
        /// again.
        /// </summary>
        [TestMethod]
        public void CreateOpenItem_ReadsBackUnderItsMainAccount()
        {
            using (var database = new TestDatabase())
            {
                var plugins = BaseData.Join(database);
                var facade = plugins.Get<IPluginModelFacade>();
                var chart = new Chart(facade);
                var debtors = chart.Client.CreateMainAccountType(false);
                facade.Save(debtors);
                facade.Save(new AccountTypeData(debtors, "2", "Debitoren", ""));
                var openItems = chart.Client.CreateOpenItemAccountType(debtors);
                facade.Save(openItems);
                facade.Save(new AccountTypeData(openItems, "", "", ""));
                facade.Save(new AccountTypeRule(debtors, openItems));
                var debtorClass = new AccountClass(debtors);
                facade.Save(debtorClass);
                facade.Save(new AccountClassData(debtorClass, "1", "Kunden", ""));
                var debtor = new MainAccount(debtorClass);
                debtor.Add(new AccountData(debtor, "10000", "Kunde A", "", new DateTime(2024, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                facade.Save(debtor);
                facade.Save(debtor.GetLast());

                plugins.Get<IPluginServiceCreateOpenItem>().CreateOpenItem(debtor, "R-1", "Rechnung 1", "", new DateTime(2024, 3, 1));
                BaseData.Open(plugins, database);

                var account = (IMainAccount)facade.GetAvailable<IAccount>().Single(a => a.Number == "10000");
                var openItem = account.GetAvailableOpenItems().Single();
                Assert.AreEqual("R-1", openItem.Number);
                Assert.AreSame(account, openItem.MainAccount);
                Assert.AreEqual(new DateTime(2024, 3, 1), openItem.TermsStart);
            }
        }
    }
}
