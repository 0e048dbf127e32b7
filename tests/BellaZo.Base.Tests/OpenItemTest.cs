/*
 * Tests the kernel service that creates open items. Under a debtor account whose type is linked to
 * an open-item type by an account type rule, the returned item is the same instance the account
 * lists, and its number is stored in account_data under the item's Id. Under an account without
 * such a setup, the service throws ArgumentException. The first test builds the type, the
 * open-item type, the rule, a class and an account in one save block whose result is the account.
 */
using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class OpenItemTest
    {
        /// <summary>
        /// 418 with 398: an open item created by the kernel's service under a debtor account (whose
        /// type has an open-item type by an account type rule) is stored and read under that
        /// account.
        /// </summary>
        [TestMethod]
        public void CreateOpenItem_IsStoredUnderItsMainAccount()
        {
            var chart = ProgramSteps.CreateChart("140");
            var debtor = ProgramSteps.Save(() =>
            {
                var debtors = chart.Client.CreateMainAccountType(false);
                Ui.Facade.Save(debtors);
                Ui.Facade.Save(new AccountTypeData(debtors, "2", "Debitoren", ""));
                // The open-item type is created for the debtor type, and the rule saved next links
                // the two.
                var openItems = chart.Client.CreateOpenItemAccountType(debtors);
                Ui.Facade.Save(openItems);
                Ui.Facade.Save(new AccountTypeData(openItems, "", "", ""));
                Ui.Facade.Save(new AccountTypeRule(debtors, openItems));
                var debtorClass = new AccountClass(debtors);
                Ui.Facade.Save(debtorClass);
                Ui.Facade.Save(new AccountClassData(debtorClass, "1", "Kunden", ""));
                var account = new MainAccount(debtorClass);
                // The data is added to the account before the account is saved, and the account's
                // last data is saved after it.
                account.Add(new AccountData(account, "10000", "Kunde A", "", new DateTime(2024, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                Ui.Facade.Save(account);
                Ui.Facade.Save(account.GetLast());
                return account;
            });

            var created = ProgramSteps.Save(() => ProgramSteps.Get<IPluginServiceCreateOpenItem>().CreateOpenItem(debtor, "R-1", "Rechnung 1", "", new DateTime(2024, 3, 1)));

            // Single fails unless the account lists exactly one open item. AreSame then checks
            // that the service and the account give the same instance.
            var read = Ui.Run(() => debtor.GetAvailableOpenItems().Single());
            Assert.AreSame(created, read);
            Assert.AreEqual("R-1 2024-03-01", read.Number + " " + read.TermsStart.ToString("yyyy-MM-dd"));
            // Reads the table directly: it takes the number column of every row whose account
            // column equals the created item's Id, and exactly one row with R-1 is expected.
            var stored = ProgramWithDatabase.Database.Query("SELECT `account`, `number` FROM `account_data`")
                .Where(r => Convert.ToInt32(r[0]) == created.Id).Select(r => r[1]).ToArray();
            CollectionAssert.AreEqual(new object[] { "R-1" }, stored);
        }

        /// <summary>
        /// 418: an account that keeps no open items gets none.
        /// </summary>
        [TestMethod]
        public void CreateOpenItem_UnderAnAccountWithoutOpenItems_IsRefused()
        {
            var chart = ProgramSteps.CreateChart("141");

            // No open-item type or rule is set up for chart.Bank in this test, and the call is
            // expected to throw before anything is saved.
            Assert.ThrowsException<ArgumentException>(() => ProgramSteps.Get<IPluginServiceCreateOpenItem>().CreateOpenItem(chart.Bank, "R-1", "Rechnung 1", "", new DateTime(2024, 3, 1)));
        }
    }
}
