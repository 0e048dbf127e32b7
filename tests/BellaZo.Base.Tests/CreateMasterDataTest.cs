using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.CreateAccount;
using BellaZo.Base.CreateAccountClass;
using BellaZo.Base.CreateAccountType;
using BellaZo.Base.EditBalanceDates;
using BellaZo.Base.Lib;
using BellaZo.Base.Management;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Account types (353), classes (352) and accounts (351) created in their dialogs, opened
    /// from the context menu of the client's node in Kontenverwaltung or from its Create menu;
    /// balance dates (354) and open items (356) from the menus of the client's and account's
    /// nodes.
    /// </summary>
    [TestClass]
    public class CreateMasterDataTest
    {
        [TestMethod]
        public void CreateAccountType_InItsDialog_IsStoredForTheClient()
        {
            var chart = ProgramSteps.CreateChart("410");

            MasterDataSteps.Execute(chart.Client, MasterDataSteps.Caption<PluginCreateAccountType>());
            MasterDataSteps.Confirm<FormCreateAccountType>(form =>
            {
                form.AccountDegree = AccountDegree.Double;
                var control = MasterDataSteps.Find<ControlAccountType>(form, "_controlAccountType");
                control.AccountTypeNumber = "7";
                control.AccountTypeName = "Kasse";
                control.AccountTypeUseOpenItems = false;
            });

            Assert.AreEqual("1 Sachkonten, 7 Kasse", Ui.Run(() => string.Join(", ", chart.Client.GetAvailableMainTypes().OrderBy(t => t.Number).Select(t => t.Number + " " + t.Name))));
        }

        /// <summary>
        /// 352 from Kontenverwaltung's Create menu with the type selected: the class is stored and
        /// shows under its type in the tree at once, selected.
        /// </summary>
        [TestMethod]
        public void CreateAccountClass_InItsDialog_IsStoredForTheTypeAndShowsUnderIt()
        {
            var chart = ProgramSteps.CreateChart("411");

            var tree = ManagementSteps.Tree(chart.Type);
            Ui.ClickMenu("Create", MasterDataSteps.Caption<PluginCreateAccountClass>());
            MasterDataSteps.Confirm<FormCreateAccountClass>(form =>
            {
                var control = MasterDataSteps.Find<ControlNumberNameDescription>(form, "_controlNumberNameDescription");
                control.DisplayNumber = "2";
                control.DisplayName = "Erlöskonten";
            });

            Assert.AreEqual("1 Konten, 2 Erlöskonten", Ui.Run(() => string.Join(", ", chart.Type.GetAvailableAccountClasses().OrderBy(c => c.Number).Select(c => c.Number + " " + c.Name))));
            Assert.AreEqual("Sachkonten: 2 - Erlöskonten", Ui.Run(() => ((IAccountType)tree.SelectedNode.Parent.Tag).Name + ": " + tree.SelectedNode.Text, tree));
        }

        /// <summary>
        /// 351 from Kontenverwaltung's own menu (Create > Anlegen, merged into the main menu while
        /// the window is active): the dialog takes the class selected in the tree, and the account
        /// is stored in it.
        /// </summary>
        [TestMethod]
        public void CreateAccount_InItsDialog_IsStoredInTheClass()
        {
            var chart = ProgramSteps.CreateChart("412");

            ManagementSteps.Tree(chart.Class);
            Ui.ClickMenu("Create", MasterDataSteps.Caption<PluginCreateAccount>());
            MasterDataSteps.Confirm<FormCreateAccount>(form =>
            {
                Assert.AreSame(chart.Class, form.AccountClass);
                var control = MasterDataSteps.Find<ControlAccount>(form, "_controlAccount");
                control.AccountNumber = "1800";
                control.AccountName = "Kasse";
                control.AccountCategory = AccountCategory.Asset;
            });

            Assert.AreEqual("1200 Bank, 1800 Kasse Asset, 8400 Erlöse", Ui.Run(() => string.Join(", ", chart.Class.GetAvailableAccounts().OrderBy(a => a.Number)
                .Select(a => a.Number + " " + a.Name + (a.Number == "1800" ? " " + a.Category : "")))));
        }

        /// <summary>
        /// 354 from the menu of the client's node: the date the dialog proposes for a client
        /// without balance dates (today) is stored and listed on the client's page.
        /// </summary>
        [TestMethod]
        public void CreateBalanceDate_StoresTheProposedDate()
        {
            var chart = ProgramSteps.CreateChart("413");

            MasterDataSteps.Execute(chart.Client, "Bilanzstichtag anlegen...");
            MasterDataSteps.Confirm(f => f.GetType().Name == "FormCreateBalanceDate", f => { });
            var page = ManagementSteps.Page<ControlBalanceDates>(Ui.WaitForForm<FormManagement>(), "Bilanzstichtage");

            Assert.AreEqual(DateTime.Today, Ui.Run(() => chart.Client.GetAvailableBalanceDates().Single().Date));
            Assert.AreEqual(1, Ui.Run(() => Ui.Find<ListViewBalanceDate>(page, "_listViewBalanceDate").Count, page));
        }

            /// <summary>
        /// 356 from the menu of the debtor account's node: the open item is stored under the
        /// account with the debit terms of payment (the amount is owed to the client), and the
        /// window shows the account's pages again (its open item's managed type has none). Shown
        /// in the window ("In Kontenverwaltung anzeigen" of another window's row), the open item
        /// stands in the navigator (its type's page leaves the main type of a secondary type empty
        /// when its list doesn't hold it).
        /// </summary>
        [TestMethod]
        public void CreateOpenItem_InItsDialog_IsStoredWithTheTermsOfItsSide()
        {
            var chart = ProgramSteps.CreateChart("414");
            var debtor = ProgramSteps.Save(() => MasterDataSteps.CreateDebtor(chart));

            MasterDataSteps.Execute(debtor, "Offenen Posten anlegen...");
            MasterDataSteps.Confirm(f => f.GetType().Name == "FormCreateOpenItems", f =>
            {
                var form = (BellaZo.Base.CreateOpenItems.FormCreateOpenItems)f;
                form.OpenItemNumber = "R-7";
                form.OpenItemName = "Rechnung 7";
                var amount = MasterDataSteps.Find<System.Windows.Forms.TextBox>(form, "_textBoxAmount");
                amount.Text = "119,00";
                typeof(BellaZo.Base.CreateOpenItems.FormCreateOpenItems).GetMethod("_textBoxAmount_Validating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(form, new object[] { amount, new System.ComponentModel.CancelEventArgs() });
                form.TermsDebit = "14";
                form.TermsCredit = "30";
            });

            var read = Ui.Run(() => debtor.GetAvailableOpenItems().Single());
            Assert.AreEqual("R-7 Rechnung 7 14", read.Number + " " + read.Name + " " + string.Join(" ", read.GetTerms(true, true, true).Select(t => t.Days)));
            CollectionAssert.Contains(ManagementSteps.Pages(Ui.WaitForForm<FormManagement>()), "Konto");
            var form = ManagementSteps.Show(read);
            Assert.AreSame(read, Ui.Run(() => Ui.Find<ControlNavigator>(form, "_controlNavigator").Account, form));
        }

        /// <summary>
        /// 356 from the menu of the debtor account's node: while the empty amount box holds the
        /// focus, Tab and OK are refused, but a click on Abbrechen closes the dialog (its check
        /// doesn't hold the focus then), and no open item is stored.
        /// </summary>
        [TestMethod]
        public void CreateOpenItem_AbbrechenWithTheAmountEmpty_ClosesTheDialog()
        {
            var chart = ProgramSteps.CreateChart("416");
            var debtor = ProgramSteps.Save(() => MasterDataSteps.CreateDebtor(chart));

            MasterDataSteps.Execute(debtor, "Offenen Posten anlegen...");
            var form = Ui.WaitForForm(f => f.GetType().Name == "FormCreateOpenItems", () => ProgramWithDatabase.Failure);
            var refused = Ui.Run(() =>
            {
                var amount = MasterDataSteps.Find<TextBox>(form, "_textBoxAmount");
                BookingSteps.Click(amount, new Point(4, 4));
                var tab = Message.Create(amount.Handle, 0x100, (IntPtr)Keys.Tab, IntPtr.Zero);
                amount.PreProcessMessage(ref tab);
                return amount.Focused && !((Button)form.AcceptButton).Enabled;
            }, form);
            Assert.IsTrue(refused, "Tab und OK bei leerem Betrag");
            var cancel = (Button)form.CancelButton;
            Ui.Run(() => BookingSteps.Click(cancel, new Point(cancel.Width / 2, cancel.Height / 2)), form);

            Ui.WaitUntil(() => form.IsDisposed || !Ui.Run(() => form.Visible), "geschlossen: " + form.Text);
            Assert.AreEqual(0, Ui.Run(() => debtor.GetAvailableOpenItems().Count()));
        }

        /// <summary>
        /// 354: after a balance date on the 15th the dialog proposes the 15th a year later, and
        /// that date is stored.
        /// </summary>
        [TestMethod]
        public void CreateBalanceDate_AfterAMidMonthDate_ProposesTheSameDay()
        {
            var chart = ProgramSteps.CreateChart("952");
            ProgramSteps.Save(() => Ui.Facade.Save(new BalanceDate(chart.Client, new DateTime(2023, 6, 15))));

            MasterDataSteps.Execute(chart.Client, "Bilanzstichtag anlegen...");
            MasterDataSteps.Confirm(f => f.GetType().Name == "FormCreateBalanceDate", f => { });

            Assert.AreEqual(new DateTime(2024, 6, 15), Ui.Run(() => chart.Client.GetAvailableBalanceDates().Max(d => d.Date)));
        }
    }
}
