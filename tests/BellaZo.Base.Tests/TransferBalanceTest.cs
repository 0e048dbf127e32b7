using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.TransferBalance;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class TransferBalanceTest
    {
        private static readonly DateTime _date = new DateTime(2024, 4, 12);

        /// <summary>
        /// 435 through the balance's context menu: the transfer form proposes the bank's balance
        /// and text; with the transit account and a document number chosen, it books the balance
        /// over, and only the transit account holds a debit balance.
        /// </summary>
        [TestMethod]
        public void TransferBalance_BooksTheBalanceOntoTheChosenAccount()
        {
            var chart = ProgramSteps.CreateChart("181");
            var transit = ProgramSteps.Save(() =>
            {
                var account = new MainAccount(chart.Class);
                Ui.Facade.Save(account);
                Ui.Facade.Save(new AccountData(account, "1360", "Geldtransit", "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                return account;
            });
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 119m, "Zahlung"));
            var query = new QueryByDateParameter(chart.Client, null, TransactionDataEnum.RealData, _date, _date);
            var balance = ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query).Single(b => b.Account.Number == "1200");

            ContextMenu.Click("Saldo umbuchen...", balance);
            var form = Ui.WaitForForm<FormTransfer>();
            Ui.Run(() =>
            {
                Assert.AreEqual(119m, form.Amount);
                Assert.IsFalse(form.CanAcceptDialog);
                Ui.Find<ControlNavigator>(form, "_controlNavigator").Account = transit;
                form.DocumentNumber = "U1";
                ((Button)form.AcceptButton).PerformClick();
            }, form);

            Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Length == 2, "Umbuchung gebucht");
            Assert.AreEqual("2 U1 Umbuchung " + chart.Bank + " 119", ProgramSteps.ReadJournal(chart.Client)[1]);
            var balances = ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query);
            Assert.AreEqual("1360 119", string.Join("; ", balances.Where(b => b.Amount > 0m).Select(b => b.Account.Number + " " + b.Amount.ToString("0"))));
        }
    }
}
