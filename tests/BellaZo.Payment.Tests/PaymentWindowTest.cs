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
using Microsoft.VisualStudio.TestTools.UnitTesting;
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
            var chain = new OpenItemChain("2201", DateTime.Today);
            var creditor = chain.CreateMainAccount("3", "Kreditoren", "70000", "Lieferant L");
            var item = chain.CreateOpenItem(creditor, "E-1");
            var contact = new Contact { Name = "Lieferant L" };
            contact.BankContacts.Add(new BankContact { Iban = "DE02120300000000202051", Bic = "BYLADEM1001", Owner = "Lieferant L", Name = "DKB", Bank = "DKB", BankCodeNumber = "12030000", Number = "202051" });
            Ui.Run(() =>
            {
                var contacts = ProgramSteps.Get<IPluginContactFacade>();
                contact.Id = contacts.Create(contact);
                contacts.Connect(contact, creditor);
            });
            PaymentSteps.CreateBankingAccount(chain.Chart);
            PaymentSteps.CreatePaymentSetting(chain.Chart.Client, chain.CreateMainAccount("4", "Geldtransit", "1360", "Geldtransit"));
            chain.Book("Eingangsrechnung E-1", 50m, new IAccount[] { chain.Chart.Revenue }, new IAccount[] { creditor, item });
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Zahlungen-" + Guid.NewGuid().ToString("N"))).FullName;

            var form = PaymentSteps.ShowPaymentWindow(chain.Chart.Client);
            var grid = Ui.Find<ControlOpenItemGrid>(form, "_controlOpenItemGrid");
            Ui.Run(() => Ui.Find<ToolStrip>(form, "_toolStripAllocate").Items.OfType<ToolStripDropDownItem>().SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Name == "_toolStripMenuItemAllocateAllPerDate").PerformClick());
            Assert.AreEqual("E-1 -50.00 DE02120300000000202051", Ui.Run(() => string.Join("|", form.GetAllocated().Select(a => a.OpenItem.Number + " " + a.Paying.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + a.Target.Iban))));
            Ui.Run(() => grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Name == "_toolStripMenuItemAcceptAllAllocated").PerformClick());
            Ui.Run(() => Ui.Find<Button>(form, "_buttonSave").PerformClick());
            var instruction = Ui.Run(() => Ui.Facade.GetAvailable<Instruction>().Single(i => i.OpenItem == item));
            Assert.IsTrue(instruction.ReadyToExecute);

            using (new DialogAnswerer(PaymentSteps.FolderDialog(folder)))
            {
                Ui.WaitUntil(() => Ui.Run(() => Ui.Find<Button>(form, "_buttonExecute").Enabled), "die freigegebene Ausführung");
                Ui.Post(() => Ui.Find<Button>(form, "_buttonExecute").PerformClick());
                Ui.WaitUntil(() => Ui.Run(() => instruction.Transmitted), "die übertragene Anweisung");
            }

            Assert.AreEqual(1, Directory.GetFiles(folder, "SCT-DE02120300000000202051 " + instruction.Uid + ".sepa.xml", SearchOption.AllDirectories).Length);
            Ui.Run(() => form.Close());
        }
    }
}
