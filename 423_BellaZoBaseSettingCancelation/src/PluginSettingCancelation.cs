/*
 * Remembers each form's cancelation display choices, show and strikeout, between runs. Init hooks
 * the creation events of both form bases; a created form that implements ISettingCancelation gets
 * its two flags restored from string dictionaries keyed by form name when it loads, and written
 * back and saved when it closes. The constructor makes sure both dictionaries exist before any
 * handler indexes them.
 */
using System;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;


namespace BellaZo.Base.SettingCancelation
{
    public sealed class PluginSettingCancelation : Plugin
    {
        public PluginSettingCancelation()
        {
            // Runs before the null checks so they act on the upgraded settings.
            UpgradeSettingsIfRequested(Properties.Settings.Default, null);

            if (Properties.Settings.Default.ShowCancelation == null)
            {
                Properties.Settings.Default.ShowCancelation = new SettingDictionaryStringString();
                Properties.Settings.Default.Save();
            }
            if (Properties.Settings.Default.StrikeoutCancelation == null)
            {
                Properties.Settings.Default.StrikeoutCancelation = new SettingDictionaryStringString();
                Properties.Settings.Default.Save();
            }
        }


        public override void Init()
        {
            // Stop must detach these same handlers.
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
            var cancelation = (ISettingCancelation)sender;
            // Booleans are stored as their ToString text and read back in Form_Load through
            // GetSettingsAsBoolean.
            Properties.Settings.Default.ShowCancelation[GetFormName(sender)] = cancelation.ShowCancelation.ToString();
            Properties.Settings.Default.StrikeoutCancelation[GetFormName(sender)] = cancelation.StrikeoutCancelation.ToString();
            Properties.Settings.Default.Save();
        }


        /// <summary>
        /// The storage key is the ISettingsFormUserViewsBase Name when the sender implements it,
        /// otherwise the Form's own Name.
        /// </summary>
        private static string GetFormName(object sender)
        {
            var formUser = sender as ISettingsFormUserViewsBase;
            if (formUser != null) { return formUser.Name; }
            return ((Form)sender).Name;
        }



        private static void Form_FormCreated(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            // Only these forms get the handlers, so the ISettingCancelation casts in Form_Load and
            // Form_Closed hold.
            if (form is ISettingCancelation)
            {
                form.Load += Form_Load;
                form.Closed += Form_Closed;
            }
        }


        private static void Form_Load(object sender, EventArgs e)
        {
            var cancelation = (ISettingCancelation)sender;
            cancelation.ShowCancelation = Properties.Settings.Default.ShowCancelation.GetSettingsAsBoolean(GetFormName(sender));
            cancelation.StrikeoutCancelation = Properties.Settings.Default.StrikeoutCancelation.GetSettingsAsBoolean(GetFormName(sender));
        }

    }
}
