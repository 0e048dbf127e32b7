using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Interfaces;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.DistributeMdiParent
{
    /// <summary>
    /// Attaches every window created through FormStandard or FormDialog to the main window held by
    /// the required IPluginMdi plugin, and finds and closes them by type.
    /// </summary>
    public sealed class PluginDistributeMdiParent : Plugin, IPluginMdiChildFormsManagement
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

        /// <summary>
        /// The open child windows and dialogs of the main window of the given type.
        /// </summary>
        public IEnumerable<T> GetAll<T>() where T : Form
        {
            return PluginMdi.MdiParent.MdiChildren.Concat(PluginMdi.MdiParent.OwnedForms).OfType<T>().Where(f => !f.IsDisposed).Distinct().ToList();
        }

        public void CloseAll<T>() where T : Form
        {
            foreach (var form in GetAll<T>())
            {
                form.Close();
            }
        }

    }
}
