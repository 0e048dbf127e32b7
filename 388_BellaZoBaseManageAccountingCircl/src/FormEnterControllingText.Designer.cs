namespace BellaZo.Base.ManageAccountingCircleControlling
{
    partial class FormEnterControllingText
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox _textBox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this._textBox = new System.Windows.Forms.TextBox();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 136);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._textBox);
            this._panelContent.Size = new System.Drawing.Size(434, 136);
            // 
            // _textBox
            // 
            this._textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBox.Location = new System.Drawing.Point(8, 16);
            this._textBox.MaxLength = 600;
            this._textBox.Multiline = true;
            this._textBox.Name = "_textBox";
            this._textBox.Size = new System.Drawing.Size(418, 112);
            this._textBox.TabIndex = 0;
            // 
            // FormEnterControllingText
            // 
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(434, 198);
            this.Name = "FormEnterControllingText";
            this.Text = "Prüfvermerk eingeben";
            this._panelContent.ResumeLayout(false);
            this._panelContent.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
