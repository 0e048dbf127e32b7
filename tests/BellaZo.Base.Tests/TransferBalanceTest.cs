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
        /// 435 through the context menu of an open item's row in the clearing window (Offene Posten
        /// ausziffern): the transfer form proposes the open item's balance and text; with the
        /// transit account and a document number chosen, it books the balance over onto it.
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
            var debtor = OpenItemSteps.CreateDebtor(chart);
            var item = OpenItemSteps.CreateOpenItem(debtor, "R-1", _date);
            OpenItemSteps.BookInvoice(chart, item, _date, 119m, "Rechnung");
            var clearing = OpenItemSteps.ClearingWindow(debtor);

            ContextMenu.Click(OpenItemSteps.OpenItemRow(clearing, "R-1"), "Saldo umbuchen...");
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
            Ui.Run(clearing.Close, clearing);
            Assert.AreEqual("2 U1 Umbuchung " + item + " 119", ProgramSteps.ReadJournal(chart.Client)[1]);
            var query = new QueryByDateParameter(chart.Client, null, TransactionDataEnum.RealData, _date, _date);
            var balances = ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query);
            Assert.AreEqual("0 119", balances.Single(b => b.Account == item).Amount.ToString("0") + " " + balances.Single(b => b.Account == transit).Amount.ToString("0"));
        }
    }
}
