using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BellaZo.MelnoFen.ChangePassword.Properties;


namespace BellaZo.MelnoFen.ChangePassword
{
    public sealed partial class FormChangePassword
    {
        private IContainer components;

        private TextBox _textBoxConfirm;
        private TextBox _textBoxNew;
        private TextBox _textBoxOld;

        private Label labelOld;
        private Label labelNew;
        private Label labelRepeat;

        private TableLayoutPanel _tableLayoutPanel;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this._textBoxConfirm = new TextBox();
            this._textBoxNew = new TextBox();
            this._textBoxOld = new TextBox();
            this.labelOld = new Label();
            this.labelNew = new Label();
            this.labelRepeat = new Label();
            this._tableLayoutPanel = new TableLayoutPanel();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            SuspendLayout();

            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            // 
            // _textBoxConfirm
            // 
            this._textBoxConfirm.Dock = DockStyle.Fill;
            this._textBoxConfirm.Location = new Point(104, 48);
            this._textBoxConfirm.Margin = new Padding(0);
            this._textBoxConfirm.Name = "_textBoxConfirm";
            this._textBoxConfirm.PasswordChar = '*';
            this._textBoxConfirm.Size = new Size(314, 20);
            this._textBoxConfirm.TabIndex = 5;
            this._textBoxConfirm.TextChanged += new EventHandler(this._textBoxConfirm_TextChanged);
            // 
            // _textBoxNew
            // 
            this._textBoxNew.Dock = DockStyle.Fill;
            this._textBoxNew.Location = new Point(104, 24);
            this._textBoxNew.Margin = new Padding(0);
            this._textBoxNew.Name = "_textBoxNew";
            this._textBoxNew.PasswordChar = '*';
            this._textBoxNew.Size = new Size(314, 20);
            this._textBoxNew.TabIndex = 3;
            this._textBoxNew.TextChanged += new EventHandler(this._textBoxNew_TextChanged);
            // 
            // _textBoxOld
            // 
            this._textBoxOld.BackColor = SystemColors.Window;
            this._textBoxOld.Dock = DockStyle.Fill;
            this._textBoxOld.ForeColor = SystemColors.WindowText;
            this._textBoxOld.Location = new Point(104, 0);
            this._textBoxOld.Margin = new Padding(0);
            this._textBoxOld.Name = "_textBoxOld";
            this._textBoxOld.PasswordChar = '*';
            this._textBoxOld.Size = new Size(314, 20);
            this._textBoxOld.TabIndex = 1;
            this._textBoxOld.TextChanged += new EventHandler(this._textBoxOld_TextChanged);
            // 
            // labelOld
            // 
            this.labelOld.Dock = DockStyle.Fill;
            this.labelOld.Location = new Point(0, 0);
            this.labelOld.Margin = new Padding(0, 0, 0, 4);
            this.labelOld.Name = "labelOld";
            this.labelOld.Size = new Size(104, 20);
            this.labelOld.TabIndex = 0;
            this.labelOld.Text = "&Altes Passwort:";
            this.labelOld.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelNew
            // 
            this.labelNew.Dock = DockStyle.Fill;
            this.labelNew.Location = new Point(0, 24);
            this.labelNew.Margin = new Padding(0, 0, 0, 4);
            this.labelNew.Name = "labelNew";
            this.labelNew.Size = new Size(104, 20);
            this.labelNew.TabIndex = 2;
            this.labelNew.Text = "&Neues Passwort";
            this.labelNew.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelRepeat
            // 
            this.labelRepeat.Dock = DockStyle.Fill;
            this.labelRepeat.Location = new Point(0, 48);
            this.labelRepeat.Margin = new Padding(0, 0, 0, 4);
            this.labelRepeat.Name = "labelRepeat";
            this.labelRepeat.Size = new Size(104, 20);
            this.labelRepeat.TabIndex = 4;
            this.labelRepeat.Text = "&Wiederholung:";
            this.labelRepeat.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._textBoxConfirm, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._textBoxNew, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._textBoxOld, 1, 0);
            this._tableLayoutPanel.Controls.Add(this.labelRepeat, 0, 2);
            this._tableLayoutPanel.Controls.Add(this.labelNew, 0, 1);
            this._tableLayoutPanel.Controls.Add(this.labelOld, 0, 0);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new Size(418, 100);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // FormChangePassword
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.CanAcceptDialog = true;
            this.ClientSize = new Size(434, 186);
            this.Name = "FormChangePassword";
            this.Text = "Passwort ändern";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
