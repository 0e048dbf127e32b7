namespace BellaZo.Documents.LinkAccountingCircle
{
    partial class FormDocuments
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._controlExplorer = new BellaZo.Documents.Lib.ControlExplorer();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 300);
            this._panelButtons.Size = new System.Drawing.Size(584, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlExplorer);
            this._panelContent.Size = new System.Drawing.Size(584, 300);
            // 
            // _controlExplorer
            // 
            this._controlExplorer.ContextMain = null;
            this._controlExplorer.DataContext = null;
            this._controlExplorer.DefaultContextMenuStrip = null;
            this._controlExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlExplorer.Location = new System.Drawing.Point(8, 16);
            this._controlExplorer.Name = "_controlExplorer";
            this._controlExplorer.Size = new System.Drawing.Size(568, 276);
            this._controlExplorer.TabIndex = 0;
            // 
            // FormDocuments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "FormDocuments";
            this.Text = "Digitalen Beleg zuordnen";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Lib.ControlExplorer _controlExplorer;
    }
}
