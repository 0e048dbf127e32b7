namespace BellaZo.Base.ImportRpml
{
    partial class ControlSelectTemplateOrOverride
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._radioButtonTemplate = new System.Windows.Forms.RadioButton();
            this._radioButtonOverride = new System.Windows.Forms.RadioButton();
            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._radioButtonTemplate);
            this._flowLayoutPanel.Controls.Add(this._radioButtonOverride);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(192, 20);
            this._flowLayoutPanel.TabIndex = 0;
            this._flowLayoutPanel.WrapContents = false;
            // 
            // _radioButtonTemplate
            // 
            this._radioButtonTemplate.Checked = true;
            this._radioButtonTemplate.Location = new System.Drawing.Point(0, 0);
            this._radioButtonTemplate.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonTemplate.Name = "_radioButtonTemplate";
            this._radioButtonTemplate.Size = new System.Drawing.Size(96, 20);
            this._radioButtonTemplate.TabIndex = 0;
            this._radioButtonTemplate.TabStop = true;
            this._radioButtonTemplate.Text = "Vorlage";
            this._radioButtonTemplate.UseVisualStyleBackColor = true;
            // 
            // _radioButtonOverride
            // 
            this._radioButtonOverride.Location = new System.Drawing.Point(96, 0);
            this._radioButtonOverride.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonOverride.Name = "_radioButtonOverride";
            this._radioButtonOverride.Size = new System.Drawing.Size(96, 20);
            this._radioButtonOverride.TabIndex = 1;
            this._radioButtonOverride.Text = "Eingabe:";
            this._radioButtonOverride.UseVisualStyleBackColor = true;
            this._radioButtonOverride.CheckedChanged += new System.EventHandler(this._radioButtonOverride_CheckedChanged);
            // 
            // ControlSelectTemplateOrOverride
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._flowLayoutPanel);
            this.Name = "ControlSelectTemplateOrOverride";
            this.Size = new System.Drawing.Size(192, 20);
            this._flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private System.Windows.Forms.RadioButton _radioButtonTemplate;
        private System.Windows.Forms.RadioButton _radioButtonOverride;
    }
}
