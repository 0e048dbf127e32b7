/*
 * Remembers, per form name, which of three account degree views (main, internal, open item) each
 * form shows, keeping them in application settings. The constructor makes sure the three setting
 * dictionaries exist, and Init hooks form creation for standard and dialog forms. For each created
 * form that implements ISettingAccountDegrees, Load restores the three flags and Closed writes
 * them back and saves. Stop detaches only the creation handlers, so forms that are already open
 * keep their Load and Closed handlers.
 */
namespace BellaZo.Base.SettingAccountDegrees
{
    using global::MelnoFen.Kernel.Classes;
    using BellaZo.Base.Lib;
    using BellaZo.Base.SettingAccountDegrees.Properties;
    using BellaZo.MelnoFen.Lib;
    using System;
    using System.Windows.Forms;

    public sealed class PluginSettingAccountDegrees : Plugin
    {
        public PluginSettingAccountDegrees()
        {
            this.UpgradeSettingsIfRequested(Settings.Default, null);
            // Each missing dictionary is created empty and saved at once, so later indexing in
            // Form_Load and Form_Closed never meets a null dictionary.
            if (Settings.Default.ShowDegreeMain == null)
            {
                Settings.Default.ShowDegreeMain = new SettingDictionaryStringString();
                Settings.Default.Save();
            }
            if (Settings.Default.ShowDegreeInternal == null)
            {
                Settings.Default.ShowDegreeInternal = new SettingDictionaryStringString();
                Settings.Default.Save();
            }
            if (Settings.Default.ShowDegreeOpenItem == null)
            {
                Settings.Default.ShowDegreeOpenItem = new SettingDictionaryStringString();
                Settings.Default.Save();
            }
        }

        public override void Init()
        {
            FormStandard.FormCreated += Form_FormCreated;
            FormDialog.FormCreated += Form_FormCreated;
        }

        public override void Stop()
        {
            FormStandard.FormCreated -= Form_FormCreated;
            FormDialog.FormCreated -= Form_FormCreated;
        }

        private static void Form_Closed(object sender, EventArgs e)
        {
            var form = (ISettingAccountDegrees)sender;
            // Flags are stored as bool strings keyed by form name, so forms that share a name
            // share one entry and the last one closed wins.
            Settings.Default.ShowDegreeMain[GetFormName(sender)] = form.ShowDegreeMain.ToString();
            Settings.Default.ShowDegreeInternal[GetFormName(sender)] = form.ShowDegreeInternal.ToString();
            Settings.Default.ShowDegreeOpenItem[GetFormName(sender)] = form.ShowDegreeOpenItem.ToString();
            Settings.Default.Save();
        }

        private static void Form_FormCreated(object sender, EventArgs e)
        {
            var form = (Form)sender;
            if (form is ISettingAccountDegrees)
            {
                // Only forms implementing the interface get these handlers, which makes the casts
                // in Form_Load and Form_Closed hold.
                form.Load += Form_Load;
                form.Closed += Form_Closed;
            }
        }

        private static void Form_Load(object sender, EventArgs e)
        {
            var form = (ISettingAccountDegrees)sender;
            form.ShowDegreeMain = Settings.Default.ShowDegreeMain.GetSettingsAsBoolean(GetFormName(sender));
            form.ShowDegreeInternal = Settings.Default.ShowDegreeInternal.GetSettingsAsBoolean(GetFormName(sender));
            form.ShowDegreeOpenItem = Settings.Default.ShowDegreeOpenItem.GetSettingsAsBoolean(GetFormName(sender));
            // If all three views come back off, main and open item are turned on so the form shows
            // something, while internal stays off.
            if (NoneAccountsVisible(form))
            {
                form.ShowDegreeMain = true;
                form.ShowDegreeOpenItem = true;
            }
        }

        private static bool NoneAccountsVisible(ISettingAccountDegrees form)
        {
            return !form.ShowDegreeMain && !form.ShowDegreeInternal && !form.ShowDegreeOpenItem;
        }

        private static string GetFormName(object sender)
        {
            // A form implementing ISettingsFormUserViewsBase supplies its own Name; any other
            // sender must be a Form for the cast below.
            if (sender is ISettingsFormUserViewsBase form)
            {
                return form.Name;
            }
            return ((Form)sender).Name;
        }

    }

}
