using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.IO.Datev.EditAccountMapping;
using BellaZo.IO.Datev.EditBaseSettings;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Preferences;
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
        /// 080: a DATEV account dropped onto an account in the mapping editor's tree is mapped to
        /// it in both directions; the mapping is in the DATEV history (088).
        /// </summary>
        [TestMethod]
        public void DatevAccount_DroppedOnAnAccountInTheMappingEditor_IsMappedAndInTheHistory()
        {
            var chart = ProgramSteps.CreateChart("2302");
            var datevAccount = DatevSteps.CreateDatevAccount(chart.Client, 8400, "Erlöse 19 % USt");
            var editor = DatevSteps.OpenPage<PluginEditAccountMapping>();
            Ui.Run(() =>
            {
                editor.BaseControl.SelectedMandatoryClient = chart.Client;
                // The page opens at the open items: the user chooses the main accounts' degree.
                Ui.Find<ControlNavigator>(editor.BaseControl, "_controlNavigator").AccountDegree = AccountDegree.Double;
                editor.BaseControl.ExpandAllNodesInTreeViewMandatoryClient();
            }, editor.BaseControl);

            Assert.AreEqual(DragDropEffects.Move, DatevSteps.Drop(editor.BaseControl, chart.Revenue, datevAccount));

            // The mapping is saved in the background, behind the progress window.
            Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccountMapping>().Any(m => m.AccountBellaZo == chart.Revenue)), "Zuordnung zum Konto 8400");
            var mapping = Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccountMapping>().Single(m => m.AccountBellaZo == chart.Revenue));
            Assert.AreSame(datevAccount, mapping.AccountDatev);
            Assert.IsTrue(mapping.IsImportMapping && mapping.IsExportMapping, mapping.Direction.ToString());
            var history = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginHistory>().Single(p => p.Caption == "DATEV-Kontenzuordnungen")
                .Search(null, null, null, mapping).Select(m => m.Type.ToString()).ToArray());
            CollectionAssert.AreEqual(new[] { "Create" }, history);
        }

        /// <summary>
        /// 077: deleting the DATEV account of a mapping from its context menu, the question
        /// answered, deletes the account and every mapping of it.
        /// </summary>
        [TestMethod]
        public void DatevAccountOfAMapping_DeletedFromTheContextMenu_IsGoneWithItsMappings()
        {
            var chart = ProgramSteps.CreateChart("2303");
            var datevAccount = DatevSteps.CreateDatevAccount(chart.Client, 1200, "Bank");
            var mapping = ProgramSteps.Save(() =>
            {
                IDatevAccountMapping created = new DatevAccountMapping(chart.Bank, datevAccount);
                Ui.Facade.Save(created);
                return created;
            });

            ContextMenu.Click("DATEV-Konto löschen", mapping);
            ContextMenu.Answer("DATEV-Konto löschen", DialogResult.Yes);

            Ui.WaitUntil(() => Ui.Run(() => datevAccount.IsDeleted && mapping.IsDeleted), "das DATEV-Konto und seine Zuordnung gelöscht sind");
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
    }
}
