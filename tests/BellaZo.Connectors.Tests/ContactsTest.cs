using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Tests;
using BellaZo.Connectors.ExportAccountContacts;
using BellaZo.Connectors.Lib;
using BellaZo.Connectors.ManageSettings;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.Connectors.Tests
{
    /// <summary>
    /// The contacts of accounts and clients (038-047) in the started program: created and
    /// connected through the facade and the program's own adapter, shown in the account
    /// management window, exported and called.
    /// </summary>
    [TestClass]
    public class ContactsTest
    {
        /// <summary>
        /// A contact edited as the contact dialog (041) edits it can be confirmed once named; the
        /// contact created from it and connected to the account shows in the account's page
        /// "Kontakt" (044), and the account's context menu no longer offers to create one.
        /// </summary>
        [TestMethod]
        public void CreatedContact_ConnectedToAnAccount_ShowsInTheAccountsPage()
        {
            var chart = ProgramSteps.CreateChart("1801");
            CollectionAssert.IsSubsetOf(new[] { "Kontakt anlegen...", "Kontakt zuordnen..." }, Entries(chart.Revenue));
            var contact = Ui.Run(() =>
            {
                var viewModel = new ViewModelContact(new Contact()) { IsEditable = true };
                Assert.IsFalse(viewModel.IsSavable, "Ein leerer Kontakt ist speicherbar.");
                viewModel.Main.Name = "Kunde AG";
                Assert.IsTrue(viewModel.IsSavable, "Der benannte Kontakt ist nicht speicherbar.");
                return viewModel.GetContact();
            });
            contact.Addresses.Add(new Address { Type = AddressType.House, Street = "Hauptstraße 1", ZipCode = "10115", City = "Berlin" });

            ContactSteps.CreateFor(chart.Revenue, contact);

            var form = ManagementSteps.Show(chart.Revenue);
            try
            {
                CollectionAssert.Contains(ManagementSteps.Pages(form), "Kontakt");
                var page = ManagementSteps.Page<ControlContact>(form, "Kontakt");
                Assert.AreEqual("Kunde AG Berlin", Ui.Run(() => page.ViewModel.DisplayName + " " + page.ViewModel.Addresses.Existing.Single().City));
            }
            finally
            {
                Ui.Run(form.Close);
            }
            CollectionAssert.DoesNotContain(Entries(chart.Revenue), "Kontakt anlegen...");
        }

        /// <summary>
        /// An edit in the account's page "Kontakt" is applied through the facade: the stored
        /// contact has the new name.
        /// </summary>
        [TestMethod]
        public void AccountsPage_AppliesTheEditedContact()
        {
            var chart = ProgramSteps.CreateChart("1802");
            ContactSteps.CreateFor(chart.Bank, ContactSteps.NewContact("Hausbank"));
            var form = ManagementSteps.Show(chart.Bank);
            try
            {
                var page = ManagementSteps.Page<ControlContact>(form, "Kontakt");
                Ui.Run(() => page.ViewModel.Main.Name = "Hausbank eG");
                ManagementSteps.Apply(form);
            }
            finally
            {
                Ui.Run(form.Close);
            }

            Assert.AreEqual("Hausbank eG", Ui.Run(() => ContactSteps.Facade.GetContact(chart.Bank).Name));
        }

        /// <summary>
        /// In the account's page "Kontakt" switched to editing, the IBAN of another bank entered
        /// over a bank contact with bank code and account number is stored as entered, with the
        /// bank code and account number taken from it.
        /// </summary>
        [TestMethod]
        public void AccountsPage_StoresTheEnteredIbanOfAnotherBank()
        {
            var chart = ProgramSteps.CreateChart("1807");
            var contact = ContactSteps.NewContact("Lieferant GmbH");
            contact.BankContacts.Single().BankCodeNumber = "37040044";
            contact.BankContacts.Single().Number = "532013000";
            ContactSteps.CreateFor(chart.Bank, contact);
            var form = ManagementSteps.Show(chart.Bank);
            try
            {
                var page = ManagementSteps.Page<ControlContact>(form, "Kontakt");
                Ui.Run(() =>
                {
                    page.ViewModel.IsEditable = true;
                    page.ViewModel.BankContacts.Existing.Single().Iban = "DE02120300000000202051";
                });
                ManagementSteps.Apply(form);
            }
            finally
            {
                Ui.Run(form.Close);
            }

            var stored = Ui.Run(() => ContactSteps.Facade.GetContact(chart.Bank).BankContacts.Single());
            Assert.AreEqual("DE02120300000000202051 12030000 202051", stored.Iban + " " + stored.BankCodeNumber + " " + stored.Number);
        }

        /// <summary>
        /// The client's contact shows in the client's page "Kontakt" (046).
        /// </summary>
        [TestMethod]
        public void ClientsPage_ShowsTheClientsContact()
        {
            var chart = ProgramSteps.CreateChart("1803");
            ContactSteps.CreateFor(chart.Client, ContactSteps.NewContact("Muster GmbH", "DE123456789"));
            var form = ManagementSteps.Show(chart.Client);
            try
            {
                var page = ManagementSteps.Page<ControlContact>(form, "Kontakt");
                Assert.AreEqual("Muster GmbH DE123456789", Ui.Run(() => page.ViewModel.DisplayName + " " + page.ViewModel.Main.TaxIdNumber));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// Connecting another contact replaces the account's link; released, the account has none
        /// and its page "Kontakt" is no longer offered.
        /// </summary>
        [TestMethod]
        public void Connect_ReplacesTheLink_AndReleaseRemovesIt()
        {
            var chart = ProgramSteps.CreateChart("1804");
            ContactSteps.CreateFor(chart.Revenue, ContactSteps.NewContact("Erster Kunde"));
            ContactSteps.CreateFor(chart.Revenue, ContactSteps.NewContact("Zweiter Kunde"));

            Assert.AreEqual("Zweiter Kunde 1", Ui.Run(() => ContactSteps.Facade.GetContact(chart.Revenue).Name + " "
                + Ui.Facade.GetAvailable<IContactAccountLink>().Count(l => l.Account == chart.Revenue)));

            Ui.Run(() => ContactSteps.Facade.Release(chart.Revenue));
            Assert.IsNull(Ui.Run(() => ContactSteps.Facade.GetContact(chart.Revenue)));
            var form = ManagementSteps.Show(chart.Revenue);
            try
            {
                CollectionAssert.DoesNotContain(ManagementSteps.Pages(form), "Kontakt");
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 042: the export of the client's account contacts writes a sheet of the account type
        /// with the contact's address and bank data beside the account, and asks to open it.
        /// </summary>
        [TestMethod]
        public void ExportAccountContacts_WritesTheContactsOfTheAccounts()
        {
            var chart = ProgramSteps.CreateChart("1805");
            ContactSteps.CreateFor(chart.Revenue, ContactSteps.NewContact("Kunde AG"));
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            var management = ManagementSteps.Show(chart.Revenue);

            Ui.ClickMenu("Export", "Kontenkontakte...");
            var form = Ui.WaitForForm<FormExportAccountContacts>();
            Ui.Run(() =>
            {
                form.MandatoryClient = chart.Client;
                form.Path = file;
                form.DialogResult = DialogResult.OK;
            }, form);
            ContextMenu.Answer("Datei öffnen", DialogResult.No);
            Ui.Run(management.Close);

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.Single();
                var rows = Enumerable.Range(1, sheet.Dimension.End.Row)
                    .Select(r => string.Join("|", Enumerable.Range(1, 11).Select(c => sheet.Cells[r, c].Value))).ToArray();
                CollectionAssert.Contains(rows, "1200|Bank|||||||||");
                CollectionAssert.Contains(rows, "8400|Erlöse|Hauptstraße 1|10115|Berlin|Deutschland|||COBADEFFXXX|DE89370400440532013000|Kunde AG");
            }
        }

        /// <summary>
        /// 039: an account whose contact has a Skype name offers the call; the call goes to the name.
        /// </summary>
        [TestMethod]
        public void CallBySkype_CallsTheContactsSkypeName()
        {
            var chart = ProgramSteps.CreateChart("1806");
            CollectionAssert.DoesNotContain(Entries(chart.Bank), "Per Skype anrufen");
            ContactSteps.CreateFor(chart.Bank, ContactSteps.NewContact("Hausbank", skype: "hausbank.berlin"));

            var tree = ManagementSteps.Tree(chart.Bank);
            ContextMenu.Click(tree, "Per Skype anrufen");

            Ui.WaitUntil(() => SKYPE4COMLib.Skype.Calls.Any(c => c.PartnerHandle == "hausbank.berlin"), "Anruf an hausbank.berlin");
            Ui.Run(tree.FindForm().Close);
        }

        /// <summary>
        /// 047: the user's contact settings page stores the preferred type of new contacts, which
        /// the settings read back.
        /// </summary>
        [TestMethod]
        public void ContactSettings_StoreThePreferredContactType()
        {
            var settings = (PluginManageSettings)ProgramSteps.Get<IPluginContactSettings>();
            var page = (IExtensionContext)settings;
            try
            {
                Ui.Run(() =>
                {
                    page.Set(Ui.Auth.Current);
                    Ui.Find<CheckBox>(page.Control, "_checkBoxContactType").Checked = true;
                    Assert.IsTrue(page.Savable, "Die Einstellungen sind nicht speicherbar.");
                    page.Save();
                    settings.ReadSettings();
                });

                Assert.AreEqual(ContactType.Individual, settings.PreferredContactType);
            }
            finally
            {
                Ui.Run(() =>
                {
                    Ui.Find<CheckBox>(page.Control, "_checkBoxContactType").Checked = false;
                    page.Save();
                    settings.ReadSettings();
                });
            }
        }

        /// <summary>
        /// The entries of the menu of the account's node in Kontenverwaltung's tree; the window is
        /// closed again.
        /// </summary>
        private static string[] Entries(object account)
        {
            var tree = ManagementSteps.Tree(account);
            var entries = ContextMenu.Entries(tree);
            Ui.Run(tree.FindForm().Close);
            return entries;
        }
    }
}
