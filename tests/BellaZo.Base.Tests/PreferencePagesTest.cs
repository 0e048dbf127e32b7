/*
 * Exercises the accounting core's pages in the System > Einstellungen dialog. Each test prepares
 * its data, and EditAndSave then opens the dialog, selects the tab that holds the page's control
 * and applies the edit on the UI thread. It presses OK only if the edit enabled it; otherwise it
 * cancels and fails. The stored values are then read back on the UI thread. The menu test walks
 * the same dialog by hand, because its edit happens in a second form opened from a list's context
 * menu.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ManageAccountingTextTemplates;
using BellaZo.Base.ManageAccountingUnits;
using BellaZo.Base.ManageAssessments;
using BellaZo.Base.ManageDocumentNumberTypes;
using BellaZo.MelnoFen.EditProperties;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The accounting core's pages of "System > Einstellungen" (389–392): an edit on a page
    /// enables OK, which stores it.
    /// </summary>
    [TestClass]
    public class PreferencePagesTest
    {
        [TestMethod]
        public void AccountingTextTemplates_AreSavedForTheUser()
        {
            var page = ProgramSteps.Get<PluginManageAccountingTextTemplates>();

            // The page control is passed as a function, so it is read on the UI thread once the
            // dialog has placed it in a tab.
            EditAndSave(() => page.BaseControl, () => page.BaseControl.Lines = new[] { "Miete", "Zinsen" });

            // The templates are expected in the order the lines were typed.
            CollectionAssert.AreEqual(new[] { "Miete", "Zinsen" }, Ui.Run(() => page.AccountingCircleTextTemplates));
        }

        [TestMethod]
        public void AccountingUnit_EditedOnItsPage_IsSaved()
        {
            var unit = ProgramSteps.Save(() =>
            {
                var created = new AccountingUnit(0);
                // The type argument picks the generic Save for IAccountingUnit instead of the
                // concrete class.
                Ui.Facade.Save<IAccountingUnit>(created);
                Ui.Facade.Save(new AccountingUnitData(created, "Kg", "Kilogramm", "", 1m, "kg"));
                return created;
            });

            var plugin = ProgramSteps.Get<PluginManageAccountingUnits>();
            EditAndSave(() => plugin.BaseControl, () =>
            {
                var control = plugin.BaseControl;
                // The unit is selected before the abbreviation box is edited, so the edit applies
                // to this unit.
                control.Selected = unit;
                Ui.Find<TextBox>(control, "_textBoxAbbreviation").Text = "KG";
            });

            // Only the case changes, from Kg to KG, so the stored value shows whether the edit was
            // kept.
            Assert.AreEqual("KG", Ui.Run(() => unit.Abbreviation));
        }

        [TestMethod]
        public void Assessment_EditedOnItsPage_IsSaved()
        {
            var assessment = ProgramSteps.Save(() =>
            {
                var created = new Assessment();
                Ui.Facade.Save(created);
                Ui.Facade.Save(new AssessmentData(created, "20", "Plan", ""));
                return created;
            });

            var plugin = ProgramSteps.Get<PluginManageAssessments>();
            EditAndSave(() => plugin.BaseControl, () =>
            {
                var control = plugin.BaseControl;
                control.Selected = assessment;
                // Only the name changes; the number 20 is expected to stay.
                control.DisplayName = "Planung";
            });

            Assert.AreEqual("20 Planung", Ui.Run(() => assessment.Number + " " + assessment.Name));
        }

        /// <summary>
        /// 391: "Bewertungsschema anlegen..." in the menu of the page's list opens its dialog; the
        /// name typed there (386's fields bound to the dialog's model) enables OK, which creates
        /// the assessment.
        /// </summary>
        [TestMethod]
        public void Assessment_CreatedFromThePagesMenu()
        {
            var plugin = ProgramSteps.Get<PluginManageAssessments>();
            Ui.ClickMenu("System", "Einstellungen");
            // The dialog is opened without EditAndSave, because confirming it is not the step
            // under test here.
            var dialog = Ui.WaitForForm<FormEditProperties>();
            var item = Ui.Run(() =>
            {
                var tab = Ui.Find<TabControl>(dialog, "_tabControl");
                // The page's tab is selected first, so its list and that list's context menu
                // belong to the shown tab.
                tab.SelectedTab = tab.TabPages.Cast<TabPage>().First(p => p.Contains(plugin.BaseControl));
                return Ui.Find<Control>(plugin.BaseControl, "_controlAssessmentList").ContextMenuStrip.Items["_toolStripMenuItemCreate"];
            }, dialog);
            // The click is posted instead of run, so the test can go on to wait for the create
            // form that the click opens.
            Ui.Post(item.PerformClick);
            var create = Ui.WaitForForm<FormCreateAssessment>();
            var enabled = Ui.Run(() =>
            {
                Ui.Find<TextBox>(create, "_textBoxName").Text = "Steuerbilanz";
                return Ui.Find<Button>(create, "_buttonOK").Enabled;
            }, create);
            // If OK stayed disabled, Cancel closes the create form, so no form stays open when the
            // assertion fails later.
            Ui.Run(() => Ui.Find<Button>(create, enabled ? "_buttonOK" : "_buttonCancel").PerformClick(), create);
            // When OK was pressed, this waits until an assessment named Steuerbilanz is available;
            // when it was not, the condition is true at once.
            Ui.WaitUntil(() => !enabled || Ui.Run(() => Ui.Facade.GetAvailable<Assessment>().Any(a => a.Name == "Steuerbilanz")), "Bewertungsschema angelegt");
            // Nothing was edited on the settings dialog itself, so it is closed with Cancel and
            // awaited until disposed.
            Ui.Run(() => ((Button)dialog.CancelButton).PerformClick(), dialog);
            Ui.WaitUntil(() => dialog.IsDisposed, "Einstellungen geschlossen");

            Assert.IsTrue(enabled, "OK bleibt gesperrt.");
        }

        [TestMethod]
        public void DocumentType_EditedOnItsPage_IsSaved()
        {
            var chart = ProgramSteps.CreateChart("440");

            var plugin = ProgramSteps.Get<PluginManageDocumentNumberTypes>();
            EditAndSave(() => plugin.BaseControl, () =>
            {
                var control = plugin.BaseControl;
                control.Selected = chart.DocumentType;
                // The name is set through the number/name/description control; the expected text
                // keeps the document type's number AR.
                Ui.Find<ControlNumberNameDescription>(control, "_controlNumberNameDescription").DisplayName = "Rechnung";
            });

            Assert.AreEqual("AR Rechnung", Ui.Run(() => chart.DocumentType.Number + " " + chart.DocumentType.Name));
        }

        /// <summary>
        /// Opens the settings from the menu and the page's tab, edits on the UI thread and
        /// confirms with OK.
        /// </summary>
        private static void EditAndSave(Func<Control> page, Action edit)
        {
            // Each call opens its own settings dialog and waits until it is disposed, so calls can
            // follow one another in a test.
            Ui.ClickMenu("System", "Einstellungen");
            var dialog = Ui.WaitForForm<FormEditProperties>();
            Ui.Run(() =>
            {
                var control = page();
                var tab = Ui.Find<TabControl>(dialog, "_tabControl");
                // First throws if no tab contains the control, which means the page is not part of
                // the dialog.
                tab.SelectedTab = tab.TabPages.Cast<TabPage>().First(p => p.Contains(control));
            }, dialog);
            var enabled = Ui.Run(() =>
            {
                edit();
                // OK's state is read in the same UI call as the edit, right after it.
                return ((Button)dialog.AcceptButton).Enabled;
            }, dialog);
            // Cancel is used when OK stays disabled, so the dialog always closes before the
            // assertion and is never left open for the next test.
            if (enabled)
            {
                Ui.ClickShown(Ui.Run(() => (Button)dialog.AcceptButton, dialog));
            }
            else
            {
                Ui.Run(() => ((Button)dialog.CancelButton).PerformClick(), dialog);
            }
            Ui.WaitUntil(() => dialog.IsDisposed, "Einstellungen geschlossen");
            Assert.IsTrue(enabled, "OK bleibt gesperrt.");
        }
    }
}
