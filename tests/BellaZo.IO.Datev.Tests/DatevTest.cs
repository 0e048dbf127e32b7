using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.IO.Datev.CreateDatevAccountMapping;
using BellaZo.IO.Datev.EditAccountClassMapping;
using BellaZo.IO.Datev.EditAccountMapping;
using BellaZo.IO.Datev.EditBaseSettings;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Preferences;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.History.Interfaces;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.IO.Datev.Tests
{
    /// <summary>
    /// The DATEV settings of the started program: the base settings of a client, the mapping of
    /// DATEV accounts to the program's accounts and its history, the format specifications, the
    /// tag kinds of circles, the deletion of a DATEV account and the pages of the import and export
    /// window.
    /// </summary>
    [TestClass]
    public class DatevTest
    {
        [TestCleanup]
        public void CloseImportExportWindow() => Ui.Run(() =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "FormImportExport").ToList())
            {
                form.Close();
            }
        });

        /// <summary>
        /// 081 on the preferences page (101): the base settings edited for a client are saved for
        /// it with its DATEV client and consultant numbers, fiscal-year begin and account length.
        /// </summary>
        [TestMethod]
        public void BaseSettings_EditedOnThePreferencesPage_AreSavedForTheClient()
        {
            var chart = ProgramSteps.CreateChart("2301");
            DatevSteps.OpenPage<PluginControlPreferences>();
            var page = MicroKernel.Singleton.GetPlugins<IPluginExtensionPreferences>().OfType<PluginEditBaseSettings>().Single();

            Ui.Run(() =>
            {
                var viewModel = page.BaseControl.ViewModel;
                viewModel.BellaZoMandatoryClient = chart.Client;
                viewModel.DatevMandatoryClientNumber = 55003;
                viewModel.ConsultantNumber = 29098;
                viewModel.FiscalYearBegin = new DateTime(2024, 4, 1);
                viewModel.LengthImpersonalAccounts = 5;
                ((Button)page.BaseControl.Controls.Find("_buttonSave", true).Single()).PerformClick();
            });

            var saved = Ui.Run(() => Ui.Facade.GetAvailable<IBaseSettings>().Single(s => s.BellaZoMandatoryClient == chart.Client));
            Assert.AreEqual("55003 29098 2024-04-01 5", saved.DatevMandatoryClientNumber + " " + saved.ConsultantNumber + " "
                + saved.FiscalYearBegin.ToString("yyyy-MM-dd") + " " + saved.LengthImpersonalAccounts);
        }

        /// <summary>
        /// 080: a DATEV account dragged from the mapping page's list onto an account in its tree is
        /// mapped to it in both directions and shown below it; the mapping is in the DATEV history
        /// (088).
        /// </summary>
        [TestMethod]
        public void DatevAccount_DroppedOnAnAccountInTheMappingEditor_IsMappedAndInTheHistory()
        {
            var chart = ProgramSteps.CreateChart("2302");
            var datevAccount = DatevSteps.CreateDatevAccount(chart.Client, 8400, "Erlöse 19 % USt");
            var page = DatevSteps.ShowClient(DatevSteps.OpenPage<PluginEditAccountMapping>().BaseControl, chart.Client);

            Assert.AreEqual(DragDropEffects.Move, DatevSteps.Drop(page, chart.Revenue, "8400"));

            // The mapping is saved in the background, behind the progress window.
            Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccountMapping>().Any(m => m.AccountBellaZo == chart.Revenue)), "Zuordnung zum Konto 8400");
            var mapping = Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccountMapping>().Single(m => m.AccountBellaZo == chart.Revenue));
            Assert.AreSame(datevAccount, mapping.AccountDatev);
            Assert.IsTrue(mapping.IsImportMapping && mapping.IsExportMapping, mapping.Direction.ToString());
            var tree = DatevSteps.Tree(page, mapping);
            Assert.AreSame(chart.Revenue, Ui.Run(() => tree.SelectedNode.Parent.Tag, page));
            var history = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginHistory>().Single(p => p.Caption == "DATEV-Kontenzuordnungen")
                .Search(null, null, null, mapping).Select(m => m.Type.ToString()).ToArray());
            CollectionAssert.AreEqual(new[] { "Create" }, history);
        }

        /// <summary>
        /// 080 at the open items' degree: a DATEV account dragged onto the class of an open item in
        /// the tree is refused, since no account is made in such a class.
        /// </summary>
        [TestMethod]
        public void DatevAccount_DroppedOnAnOpenItemClass_IsRefused()
        {
            var chart = ProgramSteps.CreateChart("2308");
            var item = OpenItemSteps.CreateOpenItem(OpenItemSteps.CreateDebtor(chart), "R1", new DateTime(2024, 6, 12));
            DatevSteps.CreateDatevAccount(chart.Client, 10000, "Kunde A", DatevAccountType.PersonalAccount);
            var page = DatevSteps.ShowClient(DatevSteps.OpenPage<PluginEditAccountMapping>().BaseControl, chart.Client);
            Ui.Run(() =>
            {
                Ui.Find<ControlNavigator>(page, "_controlNavigator").AccountDegree = AccountDegree.OpenItem;
                page.ExpandAllNodesInTreeViewMandatoryClient();
            }, page);

            Assert.AreEqual(DragDropEffects.None, DatevSteps.Drop(page, item.Class, "10000"));
        }

        /// <summary>
        /// 070 in the menu of an account of the mapping page's tree: the DATEV account chosen in
        /// its dialog is mapped to the account.
        /// </summary>
        [TestMethod]
        public void DatevMapping_CreatedFromTheAccountsMenu_IsStored()
        {
            var chart = ProgramSteps.CreateChart("2304");
            DatevImportExportSteps.SetUpDatev(chart);
            var datevAccount = DatevSteps.CreateDatevAccount(chart.Client, 4400, "Erlöse");
            var page = DatevSteps.ShowClient(DatevSteps.OpenPage<PluginEditAccountMapping>().BaseControl, chart.Client);

            using (var answerer = new DialogAnswerer(DialogAnswerer.Dialog<FormCreateDatevAccountMapping>(f => f.DatevAccount = datevAccount)))
            {
                ContextMenu.Click(DatevSteps.Tree(page, chart.Revenue), "DATEV-Kontenzuordnung anlegen");
                Ui.WaitUntil(() => answerer.Done, "der Dialog der Zuordnung");
            }

            Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccountMapping>().Any(m => m.AccountBellaZo == chart.Revenue && m.AccountDatev == datevAccount)), "Zuordnung zu 4400");
        }

        /// <summary>
        /// 076 in the menu of a mapping in the mapping page's tree, the question answered yes: the
        /// mapping is deleted and leaves the tree; the DATEV account stays.
        /// </summary>
        [TestMethod]
        public void Mapping_DeletedFromItsMenu_IsGoneFromTheTree()
        {
            var chart = ProgramSteps.CreateChart("2305");
            DatevImportExportSteps.SetUpDatev(chart);
            var mapping = Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccountMapping>().Single(m => m.AccountBellaZo == chart.Bank));
            var page = DatevSteps.ShowClient(DatevSteps.OpenPage<PluginEditAccountMapping>().BaseControl, chart.Client);

            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Kontenzuordnung löschen", DialogResult.Yes)))
            {
                ContextMenu.Click(DatevSteps.Tree(page, mapping), "Kontenzuordnung löschen");
                Ui.WaitUntil(() => answerer.Done, "die Frage");
            }

            Ui.WaitUntil(() => Ui.Run(() => mapping.IsDeleted) && !DatevSteps.Shows(page, mapping), "die Zuordnung gelöscht ist");
            Assert.IsFalse(Ui.Run(() => mapping.AccountDatev.IsDeleted));
        }

        /// <summary>
        /// 077: deleting the DATEV account of a mapping from the mapping's menu in the page's tree,
        /// the question answered yes, deletes the account and every mapping of it.
        /// </summary>
        [TestMethod]
        public void DatevAccountOfAMapping_DeletedFromTheContextMenu_IsGoneWithItsMappings()
        {
            var chart = ProgramSteps.CreateChart("2303");
            var datevAccount = DatevSteps.CreateDatevAccount(chart.Client, 1200, "Bank");
            var mappings = ProgramSteps.Save(() =>
            {
                var created = new IDatevAccountMapping[] { new DatevAccountMapping(chart.Bank, datevAccount), new DatevAccountMapping(chart.Revenue, datevAccount) };
                Ui.Facade.Save(created);
                return created;
            });
            var page = DatevSteps.ShowClient(DatevSteps.OpenPage<PluginEditAccountMapping>().BaseControl, chart.Client);

            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("DATEV-Konto löschen", DialogResult.Yes)))
            {
                ContextMenu.Click(DatevSteps.Tree(page, mappings[0]), "DATEV-Konto löschen");
                Ui.WaitUntil(() => answerer.Done, "die Frage");
            }

            Ui.WaitUntil(() => Ui.Run(() => datevAccount.IsDeleted && mappings.All(m => m.IsDeleted)), "das DATEV-Konto und seine Zuordnungen gelöscht sind");
        }

        /// <summary>
        /// 079 and 075: a DATEV account class (found from the client's DATEV accounts) dragged onto
        /// an account class in the class page's tree is mapped to it; deleted from the mapping's
        /// menu, the question answered yes, it is gone.
        /// </summary>
        [TestMethod]
        public void ClassMapping_DroppedAndDeletedFromItsMenu()
        {
            var chart = ProgramSteps.CreateChart("2306");
            DatevImportExportSteps.SetUpDatev(chart);
            var page = DatevSteps.ShowClient(DatevSteps.OpenPage<PluginEditAccountClassMappings>().BaseControl, chart.Client);
            Ui.Run(() => Ui.Find<Button>(page, "_buttonAccountClassAssignment").PerformClick(), page);

            Assert.AreEqual(DragDropEffects.Move, DatevSteps.Drop(page, chart.Class, "84"));
            IDatevAccountClassMapping mapping = null;
            Ui.WaitUntil(() => (mapping = Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccountClassMapping>().SingleOrDefault(m => m.AccountClassBellaZo == chart.Class))) != null, "Klassenzuordnung");
            Assert.AreEqual("84 4", mapping.AccountPrefixDatev + " " + mapping.AccountLength);

            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Kontenklassen-Zuordnung löschen", DialogResult.Yes)))
            {
                ContextMenu.Click(DatevSteps.Tree(page, mapping), "Kontenklassen-Zuordnung löschen");
                Ui.WaitUntil(() => answerer.Done, "die Frage");
            }
            Ui.WaitUntil(() => Ui.Run(() => mapping.IsDeleted) && !DatevSteps.Shows(page, mapping), "die Klassenzuordnung gelöscht ist");
        }

        /// <summary>
        /// 068: the format specifications describe the booking stack, the impersonal and the
        /// personal accounts for import (opening balances are export only) with the DATEV columns.
        /// </summary>
        [TestMethod]
        public void FormatSpecifications_DescribeTheImportableFormatsAndTheirColumns()
        {
            var creation = ProgramSteps.Get<IPluginDatevFormatSpecificationCreation>();

            var importable = creation.GetImportableFormatSpecifications().Select(s => s.FormatType).OrderBy(t => t).ToArray();
            var bookStack = creation.GetFormatSpecification(FormatType.BookStack);

            CollectionAssert.AreEqual(new[] { FormatType.ImpersonalAccounts, FormatType.PersonalAccounts, FormatType.BookStack }, importable);
            Assert.AreEqual("Umsatz (ohne Soll/Haben-Kz) 1, Konto 7", bookStack.GetFieldSpecification(DatevField.AmountSales).GetDefaultName() + " "
                + bookStack.GetFieldSpecification(DatevField.AmountSales).GetPosition() + ", Konto " + bookStack.GetFieldSpecification(DatevField.Account).GetPosition());
        }

        /// <summary>
        /// 066: the tag kinds of the DATEV import and export are offered to the circles' tag
        /// reports.
        /// </summary>
        [TestMethod]
        public void TagProvider_ListsTheDatevTagKinds()
        {
            var kinds = MicroKernel.Singleton.GetPlugins<IPluginAccountingCircleTagProvider>()
                .Where(p => p.GetType().Namespace == "BellaZo.IO.Datev.AccountingCircleTagProvider")
                .SelectMany(p => p.GetTagsKindAndDescription()).ToArray();

            Assert.AreEqual(13, kinds.Length);
            CollectionAssert.Contains(kinds.Select(k => k.Item2).ToArray(), "Exportiert mit DATEV");
        }

        /// <summary>
        /// 101, 104, 079, 080: the import and export window lists the DATEV pages in the group
        /// DATEV.
        /// </summary>
        [TestMethod]
        public void ImportExportWindow_ListsTheDatevPages()
        {
            DatevSteps.OpenPage<PluginControlPreferences>();

            var pages = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginControlImportExport>().SelectMany(p => p.GetExtensions())
                .OfType<IExtensionStatus>().Where(e => e.Group == "DATEV").Select(e => e.Caption).OrderBy(c => c).ToArray());

            CollectionAssert.IsSubsetOf(new[] { "DATEV account classes", "Dienstprogramme", "Einstellungen", "Kontenzuordnungen" }, pages, string.Join(", ", pages));
        }

        /// <summary>
        /// 093: the accounting key control, set to no key after it showed a key (to create a new
        /// one), shows empty fields, not the key shown before.
        /// </summary>
        [TestMethod]
        public void AccountingKeyControl_SetToNoKeyAfterAKey_ShowsEmptyFields()
        {
            var client = ProgramSteps.CreateChart("2307").Client;
            var key = new Moq.Mock<IAccountingKey>();
            key.SetupGet(k => k.Key).Returns("9");
            key.SetupGet(k => k.Description).Returns("Erlöse 19 %");

            var fields = Ui.Run(() =>
            {
                var control = new BellaZo.IO.Datev.ManageAccountingKeys.ControlAccountingKey();
                control.Set(key.Object, new IAccountingKey[0], client);
                control.Set(null, new IAccountingKey[0], client);
                return Ui.Find<TextBox>(control, "_textBoxAccountingKey").Text + "|" + Ui.Find<TextBox>(control, "_textBoxDescription").Text;
            });

            Assert.AreEqual("|", fields);
        }
    }
}
