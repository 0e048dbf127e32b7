/*
 * A user control for choosing a print variant from a labelled combo box. AddRange fills the list
 * and selects the first entry on the first call only. SelectedReport reports the choice as a
 * one-based number, or -1 when nothing is selected, and combo box changes are forwarded to
 * OnChanged.
 */
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    using MelnoFen.Lib;
    public class ControlReport : ControlStandard
    {
        private const int _OFFSET_TO_SAVE_FILE_DIALOG = 1;
        private const int _NOT_SELECTED = -1;

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel _tableLayoutPanelContent;
        private Label _labelSelection;
        private ComboBoxMelnoFen _comboBoxSelection;
        /// <summary>
        /// Cleared by the first AddRange, so later calls keep the current selection.
        /// </summary>
        private bool _selectFirst = true;

        public ControlReport()
        {
            InitializeComponent();

            _comboBoxSelection.Changed += (a, b) => OnChanged();
        }

        public int SelectedReport
        {
            get
            {
                // Index 0 yields 1 and index 2 yields 3, while -1 falls through.
                if (_comboBoxSelection.SelectedIndex > _NOT_SELECTED)
                    return _comboBoxSelection.SelectedIndex + 1;

                return _NOT_SELECTED;
            }
        }

        public void AddRange(params string[] reports)
        {
            Condition.ArgumentIsNotNull(reports, nameof(reports));
            Condition.ArgumentsAreNotEmpty(reports, nameof(reports));

            foreach (string report in reports)
                _comboBoxSelection.Add(report, report);

            if (_selectFirst)
            {
                _comboBoxSelection.SelectedIndex = 0;
                _selectFirst = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The label gets a fixed 104-pixel column, the combo box fills the rest, and nothing is
        /// selected at first.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
            this._labelSelection = new System.Windows.Forms.Label();
            this._comboBoxSelection = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
            this._tableLayoutPanelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelContent
            // 
            this._tableLayoutPanelContent.ColumnCount = 2;
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelContent.Controls.Add(this._labelSelection, 0, 0);
            this._tableLayoutPanelContent.Controls.Add(this._comboBoxSelection, 1, 0);
            this._tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelContent.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
            this._tableLayoutPanelContent.RowCount = 2;
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelContent.Size = new System.Drawing.Size(499, 27);
            this._tableLayoutPanelContent.TabIndex = 0;
            // 
            // _labelSelection
            // 
            this._labelSelection.AutoSize = true;
            this._labelSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelSelection.Location = new System.Drawing.Point(0, 0);
            this._labelSelection.Margin = new System.Windows.Forms.Padding(0);
            this._labelSelection.Name = "_labelSelection";
            this._labelSelection.Size = new System.Drawing.Size(104, 24);
            this._labelSelection.TabIndex = 1;
            this._labelSelection.Text = "Druckvariante:";
            this._labelSelection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxSelection
            // 
            this._comboBoxSelection.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.Left};
            this._comboBoxSelection.Captions = new string[] {
        "Druckvarianten"};
            this._comboBoxSelection.DisplayLimit = 0;
            this._comboBoxSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxSelection.Location = new System.Drawing.Point(104, 0);
            this._comboBoxSelection.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._comboBoxSelection.Name = "_comboBoxSelection";
            this._comboBoxSelection.SelectedIndex = -1;
            this._comboBoxSelection.Size = new System.Drawing.Size(392, 24);
            this._comboBoxSelection.TabIndex = 2;
            this._comboBoxSelection.Widths = new int[] {
        100};
            // 
            // ControlReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanelContent);
            this.Name = "ControlReport";
            this.Size = new System.Drawing.Size(499, 27);
            this._tableLayoutPanelContent.ResumeLayout(false);
            this._tableLayoutPanelContent.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
