/*
 * Creates a creditor with two open items, an invoice and a credit note, and a contact that holds
 * the creditor's bank details. It also creates a banking account and a payment setting with a
 * transit account, then books an invoice of 50 and a credit note of 20. In the payment window it
 * allocates all items by date, accepts every allocation and saves. It then reads the bank
 * subtotals, the age structure dialog, the export and the print preview, and finally executes,
 * with a folder dialog answered. The finally block closes the window even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.Payment.Lib;
using BellaZo.Payment.Management;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The jobs of the payment window (322) beside allocating and executing: the subtotals of the
    /// client's bank account, the age structure of the open items, the Excel export and the print
    /// preview of the open items, and the joining of a supplier's credit note with his invoice
    /// into one transfer as the accepted instructions are executed.
    /// </summary>
    [TestClass]
    public class PaymentWindowJobsTest
    {
        /// <summary>
        /// A supplier's invoice of 50 and his credit note of 20, both allocated, accepted and saved:
        /// the bank's subtotals show the 30 to pay, the age structure both items due today, the
        /// export and the print preview the open items; executed, both are joined on a new open
        /// item into one transfer of 30.
        /// </summary>
        [TestMethod]
        public void PaymentWindow_ShowsSubtotalsAndAgeStructure_ExportsPrints_AndJoinsACreditNote()
        {
            var chain = new OpenItemChain("2606", DateTime.Today);
            var creditor = chain.CreateMainAccount("3", "Kreditoren", "70000", "Lieferant J");
            var invoice = chain.CreateOpenItem(creditor, "E-1");
            var creditNote = chain.CreateOpenItem(creditor, "G-1");
            var contact = new Contact { Name = "Lieferant J" };
            contact.BankContacts.Add(new BankContact { Iban = "DE64120300000001234567", Bic = "BYLADEM1001", Owner = "Lieferant J", Name = "DKB", Bank = "DKB", BankCodeNumber = "12030000", Number = "1234567" });
            Ui.Run(() =>
            {
                var contacts = ProgramSteps.Get<IPluginContactFacade>();
                contact.Id = contacts.Create(contact);
                // Connecting the contact to the creditor supplies the recipient IBAN that later
                // appears in the transfer file's name.
                contacts.Connect(contact, creditor);
            });
            PaymentSteps.CreateBankingAccount(chain.Chart);
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client, chain.CreateMainAccount("4", "Geldtransit", "1360", "Geldtransit"));
            // The invoice is credited to the creditor and the credit note debited, so the creditor
            // is owed 50 - 20 = 30.
            chain.Book("Eingangsrechnung E-1", 50m, new IAccount[] { chain.Chart.Revenue }, new IAccount[] { creditor, invoice });
            chain.Book("Gutschrift G-1", 20m, new IAccount[] { creditor, creditNote }, new IAccount[] { chain.Chart.Revenue });
            // A new folder per run receives both the export and the executed transfer file, so the
            // final file count sees only this run's output.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Zahlungen-" + Guid.NewGuid().ToString("N"))).FullName;

            var form = PaymentSteps.ShowPaymentWindow(chain.Chart.Client);
            try
            {
                var grid = Ui.Find<ControlOpenItemGrid>(form, "_controlOpenItemGrid");
                // The allocate toolbar's dropdown items are searched by name, and only the
                // allocate-all-per-date entry is clicked.
                Ui.Run(() => Ui.Find<ToolStrip>(form, "_toolStripAllocate").Items.OfType<ToolStripDropDownItem>().SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Name == "_toolStripMenuItemAllocateAllPerDate").PerformClick());
                Ui.Run(() => grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Name == "_toolStripMenuItemAcceptAllAllocated").PerformClick());
                Ui.Run(() => Ui.Find<Button>(form, "_buttonSave").PerformClick());
                // Both open items must have their own saved instruction before any view is read.
                Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<Instruction>().Count(i => i.OpenItem.MainAccount == creditor)) == 2, "die gespeicherten Anweisungen");

                var subtotals = Ui.Run(() => PaymentJobSteps.Cells(Ui.Find<C1FlexGrid>(Ui.Find<ControlBankSubtotals>(form, "_controlBankSubtotals"), "_grid")));
                // In its later columns the bank's row shows 30 as a credit (H), which is the
                // invoice's 50 less the credit note's 20.
                StringAssert.StartsWith(subtotals, "1200 - Bank 0.00 0.00 0.00 30.00 H 30.00 H 30.00 H 30.00 H 30.00 H|");

                string ages = null;
                // The answerer reads the age structure grid's cells while the dialog is still
                // open, because they cannot be read after it closes.
                using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormDialogAgeStructure>(f => ages = PaymentJobSteps.Cells(Ui.Find<C1FlexGrid>(f, "_grid")))))
                {
                    Ui.Post(() => grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Name == "_toolStripMenuItemAgeStructure").PerformClick());
                    Ui.WaitUntil(() => answerer.Done, "die Altersstruktur");
                }
                // The sum row is matched by its whole cell text between the pipe separators.
                StringAssert.Contains(ages, "|Σ 0 20.00 20.00 50.00 50.00|");

                var export = Path.Combine(folder, "Offene Posten.xlsx");
                using (new DialogAnswerer(DialogAnswerer.FileDialog(export)))
                {
                    Ui.Post(() => Ui.Find<Button>(form, "_buttonExport").PerformClick());
                    Ui.WaitUntil(() => File.Exists(export) && new FileInfo(export).Length > 0, "der Excel-Export");
                }
                StringAssert.Contains(PaymentJobSteps.Sheet(export), "|0 3 Kreditoren 70000 Lieferant J 30.00 € H|1 3 OP Offene Posten Kreditoren E-1 Posten E-1 ");

                // Spreadsheet files already in the temp folder are listed before printing, so the
                // preview can be identified as the single new file matching the client's name
                // pattern.
                var previews = Directory.GetFiles(Path.GetTempPath(), "*.xlsx");
                Ui.Run(() => Ui.Find<Button>(form, "_buttonPrint").PerformClick());
                var preview = Directory.GetFiles(Path.GetTempPath(), "Zahlungsverkehr 2606 Muster GmbH*.xlsx").Except(previews).Single();
                // The preview must hold exactly the same cells as the export.
                Assert.AreEqual(PaymentJobSteps.Sheet(export), PaymentJobSteps.Sheet(preview));

                using (new DialogAnswerer(PaymentSteps.FolderDialog(folder)))
                {
                    // The click waits until the execute button is enabled.
                    Ui.WaitUntil(() => Ui.Run(() => Ui.Find<Button>(form, "_buttonExecute").Enabled), "die freigegebene Ausführung");
                    Ui.Post(() => Ui.Find<Button>(form, "_buttonExecute").PerformClick());
                    Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<Instruction>().Any(i => i.OpenItem.MainAccount == creditor && i.Transmitted)), "die übertragene Anweisung");
                }
                // Single requires that only one instruction is left for the creditor, because the
                // two were joined.
                var joined = Ui.Run(() => Ui.Facade.GetAvailable<Instruction>().Single(i => i.OpenItem.MainAccount == creditor));
                // The joined amount of -30 is the invoice's -50 plus the credit note's 20, and the
                // purpose names both items.
                Assert.AreEqual("-30 E-1 Posten E-1 G-1 Posten G-1", joined.Paying.ToString("0") + " " + joined.Purpose);
                // The joined instruction sits on a new open item rather than on either of the two
                // booked ones.
                CollectionAssert.DoesNotContain(new[] { invoice, creditNote }, joined.OpenItem);
                // Exactly one transfer file, named after the recipient's IBAN and the
                // instruction's Uid, is expected anywhere under the folder.
                Assert.AreEqual(1, Directory.GetFiles(folder, "SCT-DE64120300000001234567 " + joined.Uid + ".sepa.xml", SearchOption.AllDirectories).Length);
            }
            finally
            {
                Ui.Post(form.Close);
            }
        }
    }
}
