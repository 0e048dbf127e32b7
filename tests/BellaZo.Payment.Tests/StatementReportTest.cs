using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ReportBankAccount;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The bank statement report (331): the movements of a banking account in a period, updated
    /// from the bank through the banking facade; the tracking of an open item's instruction (329).
    /// </summary>
    [TestClass]
    public class StatementReportTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// Updating the report of the bank account reads the statement file the exchange asks for
        /// and shows its movements with their running balances.
        /// </summary>
        [TestMethod]
        public void Update_ReadsTheStatement_AndTheReportShowsItsMovements()
        {
            var chain = new OpenItemChain("2202", _date);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client);
            var path = PaymentSteps.WriteMt940(_date, 1000m, (119m, "Kunde A", "R-1 Rechnung", null), (-50m, "Stadtwerke", "Strom Maerz", null));

            var form = PaymentJobSteps.Statement(chain.Chart.Bank, _date);
            using (new DialogAnswerer(DialogAnswerer.FileDialog(path), DialogAnswerer.MessageBox("Kontoauszug eingelesen", DialogResult.OK)))
            {
                Ui.Post(() => Ui.Find<Button>(form, "_buttonUpdate").PerformClick());
                Ui.WaitUntil(() => Ui.Run(() => form.GetMovements().Count == 2), "die Kontobewegungen im Bericht");
            }

            Assert.AreEqual("Kunde A 119.00 1119.00|Stadtwerke -50.00 1069.00", Ui.Run(() => string.Join("|", form.GetMovements()
                .Select(m => m.CorrespondentName + " " + m.Amount.ToString("0.00", CultureInfo.InvariantCulture) + " " + m.Balance.ToString("0.00", CultureInfo.InvariantCulture)))));
            Ui.Run(() => form.Close());
        }

        /// <summary>
        /// The tracking of an open item's instruction that was transmitted, from the open item's row
        /// in the debtor's clearing window ("Offene Posten ausziffern"), shows its life cycle:
        /// allocated, accepted and transmitted, not yet executed (329).
        /// </summary>
        [TestMethod]
        public void Tracking_ShowsTheLifeCycleOfTheOpenItemsInstruction()
        {
            var chain = new OpenItemChain("2205", _date);
            PaymentSteps.CreateBankingAccount(chain.Chart);
            var item = chain.CreateOpenItem(chain.Debtor, "R-9");
            chain.Book("Rechnung R-9", 30m, new Base.Lib.IAccount[] { chain.Debtor, item }, new Base.Lib.IAccount[] { chain.Chart.Revenue });
            var instruction = PaymentSteps.CreateInstruction(item, chain.Chart.Bank, _date, -30m, "Lieferant T", "DE02120300000000202051");
            ProgramSteps.Save(() => Ui.Facade.Save(new InstructionOrder(instruction, _date, _date, "Test")));

            var open = PaymentJobSteps.OpenForms();
            var tree = ManagementSteps.Tree(chain.Debtor);
            ContextMenu.Click(tree, "Offene Posten ausziffern");
            var clearing = PaymentJobSteps.WaitForNew<Base.ClearOpenItems.FormClearOpenItems>(open);
            Ui.Run(() => tree.FindForm().Close(), tree);
            var openItems = Ui.Run(() => Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(Ui.Find<Control>(clearing, "_controlOpenItemList"), "_grid"), clearing);
            ContextMenu.Click(ContextMenu.Select(openItems, "R-9"), "Verfolgung der Zahlungsanweisung");
            var form = Ui.WaitForForm<OpenItemInstructionTracking.FormInstructionTracking>();

            var text = Ui.Run(() => form.RichTextBox.Text);
            StringAssert.Contains(text, "Angenommen am");
            StringAssert.Contains(text, "Übertragen, noch nicht ausgeführt");
            Ui.Run(() => form.Close());
            Ui.Run(clearing.Close, clearing);
        }
    }
}
