/*
 * Shows one checkbox for the automatic account and keeps a baseline value in _original next to the
 * live checked state. Setting IsAutomatic moves both values, while a user click moves only the
 * checkbox, so IsAutomatic and IsAutomaticOriginal can then differ.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.Lib
{
    public class ControlAutomaticAccount : MelnoFen.Lib.ControlStandard
    {
        private bool _original;
        private readonly Container components = null;
        private Panel _panelContent;
        private TableLayoutPanel _tableLayoutPanel;
        private CheckBox _checkBoxAutomatic;
        private Label _labelAutomaticAccount;

        public ControlAutomaticAccount() : base()
        {
            InitializeComponent();
            _original = _checkBoxAutomatic.Checked;
            _checkBoxAutomatic.CheckedChanged += CheckBoxAutomatic_CheckedChanged;
        }

        public bool IsAutomatic
        {
            get { return _checkBoxAutomatic.Checked; }
            set
            {
                if (value != _original || value != _checkBoxAutomatic.Checked)
                {
                    // The baseline is updated before the checkbox, so by the time CheckedChanged
                    // fires the two already match and only the IsAutomatic notification is raised.
                    _original = value;
                    _checkBoxAutomatic.Checked = value;
                }
            }
        }

        public bool IsAutomaticOriginal
        {
            get { return _original; }
        }

        private void CheckBoxAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(IsAutomatic));
            // A difference here comes only from a user toggle, for example a baseline of false
            // with the box clicked to true.
            if (IsAutomatic != _original)
                OnPropertyChanged(nameof(IsAutomaticOriginal));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._panelContent = new Panel();
            this._tableLayoutPanel = new TableLayoutPanel();
            this._checkBoxAutomatic = new CheckBox();
            this._labelAutomaticAccount = new Label();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Dock = DockStyle.Fill;
            this._panelContent.Location = new Point(0, 0);
            this._panelContent.Name = "_panelContent";
            this._panelContent.Size = new Size(336, 23);
            this._panelContent.TabIndex = 0;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._labelAutomaticAccount, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._checkBoxAutomatic, 2, 0);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(0, 0);
            this._tableLayoutPanel.Margin = new Padding(0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new Size(336, 23);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // checkBoxAutomatic
            // 
            this._checkBoxAutomatic.AutoSize = true;
            this._checkBoxAutomatic.Dock = DockStyle.Fill;
            this._checkBoxAutomatic.Location = new Point(104, 2);
            this._checkBoxAutomatic.Margin = new Padding(0, 2, 0, 1);
            this._checkBoxAutomatic.MinimumSize = new Size(104, 0);
            this._checkBoxAutomatic.Name = "_checkBoxAutomatic";
            this._checkBoxAutomatic.Size = new Size(232, 21);
            this._checkBoxAutomatic.TabIndex = 1;
            this._checkBoxAutomatic.UseVisualStyleBackColor = true;
            // 
            // _labelAutomaticAccount
            // 
            this._labelAutomaticAccount.AutoSize = true;
            this._labelAutomaticAccount.Dock = DockStyle.Fill;
            this._labelAutomaticAccount.Location = new Point(0, 0);
            this._labelAutomaticAccount.Margin = new Padding(0, 0, 0, 1);
            this._labelAutomaticAccount.Name = "_labelAutomaticAccount";
            this._labelAutomaticAccount.Size = new Size(104, 23);
            this._labelAutomaticAccount.TabIndex = 0;
            this._labelAutomaticAccount.Text = "Automatikkonto:";
            this._labelAutomaticAccount.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ControlAutomaticAccount
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._panelContent);
            this.Name = "ControlAutomaticAccount";
            this.Size = new Size(336, 23);
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
