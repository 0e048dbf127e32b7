using System.Drawing;

namespace BellaZo.MelnoFen.ManageImportExport
{
    partial class FormImportExport
    {
        System.ComponentModel.IContainer components = null;

        void InitializeComponent()
        {
            this._controlExtensionContainerExplorer = new global::BellaZo.MelnoFen.Lib.ControlExtensionContainerExplorer();

            this.SuspendLayout();

            // _controlExtensionContainerExplorer
            this._controlExtensionContainerExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlExtensionContainerExplorer.Location = new Point(0, 0);
            this._controlExtensionContainerExplorer.Name = "_controlExtensionContainerExplorer";
            this._controlExtensionContainerExplorer.Size = new Size(1264, 659);
            this._controlExtensionContainerExplorer.TabIndex = 3;
            this._controlExtensionContainerExplorer.StatusChanged +=
                new System.EventHandler(this.controlExtensionContainerExplorer_StatusChanged);
            this._controlExtensionContainerExplorer.ProgressChanged +=
                new System.EventHandler(this.controlExtensionContainerExplorer_ProgressChanged);
            
            // FormImportExport
            this.ClientSize = new Size(1264, 681);
            this.Controls.Add(this._controlExtensionContainerExplorer);
            this.Name = "FormImportExport";
            this.Text = "Import & Export";
            this.Controls.SetChildIndex(this._controlExtensionContainerExplorer, 0);

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        BellaZo.MelnoFen.Lib.ControlExtensionContainerExplorer _controlExtensionContainerExplorer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) this.components.Dispose();
            
            base.Dispose(disposing);
        }
    }
}
