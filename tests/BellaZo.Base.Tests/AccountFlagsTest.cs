/*
 * Runs the administrator's context functions on a chart's account class and type, confirms each
 * dialog with Yes, then waits until the accounts, read on the UI thread, show the change. Each
 * test builds its own chart under its own client number.
 */
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The administrator's context functions on a class or type: lock and unlock its accounts
    /// (387), set their category (420).
    /// </summary>
    [TestClass]
    public class AccountFlagsTest
    {
        [TestMethod]
        public void LockAndUnlock_TheAccountsOfAClass()
        {
            var chart = ProgramSteps.CreateChart("430");

            MasterDataSteps.Execute(chart.Class, "Konten sperren");
            MasterDataSteps.Answer("Konten sperren", DialogResult.Yes);
            Ui.WaitUntil(() => Ui.Run(() => chart.Bank.IsLocked && chart.Revenue.IsLocked), "Konten gesperrt");
            // Once the accounts are locked, the class no longer offers the lock function.
            Assert.IsFalse(MasterDataSteps.IsOffered(chart.Class, "Konten sperren"));

            MasterDataSteps.Execute(chart.Class, "Konten entsperren");
            MasterDataSteps.Answer("Konten entsperren", DialogResult.Yes);
            Ui.WaitUntil(() => Ui.Run(() => !chart.Bank.IsLocked && !chart.Revenue.IsLocked), "Konten entsperrt");
        }

        [TestMethod]
        public void SetNominal_MarksTheAccountsOfTheType()
        {
            var chart = ProgramSteps.CreateChart("431");

            MasterDataSteps.Execute(chart.Type, "Als Erfolgskonten kennzeichnen");
            MasterDataSteps.Answer("Erfolgskonten", DialogResult.Yes);

            Ui.WaitUntil(() => Ui.Run(() => chart.Bank.Category == AccountCategory.Nominal), "Kategorie gesetzt");
            // The bank account's rows in account_data are expected to be the asset category it was
            // created with, then the nominal one just set, in that order.
            var stored = ProgramWithDatabase.Database.Query("SELECT `account`, `category` FROM `account_data`")
                .Where(r => System.Convert.ToInt32(r[0]) == chart.Bank.Id).Select(r => r[1].ToString()).ToArray();
            CollectionAssert.AreEqual(new[] { "Asset", "Nominal" }, stored);
        }
    }
}
