/*
 * Tests of the payment window, each driving it from a test thread through Ui.Run, Ui.Post and
 * Ui.WaitUntil while the form lives on the UI thread. The tests build a client's accounts and open
 * items through OpenItemChain and book invoices on them. They then open the window with
 * PaymentSteps.ShowPaymentWindow and click its tool strips, menus and buttons by control name. The
 * first test follows one item from allocation through acceptance and saving to the payment file
 * written on execution. The second checks how the grid outlines and expands the items under their
 * account and that the tool strips are laid out without clipping.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.Management;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;
using FormPayment = BellaZo.Payment.Management.FormManagement;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// The payment window (322): the open items of the client picked, allocated, accepted, saved
    /// as instructions and executed through the banking facade into payment files.
    /// </summary>
    [TestClass]
    public class PaymentWindowTest
    {
        /// <summary>
        /// A supplier's invoice booked today on an open item is allocated in the window (the client's
        /// payment setting names its transit account) with the supplier's bank account, accepted and saved; executed, it goes into the DTA and SEPA
        /// files in the folder chosen and the instruction is transmitted.
        /// </summary>
        [TestMethod]
        public void OpenItemBooked_IsAllocatedAcceptedAndExecutedIntoPaymentFiles()
        {
            // A fresh chain under its own client number, with bookings dated today, keeps these
            // items apart from those of other tests.
            var chain = new OpenItemChain("2201", DateTime.Today);
            var creditor = chain.CreateMainAccount("3", "Kreditoren", "70000", "Lieferant L");
            var item = chain.CreateOpenItem(creditor, "E-1");
            var contact = new Contact { Name = "Lieferant L" };
            contact.BankContacts.Add(new BankContact { Iban = "DE02120300000000202051", Bic = "BYLADEM1001", Owner = "Lieferant L", Name = "DKB", Bank = "DKB", BankCodeNumber = "12030000", Number = "202051" });
            Ui.Run(() =>
            {
                // The contact gets its Id from Create before Connect is called, so the link to the
                // creditor account refers to a stored contact.
                var contacts = ProgramSteps.Get<IPluginContactFacade>();
                contact.Id = contacts.Create(contact);
                contacts.Connect(contact, creditor);
            });
            PaymentSteps.CreateBankingAccount(chain.Chart);
            // The payment setting is created with a new main account, 1360, in group "4" as its
            // transit account.
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client, chain.CreateMainAccount("4", "Geldtransit", "1360", "Geldtransit"));
            // A booking of 50 against the revenue account on one side and the creditor with its
            // open item on the other gives E-1 an open amount for the window to offer.
            chain.Book("Eingangsrechnung E-1", 50m, new IAccount[] { chain.Chart.Revenue }, new IAccount[] { creditor, item });
            // The "N" format gives a GUID without hyphens, so each run writes into a folder of its
            // own.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Zahlungen-" + Guid.NewGuid().ToString("N"))).FullName;

            var form = PaymentSteps.ShowPaymentWindow(chain.Chart.Client);
            var grid = Ui.Find<ControlOpenItemGrid>(form, "_controlOpenItemGrid");
            // "Allocate all per date" sits in a drop-down of the allocate strip, so the drop-down
            // items of every drop-down button are searched; Single fails the test if the entry is
            // missing or occurs twice.
            Ui.Run(() => Ui.Find<ToolStrip>(form, "_toolStripAllocate").Items.OfType<ToolStripDropDownItem>().SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Name == "_toolStripMenuItemAllocateAllPerDate").PerformClick());
            // The expected line is "number amount IBAN": the 50 booked shows as -50.00 to be paid,
            // to the supplier's account. The invariant culture keeps the decimal point regardless
            // of the machine's culture.
            Assert.AreEqual("E-1 -50.00 DE02120300000000202051", Ui.Run(() => string.Join("|", form.GetAllocated().Select(a => a.OpenItem.Number + " " + a.Paying.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + a.Target.Iban))));
            Ui.Run(() => grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Name == "_toolStripMenuItemAcceptAllAllocated").PerformClick());
            Ui.Run(() => Ui.Find<Button>(form, "_buttonSave").PerformClick());
            // Single requires that saving produced exactly one instruction for this item.
            var instruction = Ui.Run(() => Ui.Facade.GetAvailable<Instruction>().Single(i => i.OpenItem == item));
            Assert.IsTrue(instruction.ReadyToExecute);

            // The folder dialog that execution opens is answered with the temporary folder for as
            // long as this block runs.
            using (new DialogAnswerer(PaymentSteps.FolderDialog(folder)))
            {
                // The test waits for the button to become enabled rather than asserting it at
                // once; the text names what was awaited if the wait fails.
                Ui.WaitUntil(() => Ui.Run(() => Ui.Find<Button>(form, "_buttonExecute").Enabled), "die freigegebene Ausführung");
                // The click is posted without waiting, so the test thread stays free while the
                // modal folder dialog is open.
                Ui.Post(() => Ui.Find<Button>(form, "_buttonExecute").PerformClick());
                Ui.WaitUntil(() => Ui.Run(() => instruction.Transmitted), "die übertragene Anweisung");
            }

            // The SEPA file is named after the debtor IBAN and the instruction's Uid, and it is
            // searched in subfolders too; exactly one must exist.
            Assert.AreEqual(1, Directory.GetFiles(folder, "SCT-DE02120300000000202051 " + instruction.Uid + ".sepa.xml", SearchOption.AllDirectories).Length);
            Ui.Run(() => form.Close());
        }

        /// <summary>
        /// A supplier's two invoices on open items: the grid shows its outline; with the account's
        /// number and name turned on in "Spalten", it shows the supplier's row with the items below it
        /// by their number and text, once "Alles ausklappen" is clicked in its menu or, closed
        /// again, Right is pressed on it; every button of the tool strips shows or is in its strip's
        /// overflow.
        /// </summary>
        [TestMethod]
        public void OpenItems_StandByNumberAndTextUnderTheirAccount_OpenAtOnce_ToolbarShows()
        {
            var chain = new OpenItemChain("2607", DateTime.Today);
            var creditor = chain.CreateMainAccount("3", "Kreditoren", "70000", "Lieferant T");
            chain.Book("Eingangsrechnung E-1", 50m, new IAccount[] { chain.Chart.Revenue }, new IAccount[] { creditor, chain.CreateOpenItem(creditor, "E-1") });
            chain.Book("Eingangsrechnung E-2", 70m, new IAccount[] { chain.Chart.Revenue }, new IAccount[] { creditor, chain.CreateOpenItem(creditor, "E-2") });
            var form = PaymentSteps.ShowPaymentWindow(chain.Chart.Client);
            try
            {
                // The C1FlexGrid named "_grid" is looked up inside the open item control, since
                // rows and columns are read from it directly.
                var grid = Ui.Find<C1FlexGrid>(Ui.Find<ControlOpenItemGrid>(form, "_controlOpenItemGrid"), "_grid");
                Assert.IsTrue(Ui.Run(() => grid.Cols[grid.Tree.Column].Visible), "Die Gliederung steht in einer verborgenen Spalte.");
                // Only unchecked "Konto" entries are clicked, so columns that are already shown
                // are not switched off. ToList makes ForEach available and fixes the selection
                // before the clicks change Checked.
                Ui.Run(() => Ui.Find<ToolStrip>(form, "_toolStripColumnVisibility").Items.OfType<ToolStripDropDownItem>().Single().DropDownItems
                    .OfType<ToolStripMenuItem>().Where(i => i.Text == "Konto" && !i.Checked).ToList().ForEach(i => i.PerformClick()));
                // The grid lists the rows below the fixed header rows that are visible and at
                // outline level 0 (account) or 1 (item), as "level number name". A hidden number
                // or name column appends " (verborgen)", which makes every comparison fail.
                Func<string> shown = () => Ui.Run(() => string.Join("|", Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                    .Where(r => grid.Rows[r].Visible && grid.Rows[r].Node.Level < 2)
                    .Select(r => grid.Rows[r].Node.Level + " " + grid.GetDataDisplay(r, grid.Cols["ColAccountNumber"].Index) + " " + grid.GetDataDisplay(r, grid.Cols["ColAccountName"].Index)
                        + (grid.Cols["ColAccountNumber"].Visible && grid.Cols["ColAccountName"].Visible ? "" : " (verborgen)"))));
                // Fully opened: the account 70000 at level 0 with E-1 and E-2 under it, each shown
                // with its item number and text.
                const string Opened = "0 70000 Lieferant T|1 E-1 Posten E-1|1 E-2 Posten E-2";

                ContextMenu.Click(ContextMenu.Select(grid, "Lieferant T"), "Alles ausklappen");
                Ui.WaitUntil(() => shown() == Opened, "Alles ausklappen: " + shown());
                // Collapsing leaves only the account row, which is still selected, so the key
                // press below acts on it.
                ContextMenu.Click(grid, "Alles einklappen");
                Ui.WaitUntil(() => shown() == "0 70000 Lieferant T", "Alles einklappen: " + shown());
                // Right on the collapsed account row must open the same two items as "Alles
                // ausklappen".
                PaymentJobSteps.Press(grid, Keys.Right);
                Assert.AreEqual(Opened, shown());

                // Strip and item bounds only reflect the layout once the form is shown, so the
                // layout checks wait for that.
                Ui.WaitUntil(() => Ui.Run(() => form.Visible), "das gezeigte Fenster");
                Ui.Run(() =>
                {
                    var panel = Ui.Find<ToolStripContainer>(form, "_toolStripContainer").TopToolStripPanel;
                    var strips = panel.Controls.OfType<ToolStrip>().ToList();
                    foreach (var strip in strips)
                    {
                        // Each strip must lie wholly inside the top panel and overlap no other
                        // strip.
                        Assert.IsTrue(panel.ClientRectangle.Contains(strip.Bounds), strip.Name + " ragt aus der Leiste.");
                        Assert.IsFalse(strips.Any(other => other != strip && other.Bounds.IntersectsWith(strip.Bounds)), strip.Name + " liegt unter einer anderen Leiste.");
                        foreach (var item in strip.Items.Cast<ToolStripItem>().Where(i => i.Available))
                        {
                            // Only available items are checked. An item placed in the main area
                            // must fit inside its strip, and an item moved to the overflow needs
                            // the overflow button to be visible.
                            Assert.IsTrue(item.Placement == ToolStripItemPlacement.Main ? strip.ClientRectangle.Contains(item.Bounds) : strip.OverflowButton.Visible, item.Text + " ist abgeschnitten.");
                        }
                    }
                });
            }
            finally
            {
                // The close is posted in finally, so the form is closed even when an assertion
                // fails, and the test does not wait for it.
                Ui.Post(form.Close);
            }
        }
    }
}
