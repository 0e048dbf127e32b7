/*
 * A five-option radio selector that maps its buttons to and from the Switch enum through the
 * Selected property. Every button shares one CheckedChanged handler, so any change of choice
 * raises OnChanged. Clear resets the choice to Never. InitializeComponent lays out the buttons in
 * a single-row, five-column table, with the Never button checked at start.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Mapping.Lib {
    public class ControlSwitchParent : ControlStandard {
        private IContainer components;
        private RadioButton _radioButtonNever;
        private RadioButton _radioButtonProgression;
        private TableLayoutPanel _tableLayoutPanel;
        private RadioButton _radioButtonCredit;
        private RadioButton _radioButtonDebit;
        private RadioButton _radioButtonForward;

        public ControlSwitchParent() {
            this.InitializeComponent();
        }

        public Switch Selected {
            get {
                // The getter tests the buttons in a fixed order and returns the first one that is
                // checked.
                if (this._radioButtonNever.Checked)
                    return Switch.Never;
                if (this._radioButtonDebit.Checked)
                    return Switch.Debit;
                if (this._radioButtonCredit.Checked)
                    return Switch.Credit;
                if (this._radioButtonForward.Checked)
                    return Switch.Forward;
                // If no button is checked, the result falls back to Never.
                return this._radioButtonProgression.Checked ? Switch.Progression : Switch.Never;
            }
            // A value outside the five cases matches no branch, so the current selection stays as
            // it is.
            set {
                switch (value) {
                    case Switch.Never:
                        this._radioButtonNever.Checked = true;
                        break;
                    case Switch.Debit:
                        this._radioButtonDebit.Checked = true;
                        break;
                    case Switch.Credit:
                        this._radioButtonCredit.Checked = true;
                        break;
                    case Switch.Forward:
                        this._radioButtonForward.Checked = true;
                        break;
                    case Switch.Progression:
                        this._radioButtonProgression.Checked = true;
                        break;
                }
            }
        }

        private void _radioButtonX_CheckedChanged(object sender, EventArgs e) {
            // The buttons share one parent, so choosing another option unchecks the old button and
            // checks the new one, firing this handler twice. Testing Checked means OnChanged is
            // raised only once per change.
            if (((System.Windows.Forms.RadioButton)sender).Checked)
                this.OnChanged();
        }

        public void Clear() {
            // This raises OnChanged only if Never was not already checked, because CheckedChanged
            // fires only when the state actually changes.
            this.Selected = Switch.Never;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = (IContainer)new Container();
            this._radioButtonForward = new RadioButton();
            this._radioButtonNever = new RadioButton();
            this._radioButtonProgression = new RadioButton();
            this._tableLayoutPanel = new TableLayoutPanel();
            this._radioButtonCredit = new RadioButton();
            this._radioButtonDebit = new RadioButton();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            this._radioButtonForward.Dock = DockStyle.Fill;
            this._radioButtonForward.FlatStyle = FlatStyle.System;
            this._radioButtonForward.Location = new Point(300, 0);
            this._radioButtonForward.Margin = new Padding(0);
            this._radioButtonForward.Name = "_radioButtonForward";
            this._radioButtonForward.Size = new Size(100, 20);
            this._radioButtonForward.TabIndex = 13;
            this._radioButtonForward.Text = "Vortrag";
            this._radioButtonForward.CheckedChanged += new EventHandler(this._radioButtonX_CheckedChanged);
            this._radioButtonNever.Checked = true;
            this._radioButtonNever.Dock = DockStyle.Fill;
            this._radioButtonNever.FlatStyle = FlatStyle.System;
            this._radioButtonNever.Location = new Point(0, 0);
            this._radioButtonNever.Margin = new Padding(0);
            this._radioButtonNever.Name = "_radioButtonNever";
            this._radioButtonNever.Size = new Size(100, 20);
            this._radioButtonNever.TabIndex = 12;
            this._radioButtonNever.TabStop = true;
            this._radioButtonNever.Text = "Keine";
            this._radioButtonNever.CheckedChanged += new EventHandler(this._radioButtonX_CheckedChanged);
            this._radioButtonProgression.Dock = DockStyle.Fill;
            this._radioButtonProgression.FlatStyle = FlatStyle.System;
            this._radioButtonProgression.Location = new Point(400, 0);
            this._radioButtonProgression.Margin = new Padding(0);
            this._radioButtonProgression.Name = "_radioButtonProgression";
            this._radioButtonProgression.Size = new Size(100, 20);
            this._radioButtonProgression.TabIndex = 14;
            this._radioButtonProgression.Text = "Entwicklung";
            this._radioButtonProgression.CheckedChanged += new EventHandler(this._radioButtonX_CheckedChanged);
            this._tableLayoutPanel.ColumnCount = 5;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
            this._tableLayoutPanel.Controls.Add((Control)this._radioButtonCredit, 0, 0);
            this._tableLayoutPanel.Controls.Add((Control)this._radioButtonDebit, 0, 0);
            this._tableLayoutPanel.Controls.Add((Control)this._radioButtonNever, 0, 0);
            this._tableLayoutPanel.Controls.Add((Control)this._radioButtonProgression, 2, 0);
            this._tableLayoutPanel.Controls.Add((Control)this._radioButtonForward, 1, 0);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 1;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this._tableLayoutPanel.Size = new Size(500, 20);
            this._tableLayoutPanel.TabIndex = 15;
            this._radioButtonCredit.Dock = DockStyle.Fill;
            this._radioButtonCredit.FlatStyle = FlatStyle.System;
            this._radioButtonCredit.Location = new Point(200, 0);
            this._radioButtonCredit.Margin = new Padding(0);
            this._radioButtonCredit.Name = "_radioButtonCredit";
            this._radioButtonCredit.Size = new Size(100, 20);
            this._radioButtonCredit.TabIndex = 16;
            this._radioButtonCredit.Text = "Haben";
            this._radioButtonCredit.CheckedChanged += new EventHandler(this._radioButtonX_CheckedChanged);
            this._radioButtonDebit.Dock = DockStyle.Fill;
            this._radioButtonDebit.FlatStyle = FlatStyle.System;
            this._radioButtonDebit.Location = new Point(100, 0);
            this._radioButtonDebit.Margin = new Padding(0);
            this._radioButtonDebit.Name = "_radioButtonDebit";
            this._radioButtonDebit.Size = new Size(100, 20);
            this._radioButtonDebit.TabIndex = 15;
            this._radioButtonDebit.Text = "Soll";
            this._radioButtonDebit.CheckedChanged += new EventHandler(this._radioButtonX_CheckedChanged);
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add((Control)this._tableLayoutPanel);
            this.LabelWidth = 20;
            this.Name = "ControlSwitchParent";
            this.Size = new Size(500, 20);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
