/*
 * Hosts an extension explorer control inside a standard form. Callers hand extensions in, select
 * one and read the set back, while the explorer's status and progress are mirrored onto the form.
 * Closing is refused while any running cancellable extension says it cannot cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ManageImportExport
{
    public partial class FormImportExport : FormStandard
    {
        public FormImportExport()
        {
            InitializeComponent();
        }

        public void Activate(IExtension extension)
        {
            _controlExtensionContainerExplorer.Selected = extension;
        }

        public void Add(List<IExtension> extensions)
        {
            _controlExtensionContainerExplorer.Add(extensions);
        }

        public IEnumerable<IExtension> GetExtensions()
        {
            return _controlExtensionContainerExplorer.Extensions;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // The assignment replaces whatever Cancel value base.OnClosing left.
            e.Cancel = _controlExtensionContainerExplorer.Extensions
                .OfType<ICancableExtension>()
                .Any(ProhibitsCancelation);
        }

        static bool ProhibitsCancelation(ICancableExtension ext)
        {
            // Because of the short-circuit, CanCancel is only asked while the extension is
            // running, so idle extensions never block closing.
            return ext.IsRunning && !ext.CanCancel();
        }

        void controlExtensionContainerExplorer_ProgressChanged(object sender, EventArgs e)
        {
            // Copies the explorer's current value each time it raises the event, rather than
            // reading it from the event arguments.
            Progress = _controlExtensionContainerExplorer.Progress;
        }

        void controlExtensionContainerExplorer_StatusChanged(object sender, EventArgs e)
        {
            Status = _controlExtensionContainerExplorer.Status;
        }
    }
}
