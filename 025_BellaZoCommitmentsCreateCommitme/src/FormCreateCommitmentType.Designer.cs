namespace BellaZo.Commitments.CreateCommitmentType {
    partial class FormCreateCommitmentType {
        private System.ComponentModel.IContainer components = (System.ComponentModel.IContainer) null;
        private BellaZo.Commitments.Lib.ControlCommitmentType _controlCommitmentType;

        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this._controlCommitmentType = new BellaZo.Commitments.Lib.ControlCommitmentType();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            this._panelButtons.Location = new System.Drawing.Point(0, 216);
            this._panelButtons.Size = new System.Drawing.Size(634, 40);
            this._panelContent.Controls.Add((System.Windows.Forms.Control) this._controlCommitmentType);
            this._panelContent.Size = new System.Drawing.Size(634, 216);
            this._controlCommitmentType.AccountingSide = BellaZo.Base.Lib.AccountingSide.Undefined;
            this._controlCommitmentType.Client = (BellaZo.Base.Lib.IMandatoryClient) null;
            this._controlCommitmentType.CommitmentTypeDescription = "";
            this._controlCommitmentType.CommitmentTypeName = "";
            this._controlCommitmentType.CommitmentTypeNumber = "";
            this._controlCommitmentType.ContextMain = (System.Type) null;
            this._controlCommitmentType.DefaultContextMenuStrip = (System.Windows.Forms.ContextMenuStrip) null;
            this._controlCommitmentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlCommitmentType.Location = new System.Drawing.Point(8, 16);
            this._controlCommitmentType.MandatoryClient = (BellaZo.Base.Lib.IMandatoryClient) null;
            this._controlCommitmentType.Name = "_controlCommitmentType";
            this._controlCommitmentType.Size = new System.Drawing.Size(618, 192);
            this._controlCommitmentType.TabIndex = 0;
            this._controlCommitmentType.VisibleMandatoryClient = true;
            this._controlCommitmentType.Changed += new System.EventHandler(this.controlCommitmentType_Changed);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(634, 278);
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "FormCreateCommitmentType";
            this.Text = "Dispositionsart anlegen";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
