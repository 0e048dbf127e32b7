namespace BellaZo.MelnoFen.ShowHistoryVersionedDataObject
{
    partial class FormHistoryVersionedDataObject
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHistoryVersionedDataObject));
            this._controlModifications = new ControlModificationsVersionedDataObject();
            this.SuspendLayout();
            // 
            // _controlModifications
            // 
            this._controlModifications.ContextMain = null;
            this._controlModifications.DefaultContextMenuStrip = null;
            resources.ApplyResources(this._controlModifications, "_controlModifications");
            this._controlModifications.Name = "_controlModifications";
            // 
            // FormHistoryVersionedDataObject
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._controlModifications);
            this.Name = "FormHistoryVersionedDataObject";
            this.Controls.SetChildIndex(this._controlModifications, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ControlModificationsVersionedDataObject _controlModifications;
    }
}
