using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.GARVALIA.AccountMonitoringBooking;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.PreferencesManagement;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.GARVALIA.Tests
{
    [TestClass]
    public class AccountMonitoringDialogTest
    {
        /// <summary>
        /// 153 on an open item of the monitoring account: its window ("Überwachungskonto:
        /// Übernahme in Verfahren") opens within the screen and the main window's size, and its
        /// own "Buchen schließen" takes the invoice into the proceeding as a new asset.
        /// </summary>
        [TestMethod]
        public void Activation_IsBookedWithItsOwnButton()
        {
            var steps = AssetSteps.Create("2690");
            var openItem = steps.BookInvoice("R2690", 500m, new DateTime(2024, 2, 10));
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            ManagementSteps.Click(true, ContextFunctionCategory.NegativePositionReporting, "Offenen Posten aktivieren", openItem, steps.Proceeding, Ui.Run(() => steps.Configuration(AccountConfigurationType.Acquisition).AccountContra));
            var form = (FormAccountMonitoringBooking)Ui.WaitForForm(f => f is FormAccountMonitoringBooking && !open.Contains(f), () => ProgramWithDatabase.Failure);
            try
            {
                var sizes = Ui.Run(() => form.Size + " " + ProgramWithDatabase.Main.Size);
                Assert.IsTrue(Ui.Run(() => form.Width <= ProgramWithDatabase.Main.Width && form.Height <= ProgramWithDatabase.Main.Height), "Größer als das Hauptfenster: " + sizes);
                Ui.Run(() =>
                {
                    Ui.Find<RadioButton>(form, "_radioButtonNew").Checked = true;
                    Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxAccountClass").Selected = steps.Proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses().First();
                    Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxAssessmentSchema").Selected = steps.Assessment;
                    Ui.Find<ComboBoxMelnoFen>(form, "_comboBoxFunctionConfiguration").Selected = steps.Configuration(AccountConfigurationType.Acquisition).GetAvailableFunctionConfigurations().First();
                    Ui.Find<ControlAccountingAmount>(form, "_controlAccountingAmount").Value = 500m;
                    Ui.Find<ControlDatePicker>(form, "_controlDatePickerAccountingDate").Date = new DateTime(2024, 2, 15);
                    Ui.Find<TextBox>(form, "_textBoxAccountingText").Text = "Aktivierung M1";
                    foreach (var fields in Ui.Find<ControlAssessmentItemPreSelection>(form, "_controlAssessmentItemPreSelection").Controls.Find("_controlNumberNameDescription", true).OfType<Lib.ControlNumberNameDescription>())
                    {
                        fields.ValueNumber = "M1";
                        fields.ValueName = "Anlage M1";
                    }
                }, form);
                Ui.ClickShown(Ui.Run(() => Ui.Find<Button>(form, "_buttonBookFinish"), form));

                Ui.WaitUntil(() => Ui.Run(() => Ui.Facade.GetAvailable<IAssessmentItemBase>().OfType<IAssessmentItem>().Any(ai => ai.Proceeding == steps.Proceeding && ai.Number == "M1")), "Anlage M1: " + Ui.Run(() => form.Status));
            }
            finally
            {
                Ui.Run(() => { if (!form.IsDisposed) form.Close(); });
            }
        }

        /// <summary>
        /// System > Einstellungen > Anlagenbuchhaltung (197 with 176): an account configuration
        /// renamed on its page is saved with the settings dialog's own OK, which shows within the
        /// dialog and the screen.
        /// </summary>
        [TestMethod]
        public void Preferences_AccountConfigurationRenamed_IsSavedWithTheDialogsOk()
        {
            var steps = AssetSteps.Create("2691");
            var configuration = Ui.Run(() => steps.Configuration(AccountConfigurationType.Acquisition));
            Ui.ClickMenu("System", "Einstellungen");
            var dialog = Ui.WaitForForm(f => f.Modal && f.Text == "Einstellungen", () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                var page = MicroKernel.Singleton.GetPlugins<PluginControlPreferences>().Single().BaseControl;
                var tabs = Ui.Find<TabControl>(dialog, "_tabControl");
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Contains(page));
                Ui.Find<ControlUserDeletableObjectTree>(page, "_controlUserDeletableObjectTree").Select(configuration);
                dialog.Controls.Find("_textBoxName", true).Single(t => t.Parent.Parent is ControlAccountConfiguration && t.Visible).Text = "Zugänge 2691";
            }, dialog);
            Ui.ClickShown(Ui.Run(() => (Button)dialog.AcceptButton, dialog));

            Ui.WaitUntil(() => dialog.IsDisposed, "Einstellungen geschlossen");
            Assert.AreEqual("Zugänge 2691", Ui.Run(() => configuration.Name));
        }
    }
}
