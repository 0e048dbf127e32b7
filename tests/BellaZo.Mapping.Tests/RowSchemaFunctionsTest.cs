/*
 * Drives the context menu of the report management explorer on a fresh set of mapping data per
 * test: the circle, duplicate-account and missing-alternative checks of a row schema, deleting a
 * row, and deleting an assessment that a column uses. Each test opens the management form, clicks
 * an entry, and answers the message box or dialog that follows with ImportSteps.Answer or
 * MappingSteps.Confirm. It then asserts on the returned text or on the model and closes the form
 * in finally. InAssessments does the same for the assessment list of the settings window, opening
 * and closing that window around each click.
 */
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ManageAssessments;
using BellaZo.Base.Tests;
using BellaZo.Mapping.CreateLinks;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.EditProperties;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// The context functions on a row schema and its rows (202, 203, 204, 211) from the context
    /// menu of the report management's explorer, and the veto on deleting an assessment that a
    /// column uses (212).
    /// </summary>
    [TestClass]
    public class RowSchemaFunctionsTest
    {
        [TestMethod]
        public void CheckForCircles_ShowsTheRowsOfTheCircle()
        {
            var data = MappingData.Create("2721");
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.ClickContext(form, data.RowSchema, "Zeilen-Schema auf Zirkelbezüge prüfen");
                // With no switch set yet, the check finds no circle, and its answer must mention
                // Z2721.
                StringAssert.Contains(ImportSteps.Answer("Kein Zirkelbezug", DialogResult.OK), "Z2721");

                // The bank row and the cash row take each other as their alternative row.
                MappingSteps.SetSwitch(form, data.BankRow, Switch.Debit, data.CashRow);
                MappingSteps.SetSwitch(form, data.CashRow, Switch.Debit, data.BankRow);
                // The same check runs again on the changed schema; its message now has
                // Zirkelbezug, and its text must name both rows of the loop.
                MappingSteps.ClickContext(form, data.RowSchema, "Zeilen-Schema auf Zirkelbezüge prüfen");
                var message = ImportSteps.Answer("Zirkelbezug", DialogResult.OK);
                StringAssert.Contains(message, "1-11 Bankguthaben");
                StringAssert.Contains(message, "1-12 Kassenbestand");
            }
            finally
            {
                MappingSteps.Close(form);
            }
        }

        /// <summary>
        /// The bank, linked to the bank row, is linked to the cash row too (all accounts offered).
        /// </summary>
        [TestMethod]
        public void CheckForDuplicateAccounts_ListsTheAccountLinkedTwice()
        {
            var data = MappingData.Create("2722");
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.ClickContext(form, data.CashRow, "Create/Link ...");
                // Waits for the modal Create/Link dialog that the context click opens.
                var dialog = Ui.WaitForForm(f => f.Modal && f is FormCreateLinks, () => ProgramWithDatabase.Failure);
                // The navigator is held to the chart's client and the account limitation set to
                // none, so every account is offered, including the bank that the bank row already
                // links; both are set inside Ui.Run on the dialog.
                Ui.Run(() =>
                {
                    Ui.Find<ControlNavigator>(dialog, "_navigator").MandatoryClient = data.Chart.Client;
                    Ui.Find<ControlAccountLimitation>(dialog, "_controlAccountLimitation").Selected = AccountLimitation.LimitationNone;
                }, dialog);
                // The bank must be listed before it can be checked, so the test waits for it;
                // Confirm checks it and confirms the dialog, and Created waits until the cash row
                // has a link to the bank.
                MappingSteps.WaitForAccount(dialog, data.Chart.Bank);
                MappingSteps.Confirm<FormCreateLinks>(links => MappingSteps.CheckAccount(links, data.Chart.Bank));
                MappingSteps.Created(() => data.CashRow.GetAvailableLinks().FirstOrDefault(l => l.Account == data.Chart.Bank));

                MappingSteps.ClickContext(form, data.RowSchema, "Zeilen-Schema auf doppelte Konten prüfen");
                var message = ImportSteps.Answer(string.Empty, DialogResult.OK);

                // The duplicate report must name the bank account and both rows that now link it,
                // and must not contain 1000.
                StringAssert.Contains(message, "1200 - Bank");
                StringAssert.Contains(message, "1-11 Bankguthaben");
                StringAssert.Contains(message, "1-12 Kassenbestand");
                Assert.IsFalse(message.Contains("1000"), message);
            }
            finally
            {
                MappingSteps.Close(form);
            }
        }

        [TestMethod]
        public void CheckForMissingAlternatives_ListsTheSwitchedRowWithoutAlternative()
        {
            var data = MappingData.Create("2723");
            var form = MappingSteps.OpenManagement();
            try
            {
                // The bank row gets a debit switch with no alternative row, which the
                // missing-alternatives check should report.
                MappingSteps.SetSwitch(form, data.BankRow, Switch.Debit, null);
                MappingSteps.ClickContext(form, data.RowSchema, "Zeilen-Schema auf fehlende Alternativzeilen prüfen");

                // Trim drops surrounding white space, so the answer must be exactly this one row;
                // any other listed row fails the comparison.
                Assert.AreEqual("1-11 Bankguthaben", ImportSteps.Answer(string.Empty, DialogResult.OK).Trim());
            }
            finally
            {
                MappingSteps.Close(form);
            }
        }

        /// <summary>
        /// A row below another can be deleted; a top row is not offered.
        /// </summary>
        [TestMethod]
        public void DeleteRow_DeletesTheRowAfterTheQuestion()
        {
            var data = MappingData.Create("2724");
            var form = MappingSteps.OpenManagement();
            try
            {
                // Checked on the list of context entries of the assets, without clicking anything.
                CollectionAssert.DoesNotContain(MappingSteps.ContextEntries(form, data.Assets), "Zeile löschen");

                MappingSteps.ClickContext(form, data.CashRow, "Zeile löschen");
                // Deleting asks first; after Yes, the wait polls IsDeleted until the cash row is
                // marked deleted.
                ImportSteps.Answer("Zeile löschen", DialogResult.Yes);
                Ui.WaitUntil(() => Ui.Run(() => data.CashRow.IsDeleted), "Zeile gelöscht");
            }
            finally
            {
                MappingSteps.Close(form);
            }
            // Read after the form is closed: joined with commas, the assets' remaining row numbers
            // must read exactly 11, so the cash row is gone from them.
            Assert.AreEqual("11", Ui.Run(() => string.Join(",", data.Assets.GetAvailableRows().Select(r => r.Number))));
        }

        /// <summary>
        /// The assessment, created on the page "Bewertungen" of System > Einstellungen from its
        /// list's menu and chosen on the January column's page, can't be deleted from that menu.
        /// </summary>
        [TestMethod]
        public void DeleteAssessment_IsVetoedWhileAColumnUsesIt()
        {
            var data = MappingData.Create("2725");
            // Created with no list item selected; the wait polls the facade until an assessment of
            // that name is available.
            InAssessments(null, "Bewertungsschema anlegen...", () =>
            {
                MappingSteps.Confirm<FormCreateAssessment>(dialog => Ui.Find<TextBox>(dialog, "_textBoxName").Text = "Prüfung 2725");
                Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<Assessment>().Any(a => a.Name == "Prüfung 2725")), "Bewertung angelegt");
            });
            // Single fails if the name exists more than once, so the name carries the test's own
            // number.
            var assessment = Ui.Run(() => Ui.Facade.GetAvailable<Assessment>().Single(a => a.Name == "Prüfung 2725"));
            var form = MappingSteps.OpenManagement();
            try
            {
                // The January column's page is set to use the new assessment, and that use is what
                // must veto the later deletion.
                MappingSteps.Edit<ControlColumn>(form, data.January31, page => page.ColumnAssessment = assessment);
            }
            finally
            {
                MappingSteps.Close(form);
            }

            // message is filled inside the callback that InAssessments runs after clicking the
            // delete entry.
            var message = string.Empty;
            InAssessments(assessment, "Bewertung löschen", () => message = ImportSteps.Answer("Bewertung löschen", DialogResult.OK));

            // The veto text names the assessment by number and name and the column A Januar that
            // uses it, and the assessment must still not be deleted.
            StringAssert.Contains(message, assessment.Number + " Prüfung 2725");
            StringAssert.Contains(message, "A Januar");
            Assert.IsFalse(Ui.Run(() => assessment.IsDeleted));
        }

        /// <summary>
        /// Opens System > Einstellungen on the page "Bewertungen", right-clicks its list (on the
        /// assessment) and clicks the entry of its menu; the step answers what opens, then the
        /// settings are closed.
        /// </summary>
        private static void InAssessments(object selected, string caption, System.Action answer)
        {
            Ui.ClickMenu("System", "Einstellungen");
            var settings = Ui.WaitForForm<FormEditProperties>();
            // Finding the list, switching to the tab that holds it and selecting the item run
            // together in one Ui.Run on the settings form; the tab is found as the page containing
            // the list, not by its title.
            var list = Ui.Run(() =>
            {
                var found = Ui.Find<ControlListNumberNameDescriptionObject>(settings, "_controlAssessmentList");
                var tab = Ui.Find<TabControl>(settings, "_tabControl");
                tab.SelectedTab = tab.TabPages.Cast<TabPage>().First(p => p.Contains(found));
                found.Selected = (INumberNameDescriptionObject)selected;
                return found;
            }, settings);
            MappingSteps.ClickContext(list, caption);
            answer();
            // The settings are closed through their cancel button and waited on until disposed, so
            // a later WaitForForm can't pick up this window.
            Ui.Run(() => ((Button)settings.CancelButton).PerformClick(), settings);
            Ui.WaitUntil(() => settings.IsDisposed, "Einstellungen geschlossen");
        }
    }
}
