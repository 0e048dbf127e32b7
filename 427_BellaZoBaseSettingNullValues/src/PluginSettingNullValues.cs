/*
 * Keeps a null-value visibility choice across sessions for forms that implement
 * ISettingNullValues. Init hooks standard-form creation; when such a form loads, the saved value
 * is pushed into it, and when it closes, the form's current value is stored and saved.
 */
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.SettingNullValues.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Windows.Forms;

namespace BellaZo.Base.SettingNullValues
{
    public sealed class PluginSettingNullValues : Plugin
    {
        public override void Init()
        {
            FormStandard.FormCreated += FormStandard_FormCreated;
        }

        public override void Stop()
        {
            FormStandard.FormCreated -= FormStandard_FormCreated;
        }

        private static void form_Closed(object sender, EventArgs e)
        {
            ISettingNullValues form = (ISettingNullValues)sender;
            Settings.Default.NullValueVisibility = form.NullValueVisibility;
            // Save persists the value so the next form load starts from it.
            Settings.Default.Save();
        }

        private static void form_Load(object sender, EventArgs e)
        {
            ISettingNullValues form = (ISettingNullValues)sender;
            form.NullValueVisibility = Settings.Default.NullValueVisibility;
        }

        private static void FormStandard_FormCreated(object sender, EventArgs e)
        {
            FormStandard form = (FormStandard)sender;
            // Only these forms get the handlers, which lets both handlers cast the sender without
            // a check.
            if (form is ISettingNullValues)
            {
                form.Load += form_Load;
                form.Closed += form_Closed;
            }
        }
    }
}
