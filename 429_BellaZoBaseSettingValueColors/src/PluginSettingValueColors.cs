/*
 * Persists three text colors (zero, negative, positive) for any standard form implementing
 * ISettingValueColors. Init subscribes to FormStandard.FormCreated, and each created form that
 * implements the interface gets Load and Closed handlers. Load copies the stored colors into the
 * form; Closed copies them back and saves the settings.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.SettingValueColors.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Windows.Forms;

namespace BellaZo.Base.SettingValueColors
{
    /// <summary> plugin class </summary>
    public class PluginSettingValueColors : global::MelnoFen.Kernel.Classes.Plugin
    {
        /// <summary> constructor </summary>
        public PluginSettingValueColors()
        {
            // Upgrade carries user settings over from an earlier application version; the cleared
            // flag is only written to disk when Save runs in form_Closed.
            if (Settings.Default.UpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
            } 
        }

        /// <summary> plugin init </summary>
        public override void Init()
        {
            FormStandard.FormCreated += FormStandard_FormCreated;
        }

        /// <summary> plugin stop </summary>
        public override void Stop()
        {
            // Forms already hooked keep their Load and Closed handlers; only forms created
            // afterwards are skipped.
            FormStandard.FormCreated -= FormStandard_FormCreated;
        }

        private static void form_Closed(object sender, EventArgs e)
        {
            var form = (ISettingValueColors)sender;
            Settings.Default.ValueColorZero = form.TextColorZero;
            Settings.Default.ValueColorNegative = form.TextColorNegative;
            Settings.Default.ValueColorPositive = form.TextColorPositive;
            // Save persists the colors across sessions, along with any cleared UpgradeRequired
            // flag.
            Settings.Default.Save();
        }

        private static void form_Load(object sender, EventArgs e)
        {
            var form = (ISettingValueColors)sender;
            form.TextColorZero = Settings.Default.ValueColorZero;
            form.TextColorNegative = Settings.Default.ValueColorNegative;
            form.TextColorPositive = Settings.Default.ValueColorPositive;
        }

        private static void FormStandard_FormCreated(object sender, EventArgs e)
        {
            var form = (FormStandard)sender;
            // This check guarantees that the casts in form_Load and form_Closed succeed.
            if (form is ISettingValueColors)
            {
                form.Load += form_Load;
                form.Closed += form_Closed;
            }
        }
    }
}
