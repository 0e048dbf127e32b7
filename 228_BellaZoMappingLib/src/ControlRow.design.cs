/*
 * Builds the row editor's layout as a two-column table with a fixed 104-pixel label column. The
 * number, name and description block spans both columns at the top, followed by rows for the
 * switch, the alternative row, the alternative number and the alternative name. Each child's
 * change event is wired to the handlers in the other partial class.
 */
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Mapping.Lib {
    partial class ControlRow {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Komponenten-Designer generierter Code
        private void InitializeComponent() {
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelAlternativeNumber = new System.Windows.Forms.Label();
            this._comboBoxAlternativeRow = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAlternativeRow = new System.Windows.Forms.Label();
            this._labelSwitch = new System.Windows.Forms.Label();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._controlSwitchParent = new BellaZo.Mapping.Lib.ControlSwitchParent();
            this._labelAlternativeName = new System.Windows.Forms.Label();
            this._controlAlternativeNumber = new BellaZo.MelnoFen.Lib.ControlNumber();
            this._textBoxAlternativeName = new System.Windows.Forms.TextBox();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._labelAlternativeNumber, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAlternativeRow, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._labelAlternativeRow, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._labelSwitch, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlSwitchParent, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelAlternativeName, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._controlAlternativeNumber, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._textBoxAlternativeName, 1, 4);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 5;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 72F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(600, 168);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _labelAlternativeNumber
            // 
            this._labelAlternativeNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAlternativeNumber.Location = new System.Drawing.Point(0, 120);
            this._labelAlternativeNumber.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAlternativeNumber.Name = "_labelAlternativeNumber";
            this._labelAlternativeNumber.Size = new System.Drawing.Size(104, 20);
            this._labelAlternativeNumber.TabIndex = 8;
            this._labelAlternativeNumber.Text = "&alternative Nummer:";
            this._labelAlternativeNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxAlternativeRow
            // 
            this._comboBoxAlternativeRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAlternativeRow.Location = new System.Drawing.Point(104, 96);
            this._comboBoxAlternativeRow.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAlternativeRow.MinDropDownWidth = 200;
            this._comboBoxAlternativeRow.Name = "_comboBoxAlternativeRow";
            this._comboBoxAlternativeRow.SelectedIndex = -1;
            this._comboBoxAlternativeRow.Size = new System.Drawing.Size(496, 24);
            this._comboBoxAlternativeRow.TabIndex = 7;
            this._comboBoxAlternativeRow.Changed += new System.EventHandler(this._comboBoxAlternativeRow_Changed);
            // 
            // _labelAlternativeRow
            // 
            this._labelAlternativeRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAlternativeRow.Location = new System.Drawing.Point(0, 96);
            this._labelAlternativeRow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAlternativeRow.Name = "_labelAlternativeRow";
            this._labelAlternativeRow.Size = new System.Drawing.Size(104, 20);
            this._labelAlternativeRow.TabIndex = 6;
            this._labelAlternativeRow.Text = "&Zeile:";
            this._labelAlternativeRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelSwitch
            // 
            this._labelSwitch.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelSwitch.Location = new System.Drawing.Point(0, 72);
            this._labelSwitch.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelSwitch.Name = "_labelSwitch";
            this._labelSwitch.Size = new System.Drawing.Size(104, 20);
            this._labelSwitch.TabIndex = 5;
            this._labelSwitch.Text = "&Ausnahme:";
            this._labelSwitch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 2);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.DisplayNumber = "";
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._controlNumberNameDescription.Size = new System.Drawing.Size(600, 72);
            this._controlNumberNameDescription.TabIndex = 2;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlNumberNameDescription_Changed);
            // 
            // _controlSwitchParent
            // 
            this._controlSwitchParent.AutoCreateMenuForContext = false;
            this._controlSwitchParent.ContextMain = null;
            this._controlSwitchParent.DefaultContextMenuStrip = null;
            this._controlSwitchParent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSwitchParent.Location = new System.Drawing.Point(104, 72);
            this._controlSwitchParent.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._controlSwitchParent.Name = "_controlSwitchParent";
            this._controlSwitchParent.Selected = BellaZo.Mapping.Lib.Switch.Never;
            this._controlSwitchParent.Size = new System.Drawing.Size(496, 20);
            this._controlSwitchParent.TabIndex = 4;
            this._controlSwitchParent.Changed += new System.EventHandler(this._controlSwitchParent_Changed);
            // 
            // _labelAlternativeName
            // 
            this._labelAlternativeName.Location = new System.Drawing.Point(0, 144);
            this._labelAlternativeName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAlternativeName.Name = "_labelAlternativeName";
            this._labelAlternativeName.Size = new System.Drawing.Size(104, 20);
            this._labelAlternativeName.TabIndex = 9;
            this._labelAlternativeName.Text = "&alternativer Name:";
            this._labelAlternativeName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlAlternativeNumber
            // 
            this._controlAlternativeNumber.Location = new System.Drawing.Point(104, 120);
            this._controlAlternativeNumber.Margin = new System.Windows.Forms.Padding(0);
            this._controlAlternativeNumber.Name = "_controlAlternativeNumber";
            this._controlAlternativeNumber.Prefix = "";
            this._controlAlternativeNumber.ReadOnly = false;
            this._controlAlternativeNumber.SelectionLength = 0;
            this._controlAlternativeNumber.SelectionStart = 0;
            this._controlAlternativeNumber.Size = new System.Drawing.Size(96, 20);
            this._controlAlternativeNumber.TabIndex = 10;
            this._controlAlternativeNumber.Value = "";
            this._controlAlternativeNumber.Changed += new System.EventHandler(this._controlAlternativeNumber_Changed);
            // 
            // _textBoxAlternativeName
            // 
            this._textBoxAlternativeName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxAlternativeName.Location = new System.Drawing.Point(104, 144);
            this._textBoxAlternativeName.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxAlternativeName.Name = "_textBoxAlternativeName";
            this._textBoxAlternativeName.Size = new System.Drawing.Size(496, 20);
            this._textBoxAlternativeName.TabIndex = 11;
            this._textBoxAlternativeName.TextChanged += new System.EventHandler(this._textBoxAlternativeName_TextChanged);
            // 
            // ControlRow
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlRow";
            this.Size = new System.Drawing.Size(600, 168);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private TableLayoutPanel _tableLayoutPanel;
        private ControlNumberNameDescription _controlNumberNameDescription;
        private ControlSwitchParent _controlSwitchParent;
        private Label _labelSwitch;
        private Label _labelAlternativeRow;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAlternativeRow;
        private Label _labelAlternativeNumber;
        private Label _labelAlternativeName;
        private ControlNumber _controlAlternativeNumber;
        private TextBox _textBoxAlternativeName;
    }
}
