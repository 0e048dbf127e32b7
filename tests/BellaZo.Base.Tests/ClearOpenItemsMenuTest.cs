/*
 * Clears a debtor's invoice and payment through the menu path Buchhaltung > Offene Posten
 * ausziffern, choosing the debtor in the window's navigator. It also checks that the navigator
 * shows its type and account boxes whole. The results are that both open items end with a zero
 * balance on the booking day.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.ClearOpenItems;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class ClearOpenItemsMenuTest
    {
        /// <summary>
        /// 350 from Buchhaltung > Offene Posten ausziffern: the debtor is chosen in the window's
        /// navigator (386), whose rows of type and account show whole; Auswerten lists its invoice
        /// and payment, and Book clears both.
        /// </summary>
        [TestMethod]
        public void ClearOpenItems_OfTheAccountChosenInTheNavigator()
        {
            // Invoice and payment are both 80, so clearing them together nets to zero.
            var date = new DateTime(2024, 5, 6);
            var chart = ProgramSteps.CreateChart("186");
            var debtor = OpenItemSteps.CreateDebtor(chart);
            var invoice = OpenItemSteps.CreateOpenItem(debtor, "R-2", date);
            var payment = OpenItemSteps.CreateOpenItem(debtor, "Z-2", date);
            OpenItemSteps.BookInvoice(chart, invoice, date, 80m, "Rechnung");
            OpenItemSteps.BookPayment(chart, payment, date, 80m, "Zahlung");

            Ui.ClickMenu("Buchhaltung", "Offene Posten ausziffern");
            var form = Ui.WaitForForm<FormClearOpenItems>();
            var navigator = Ui.Find<ControlNavigator>(form, "_controlNavigator");
            // The order matters: index 0 is the client, 1 the account type and 2 the account.
            var boxes = new[] { "_comboBoxMandatoryClient", "_comboBoxAccountType", "_comboBoxAccount" }.Select(n => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(navigator, n)).ToArray();
            // A box counts as shown whole when its bottom, converted through screen coordinates
            // into the navigator's client coordinates, lies within the navigator's height. For
            // example, a bottom at 120 with a client height of 100 fails. Hidden boxes are
            // ignored.
            var shown = Ui.Run(() => boxes[1].Visible && boxes[2].Visible
                && boxes.All(b => !b.Visible || navigator.RectangleToClient(b.RectangleToScreen(b.ClientRectangle)).Bottom <= navigator.ClientSize.Height), form);
            // The finally block closes the window even when a wait fails, so later tests do not
            // find it still open.
            try
            {
                Ui.Run(() =>
                {
                    boxes[0].Selected = chart.Client;
                    boxes[1].Selected = debtor.Type;
                    boxes[2].Selected = debtor;
                    Ui.Find<Button>(form, "_buttonExecute").PerformClick();
                }, form);
                // The export button becomes enabled once the list is filled, and the test waits
                // for that.
                Ui.WaitUntil(() => Ui.Run(() => Ui.Find<Button>(form, "_buttonExport").Enabled, form), "Offene Posten gelistet");
                Ui.Run(() => form.Select(invoice, payment), form);
                // Posted, because Book opens the modal dialog for the clearing circle's data.
                Ui.Post(Ui.Find<Button>(form, "_buttonBook").PerformClick);
                var data = Ui.WaitForForm<FormAccountingCircleData>();
                Ui.Run(() => ((Button)data.AcceptButton).PerformClick(), data);

                // The journal already holds the invoice and the payment, so a third line means the
                // clearing was booked.
                Ui.WaitUntil(() => ProgramSteps.ReadJournal(chart.Client).Length > 2, "Ausziffern gebucht");
            }
            finally
            {
                Ui.Run(() => form.Close(), form);
            }

            // Checked only after the window is closed, so a failure here does not leave the window
            // open.
            Assert.IsTrue(shown, "Kontenart und Konto des Navigators sind nicht ganz zu sehen.");
            var query = new QueryByDateParameter(chart.Client, null, TransactionDataEnum.RealData, date, date);
            // Balances of the real data on the booking day, limited to the two open-item accounts.
            // Both must be zero.
            var balances = ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query).Where(b => b.Account == invoice || b.Account == payment);
            Assert.IsTrue(balances.All(b => b.Amount == 0m));
        }
    }
}
