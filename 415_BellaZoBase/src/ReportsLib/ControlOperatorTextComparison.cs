/*
 * Shows the OperatorTextComparison values by display name in a combo box and maps the chosen list
 * position back to that enum. A change of selection raises the control's own change notification.
 */
using System;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportsLib
{
    public class ControlOperatorTextComparison : MelnoFen.Lib.ControlStandard
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _tableLayoutPanelContent;
        private MelnoFen.Lib.ComboBoxMelnoFen _comboBoxMelnoFenOperatorComparison;
        public ControlOperatorTextComparison()
        {
            InitializeComponent();
            InitializeComboboxOperator();
            // Subscribing after InitializeComboboxOperator means this handler only sees user
            // changes made after the first operator is preselected.
            _comboBoxMelnoFenOperatorComparison.Changed += (a, b) => OnChanged();
        }
        /// <summary>
        /// The -1 index set in InitializeComponent is not a defined value, so IsSelected is false
        /// and OperatorTextComparison returns null.
        /// </summary>
        public bool IsSelected => Enum.IsDefined(typeof(OperatorTextComparison), _comboBoxMelnoFenOperatorComparison.SelectedIndex);
        public OperatorTextComparison? OperatorTextComparison
        {
            get
            {
                if (!IsSelected) return null;
                return (OperatorTextComparison)_comboBoxMelnoFenOperatorComparison.SelectedIndex;
            }
        }

        /// <summary>
        /// Items go in Enum.GetValues order, and the getter casts the list position itself, so
        /// position i maps to the enum value numbered i.
        /// </summary>
        private void InitializeComboboxOperator()
        {
            foreach (var _enum in Enum.GetValues(typeof(OperatorTextComparison)))
            {
                _comboBoxMelnoFenOperatorComparison.Add(((Enum)_enum).ToDisplayName());
            }
            // Replaces the -1 from InitializeComponent so the first operator is selected from the
            // start.
            _comboBoxMelnoFenOperatorComparison.SelectedIndex = 0;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxMelnoFenOperatorComparison = new MelnoFen.Lib.ComboBoxMelnoFen();
            this._tableLayoutPanelContent.SuspendLayout();
            this.SuspendLayout();
            _tableLayoutPanelContent.ColumnCount = 2;
            _tableLayoutPanelContent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 94F));
            _tableLayoutPanelContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanelContent.Controls.Add(this._comboBoxMelnoFenOperatorComparison, 0, 0);
            _tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanelContent.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
            _tableLayoutPanelContent.RowCount = 2;
            _tableLayoutPanelContent.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanelContent.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanelContent.Size = new System.Drawing.Size(352, 25);
            _tableLayoutPanelContent.TabIndex = 0;
            // 
            // _comboBoxMelnoFenOperatorComparison
            // 
            this._comboBoxMelnoFenOperatorComparison.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
            C1.Win.C1List.AlignHorzEnum.Left};
            this._comboBoxMelnoFenOperatorComparison.Captions = new string[] {
        "Bedingung"};
            this._comboBoxMelnoFenOperatorComparison.DisplayLimit = 0;
            this._comboBoxMelnoFenOperatorComparison.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxMelnoFenOperatorComparison.Location = new System.Drawing.Point(0, 0);
            this._comboBoxMelnoFenOperatorComparison.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxMelnoFenOperatorComparison.Name = "_comboBoxMelnoFenOperatorComparison";
            this._comboBoxMelnoFenOperatorComparison.SelectedIndex = -1;
            this._comboBoxMelnoFenOperatorComparison.Size = new System.Drawing.Size(94, 24);
            this._comboBoxMelnoFenOperatorComparison.TabIndex = 0;
            this._comboBoxMelnoFenOperatorComparison.Widths = new int[] {
        100};

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_tableLayoutPanelContent);
            this.LabelWidth = 94;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ControlOperatorTextComparison";
            this.Size = new System.Drawing.Size(352, 25);
            this._tableLayoutPanelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
