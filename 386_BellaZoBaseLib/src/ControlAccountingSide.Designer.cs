namespace BellaZo.Base.Lib
{
    partial class ControlAccountingSide
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton _radioButtonCredit;
        private System.Windows.Forms.RadioButton _radioButtonDebit;
        private System.Windows.Forms.RadioButton _radioButtonNone;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._radioButtonCredit = new System.Windows.Forms.RadioButton();
            this._radioButtonDebit = new System.Windows.Forms.RadioButton();
            this._radioButtonNone = new System.Windows.Forms.RadioButton();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _radioButtonCredit
            // 
            this._radioButtonCredit.Checked = true;
            this._radioButtonCredit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonCredit.Location = new System.Drawing.Point(104, 0);
            this._radioButtonCredit.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonCredit.Name = "_radioButtonCredit";
            this._radioButtonCredit.Size = new System.Drawing.Size(104, 20);
            this._radioButtonCredit.TabIndex = 3;
            this._radioButtonCredit.TabStop = true;
            this._radioButtonCredit.Text = "Haben";
            this._radioButtonCredit.CheckedChanged += new System.EventHandler(this._radioButtonCredit_CheckedChanged);
            // 
            // _radioButtonDebit
            // 
            this._radioButtonDebit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonDebit.Location = new System.Drawing.Point(0, 0);
            this._radioButtonDebit.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonDebit.Name = "_radioButtonDebit";
            this._radioButtonDebit.Size = new System.Drawing.Size(104, 20);
            this._radioButtonDebit.TabIndex = 2;
            this._radioButtonDebit.Text = "Soll";
            this._radioButtonDebit.CheckedChanged += new System.EventHandler(this._radioButtonDebit_CheckedChanged);
            // 
            // _radioButtonNone
            // 
            this._radioButtonNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonNone.Location = new System.Drawing.Point(208, 0);
            this._radioButtonNone.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonNone.Name = "_radioButtonNone";
            this._radioButtonNone.Size = new System.Drawing.Size(104, 20);
            this._radioButtonNone.TabIndex = 1;
            this._radioButtonNone.Text = "nicht festgelegt";
            this._radioButtonNone.CheckedChanged += new System.EventHandler(this._radioButtonNone_CheckedChanged);
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._radioButtonDebit);
            this._flowLayoutPanel.Controls.Add(this._radioButtonCredit);
            this._flowLayoutPanel.Controls.Add(this._radioButtonNone);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(312, 20);
            this._flowLayoutPanel.TabIndex = 1;
            this._flowLayoutPanel.WrapContents = false;
            // 
            // ControlAccountingSide
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._flowLayoutPanel);
            this.Name = "ControlAccountingSide";
            this.Size = new System.Drawing.Size(312, 20);
            this._flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
