/*
 * Presents the values of the AccountingCircleDataStringProperty enum as a single-column combo box
 * and turns the selected row index back into that enum. The constructor fills the list and selects
 * the first entry, so a fresh control already reports a property. Any selection change is passed
 * on through the inherited Changed notification.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
 
namespace BellaZo.Base.ReportsLib
{
    public class ControlAccountingCircleDataStringProperty : ControlStandard
    {

        private IContainer components;
        private TableLayoutPanel _tableLayoutPanelContent;
        private ComboBoxMelnoFen _comboBoxMelnoFenAccountingCircleDataStringProperty;

        /// <summary>
        /// The combo box list is filled after the designer setup, which leaves SelectedIndex at -1.
        /// Only then is the Changed handler attached, so selecting the default entry raises no
        /// event.
        /// </summary>
        public ControlAccountingCircleDataStringProperty()
        {
            InitializeComponent();
            InitializeCombobox();
            _comboBoxMelnoFenAccountingCircleDataStringProperty.Changed += (a, b) => OnChanged();
        }

        /// <summary>
        /// Casting the row index works only because row i holds the i-th value from Enum.GetValues
        /// and those values are 0, 1, 2 and so on. With no valid selection this returns null.
        /// </summary>
        public AccountingCircleDataStringProperty? AccountingCircleDataStringProperty => IsSelected
            ? (AccountingCircleDataStringProperty)_comboBoxMelnoFenAccountingCircleDataStringProperty.SelectedIndex
            : new AccountingCircleDataStringProperty?();

        /// <summary>
        /// A SelectedIndex of -1, or any index with no matching enum value, makes this false.
        /// </summary>
        public bool IsSelected => Enum.IsDefined(typeof(AccountingCircleDataStringProperty), _comboBoxMelnoFenAccountingCircleDataStringProperty.SelectedIndex);

        /// <summary>
        /// Index 3 is the row the rest of the filter code treats as the tag property.
        /// </summary>
        public bool IsTagFilter => IsSelected && _comboBoxMelnoFenAccountingCircleDataStringProperty.SelectedIndex == 3;

        private void InitializeCombobox()
        {
            foreach (var item in Enum.GetValues(typeof(AccountingCircleDataStringProperty)))
            {
                _comboBoxMelnoFenAccountingCircleDataStringProperty.Add(((AccountingCircleDataStringProperty)item).ToDisplayName());
            }

            _comboBoxMelnoFenAccountingCircleDataStringProperty.SelectedIndex = 0;
        }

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
            components = new System.ComponentModel.Container();
            _tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
            _comboBoxMelnoFenAccountingCircleDataStringProperty = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
            _tableLayoutPanelContent.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanelContent
            // 
            _tableLayoutPanelContent.ColumnCount = 2;
            _tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 94F));
            _tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanelContent.Controls.Add(_comboBoxMelnoFenAccountingCircleDataStringProperty, 0, 0);
            _tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanelContent.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanelContent.Margin = new System.Windows.Forms.Padding(0);
            _tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
            _tableLayoutPanelContent.RowCount = 2;
            _tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanelContent.Size = new System.Drawing.Size(345, 27);
            _tableLayoutPanelContent.TabIndex = 0;
            // 
            // _comboBoxMelnoFenAccountingCircleDataStringProperty
            // 
            _comboBoxMelnoFenAccountingCircleDataStringProperty.Alignments = new C1.Win.C1List.AlignHorzEnum[] { C1.Win.C1List.AlignHorzEnum.Center };
            _comboBoxMelnoFenAccountingCircleDataStringProperty.Captions = new string[] { "Eigenschaft" };
            _comboBoxMelnoFenAccountingCircleDataStringProperty.DisplayLimit = 0;
            _comboBoxMelnoFenAccountingCircleDataStringProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            _comboBoxMelnoFenAccountingCircleDataStringProperty.Location = new System.Drawing.Point(0, 0);
            _comboBoxMelnoFenAccountingCircleDataStringProperty.Margin = new System.Windows.Forms.Padding(0);
            _comboBoxMelnoFenAccountingCircleDataStringProperty.Name = "_comboBoxMelnoFenAccountingCircleDataStringProperty";
            _comboBoxMelnoFenAccountingCircleDataStringProperty.SelectedIndex = -1;
            _comboBoxMelnoFenAccountingCircleDataStringProperty.Size = new System.Drawing.Size(94, 24);
            _comboBoxMelnoFenAccountingCircleDataStringProperty.TabIndex = 0;
            _comboBoxMelnoFenAccountingCircleDataStringProperty.Widths = new int[] { 100 };
            // 
            // ControlAccountingCircleDataStringProperty
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanelContent);
            LabelWidth = 94;
            Name = "ControlAccountingCircleDataStringProperty";
            Size = new System.Drawing.Size(345, 27);
            _tableLayoutPanelContent.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
