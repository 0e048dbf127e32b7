using System;
using System.Windows.Forms;
using MelnoFen.Kernel.Interfaces;
using MelnoFen.Kernel.DataProxies;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.DistributeMdiParent
{
    /// <summary>
    /// Attaches every window created through FormStandard or FormDialog to the main window held by
    /// the required IPluginMdi plugin.
    /// </summary>
    public sealed class PluginDistributeMdiParent : Plugin
    {

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        public override void Init()
        {
            // The handlers are static events and are never unsubscribed, so they apply to every
            // later form.
            FormStandard.FormCreated += FormStandard_FormCreated;
            FormDialog.FormCreated += FormDialog_FormCreated;
        }

        /// <summary>
        /// The cast assumes the event is raised by the FormDialog itself.
        /// </summary>
        void FormDialog_FormCreated(object sender, EventArgs e)
        {
            ((FormDialog) sender).Owner = PluginMdi.MdiParent;
        }

        void FormStandard_FormCreated(object sender, EventArgs e)
        {
            ((FormStandard)sender).MdiParent = PluginMdi.MdiParent;
        }

    }
}
