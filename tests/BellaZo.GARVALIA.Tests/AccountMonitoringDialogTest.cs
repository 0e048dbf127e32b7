/*
 * Edits an account configuration through System > Einstellungen and checks that the dialog's own
 * OK saves it. The configuration is chosen in the preference page's tree, renamed in its visible
 * name box, and stored once the dialog's accept button closes it.
 */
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
        /// System > Einstellungen > Anlagenbuchhaltung (197 with 176): an account configuration
        /// renamed on its page is saved with the settings dialog's own OK, which shows within the
        /// dialog and the screen.
        /// </summary>
        [TestMethod]
        public void Preferences_AccountConfigurationRenamed_IsSavedWithTheDialogsOk()
        {
            var steps = AssetSteps.Create("2691");
            // The configuration object is read on the UI thread and is checked again after saving.
            var configuration = Ui.Run(() => steps.Configuration(AccountConfigurationType.Acquisition));
            Ui.ClickMenu("System", "Einstellungen");
            var dialog = Ui.WaitForForm(f => f.Modal && f.Text == "Einstellungen", () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                // The page is found through its plugin, and the tab is the one that contains that
                // page.
                var page = MicroKernel.Singleton.GetPlugins<PluginControlPreferences>().Single().BaseControl;
                var tabs = Ui.Find<TabControl>(dialog, "_tabControl");
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Contains(page));
                // Selecting the configuration in the tree brings its editor onto the page.
                Ui.Find<ControlUserDeletableObjectTree>(page, "_controlUserDeletableObjectTree").Select(configuration);
                // Several _textBoxName controls can exist; only the visible one inside a
                // ControlAccountConfiguration is taken, and Single fails unless exactly one
                // matches.
                dialog.Controls.Find("_textBoxName", true).Single(t => t.Parent.Parent is ControlAccountConfiguration && t.Visible).Text = "Zugänge 2691";
            }, dialog);
            // The dialog's AcceptButton is clicked as the user would click OK.
            Ui.ClickShown(Ui.Run(() => (Button)dialog.AcceptButton, dialog));

            // The dialog is disposed only after OK has finished, so the name is read only after
            // that.
            Ui.WaitUntil(() => dialog.IsDisposed, "Einstellungen geschlossen");
            Assert.AreEqual("Zugänge 2691", Ui.Run(() => configuration.Name));
        }
    }
}
