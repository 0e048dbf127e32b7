namespace BellaZo.Finanzamt.Lib
{
    partial class DialogSelectAccounts
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code
        private void InitializeComponent()
        {
            this._controlSelectAccounts = new BellaZo.Base.Lib.ControlSelectAccounts();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 310);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlSelectAccounts);
            this._panelContent.Size = new System.Drawing.Size(434, 310);
            // 
            // _controlSelectAccounts
            // 
            this._controlSelectAccounts.AccountDegree = BellaZo.Base.Lib.AccountDegree.Double;
            this._controlSelectAccounts.AccountType = null;
            this._controlSelectAccounts.AutoCreateMenuForContext = false;
            this._controlSelectAccounts.ContextMain = null;
            this._controlSelectAccounts.DefaultContextMenuStrip = null;
            this._controlSelectAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectAccounts.Location = new System.Drawing.Point(8, 16);
            this._controlSelectAccounts.MandatoryClient = null;
            this._controlSelectAccounts.Name = "_controlSelectAccounts";
            this._controlSelectAccounts.Size = new System.Drawing.Size(418, 286);
            this._controlSelectAccounts.TabIndex = 0;
            this._controlSelectAccounts.VisibleAccountDegree = false;
            this._controlSelectAccounts.VisibleMandatoryClient = false;
            this._controlSelectAccounts.Changed += new System.EventHandler(this._controlSelectAccounts_Changed);
            // 
            // DialogSelectAccounts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 372);
            this.Name = "DialogSelectAccounts";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private BellaZo.Base.Lib.ControlSelectAccounts _controlSelectAccounts;
    }
}
