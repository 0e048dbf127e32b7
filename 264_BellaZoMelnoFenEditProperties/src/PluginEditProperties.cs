/*
 * Settings dialog function. Call collects the preference pages of every
 * IPluginControlExtensionPreference plugin into one form, selects the current user and saves the
 * pages only when the dialog closes with OK. Init registers it in the System menu.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.EditProperties
{
    /// <summary>
    /// The settings dialog (/x_system/5_properties): shows the pages of every
    /// IPluginControlExtensionPreference plugin for the current user and saves them on OK.
    /// </summary>
    public sealed class PluginEditProperties : PluginFunction
    {
        public PluginEditProperties()
        {
            Caption = "Einstellungen";
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        public override void Call(ArrayList context)
        {
            using (var form = new FormEditProperties())
            {
                // The pages are gathered anew on every call from the plugins the kernel returns.
                form.AddRange(Kernel.GetPlugins<IPluginControlExtensionPreference>().SelectMany(p => p.GetExtensions()));
                form.Select(PluginAuth.Current);
                if (form.ShowDialog(PluginMenu.MdiParent) == DialogResult.OK)
                {
                    // Any other result discards the edits, because SaveExtensions is not called.
                    form.SaveExtensions();
                }
            }
        }

        public override void Init()
        {
            PluginMenu.Define("/x_system", "System");
            PluginMenu.Register("/x_system/5_properties", this);
        }
    }
}
