/*
 * Creates a debtor's open item and gives the debtor's account type a mandate account type through
 * the management tree's context menu. It then creates a mandate on that type and books an invoice
 * of 20 on the open item. The payment window's context menu entry for the item opens the mandate
 * dialog, where the answerer selects the mandate. The test then waits for the rebooking circle and
 * checks that the mandate account holds the 20.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.CompleteMandate;
using BellaZo.Payment.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The completion of a direct debit's missing mandate (309).
    /// </summary>
    [TestClass]
    public class CompleteMandateTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// An invoice on a debtor's open item without mandate: the mandate chosen in the dialog
        /// takes the open item's balance by a rebooking circle.
        /// </summary>
        [TestMethod]
        public void OpenItemWithoutMandate_IsRebookedOntoTheChosenMandate()
        {
            var chain = new OpenItemChain("2208", _date);
            var item = chain.CreateOpenItem(chain.Debtor, "R-1");
            // The menu entry raises two message boxes with the same title, a question answered Yes
            // and a notice answered OK, and the answerer receives them in that order.
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Mandatskontoart anlegen", DialogResult.Yes), DialogAnswerer.MessageBox("Mandatskontoart anlegen", DialogResult.OK)))
            {
                ContextMenu.Click(ManagementSteps.Tree(chain.Debtor.Type), "Mandatskontoart anlegen");
                Ui.WaitUntil(() => answerer.Done, "die Fragen zur Mandatskontoart");
            }
            // The mandate account type is read from the most recent of the client's payment
            // settings.
            var mandates = Ui.Run(() => Ui.Facade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == chain.Chart.Client).Recent().Mandates);
            var mandate = ProgramSteps.Save(() => ProgramSteps.Get<IPluginCreateMandateUtil>().CreateMandate(mandates, chain.Debtor, new AccountData(chain.Debtor, "M-1", "Lastschrift A", "", _date, AccountCategory.Nominal, SubtotalCondition.Normal), _date));
            chain.Book("Rechnung R-1", 20m, new IAccount[] { chain.Debtor, item }, new IAccount[] { chain.Chart.Revenue });
            var window = PaymentSteps.ShowPaymentWindow(chain.Chart.Client);

            // The answerer sets the dialog's combo box to the mandate created above, which decides
            // where the balance is rebooked.
            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormSelectMandate>(f => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(f, "_comboBoxManadates").Selected = mandate)))
            {
                ContextMenu.Click(ContextMenu.Select(Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(Ui.Find<Control>(window, "_controlOpenItemGrid"), "_grid"), "R-1"), "SEPA-Mandat festlegen...");
                Ui.WaitUntil(() => answerer.Done, "den Dialog der Mandate");
            }

            // Two journal lines are awaited: the invoice booking and the rebooking onto the
            // mandate.
            Ui.WaitUntil(() => Ui.Run(() => ProgramSteps.ReadJournal(chain.Chart.Client)).Length == 2, "die Umbuchung auf das Mandat");
            // The last journal line must be the rebooking, carrying the item's number and the
            // invoice's amount of 20.
            StringAssert.EndsWith(Ui.Run(() => ProgramSteps.ReadJournal(chain.Chart.Client)).Last(), " R-1 Mandat festgelegt 20");
            // The query covers real data from the booking date to today and is filtered to the
            // mandate account, so its balances sum to what the rebooking moved, the invoice's 20.
            var onMandate = new QueryByDateParameter(chain.Chart.Client, null, TransactionDataEnum.RealData, _date, DateTime.Today);
            onMandate.Add(new AccountFilter(mandate));
            Assert.AreEqual(20m, Ui.Run(() => ProgramSteps.TransactionData.GetSimpleBalances(onMandate).Sum(b => b.Amount)));
            Ui.Run(window.Close, window);
        }
    }
}
