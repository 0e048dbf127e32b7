namespace BellaZo.Documents.Explorer
{
    partial class FormExplorer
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
            this.components = new System.ComponentModel.Container();
            this._controlExplorer = new BellaZo.Documents.Lib.ControlExplorer();
            this.SuspendLayout();
            // 
            // _controlExplorer
            // 
            this._controlExplorer.ContextMain = null;
            this._controlExplorer.DataContext = null;
            this._controlExplorer.DefaultContextMenuStrip = null;
            this._controlExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlExplorer.Location = new System.Drawing.Point(0, 0);
            this._controlExplorer.Name = "_controlExplorer";
            this._controlExplorer.Padding = new System.Windows.Forms.Padding(8);
            this._controlExplorer.Size = new System.Drawing.Size(792, 551);
            this._controlExplorer.TabIndex = 12;
            // 
            // FormExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this._controlExplorer);
            this.Name = "FormExplorer";
            this.Text = "Belege";
            this.Shown += new System.EventHandler(this.FormExplorer_Shown);
            this.Controls.SetChildIndex(this._controlExplorer, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private BellaZo.Documents.Lib.ControlExplorer _controlExplorer;
    }
}
