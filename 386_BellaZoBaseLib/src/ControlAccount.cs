/*
 * An account editor that passes its properties through to child controls built in the designer
 * part: number, name and description, category, percent choice, split side, percentage value, a
 * lock flag and a payment term text. Any child change raises OnChanged. Changes from the composite
 * controls, the percentage value and the "Nicht berechnen" box first run UpdateControls, which
 * shows or hides table rows and keeps the percent and split side values consistent. The Show and
 * ReadOnlyPercent flags sit in fields and take effect only when UpdateControls runs.
 */
using System;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Interfaces;

namespace BellaZo.Base.Lib
{
    public partial class ControlAccount : ControlStandard, IControlDisplayTags
    {
        /// <summary>
        /// InitializeComponent must run first because the handlers below attach to the child
        /// controls it creates.
        /// </summary>
        public ControlAccount()
        {
            InitializeComponent();
            _controlNumberNameDescription.Changed += Control_Changed;
            _controlAccountCategory.Changed += Control_Changed;
            _controlPercent.Changed += Control_Changed;
            _controlSplitSide.Changed += Control_Changed;
            _numericUpDownPercentCalc.ValueChanged += Control_Changed;
            _checkBoxPercent.CheckedChanged += Control_Changed;
            // The payment term and lock controls only raise OnChanged, since neither affects which
            // rows are visible.
            _textBoxTermOfPaymentTemplate.TextChanged += TextBoxTermOfPaymentTemplate_TextChanged;
            _checkBoxLocked.CheckedChanged += CheckBoxLocked_CheckedChanged;
        }

        /// <summary>
        /// Handlers are added to and removed from the number/name/description control directly, so
        /// this control keeps no list of its own.
        /// </summary>
        public event EventHandler DemandEditTags
        {
            add => _controlNumberNameDescription.DemandEditTags += value;
            remove => _controlNumberNameDescription.DemandEditTags -= value;
        }

        /// <summary>
        /// These start false, but the constructor does not call UpdateControls, so the designer
        /// layout stays as is until a setter or a child change runs it.
        /// </summary>
        private bool _readOnlyPercent;
        private bool _showPercent;
        private bool _showSplitSide;

        #region Properties

        public AccountCategory AccountCategory
        {
            get => _controlAccountCategory.Selected;
            set => _controlAccountCategory.Selected = value;
        }

        [System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue("")]
        public string AccountDescription
        {
            get => _controlNumberNameDescription.DisplayDescription;
            set => _controlNumberNameDescription.DisplayDescription = value;
        }

        public string AccountDescriptionTagsIncluded => _controlNumberNameDescription.DescriptionTagsIncluded;

        [System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue("")]
        public string AccountName
        {
            get => _controlNumberNameDescription.DisplayName;
            set => _controlNumberNameDescription.DisplayName = value;
        }

        [System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue("")]
        public string AccountNumber
        {
            get => _controlNumberNameDescription.DisplayNumber;
            set => _controlNumberNameDescription.DisplayNumber = value;
        }

        public string DisplayTags
        {
            get => _controlNumberNameDescription.DisplayTags;
            set => _controlNumberNameDescription.DisplayTags = value;
        }

        [System.ComponentModel.Browsable(false)]
        public int AccountId
        {
            // Write-only: the id is handed to the inner control and cannot be read back here.
            set => _controlNumberNameDescription.Id = value;
        }

        public bool IsLocked { get => _checkBoxLocked.Checked; set => _checkBoxLocked.Checked = value; }
         
        public bool IsPercent
        {
            get => _controlPercent.Selected;
            set => _controlPercent.Selected = value;
        }

        public decimal Percent
        {
            // Reads zero while IsPercent is off, so a box showing 12.5 reads as 0. Setting the
            // value raises ValueChanged, and UpdateControls resets it to zero if IsPercent is off,
            // so set IsPercent before Percent. Values above the designer Maximum of 99 make
            // NumericUpDown throw ArgumentOutOfRangeException.
            get => IsPercent ? _numericUpDownPercentCalc.Value : decimal.Zero;
            set => _numericUpDownPercentCalc.Value = value;
        }

        public bool PreventPercent
        {
            get => _checkBoxPercent.Checked;
            set => _checkBoxPercent.Checked = value;
        }
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool ReadOnly
        {
            get => _controlNumberNameDescription.ReadOnly;
            set => _controlNumberNameDescription.ReadOnly = value;
        }

        public bool ReadOnlyPercent
        {
            get => _readOnlyPercent;
            set
            {
                _readOnlyPercent = value;
                UpdateControls();
            }
        }

        public bool ShowSplitSide
        {
            get => _showSplitSide;
            set
            {
                _showSplitSide = value;
                UpdateControls();
            }
        }
        public bool ShowPercent
        {
            get => _showPercent;
            set
            {
                _showPercent = value;
                UpdateControls();
            }
        }

        public bool ShowTermOfPayment
        {
            get => _textBoxTermOfPaymentTemplate.Visible;
            // The setter finds the row through its label. The getter reads the text box's Visible,
            // which is also false while this control itself is not shown.
            set => _tableLayoutPanel.SetRowVisible(_labelTermOfPaymentTemplate, value, 24);
        }

        public SubtotalCondition SplitSide
        {
            get => _controlSplitSide.Selected;
            set => _controlSplitSide.Selected = value;
        }

        public string TermOfPaymentTemplate
        {
            get => _textBoxTermOfPaymentTemplate.Text;
            set => _textBoxTermOfPaymentTemplate.Text = value;
        }

        #endregion 

        public void Clear()
        {
            _controlNumberNameDescription.Clear();
            _textBoxTermOfPaymentTemplate.Clear();
        }

        public bool IsSufficient() => _controlNumberNameDescription.IsSufficient();

        private void CheckBoxLocked_CheckedChanged(object sender, EventArgs e) => OnChanged();

        private void TextBoxTermOfPaymentTemplate_TextChanged(object sender, EventArgs e) => OnChanged();

        /// <summary>
        /// Layout and coupled values are settled before listeners hear of the change through
        /// OnChanged.
        /// </summary>
        void Control_Changed(object sender, EventArgs e)
        {
            UpdateControls();
            OnChanged();
        }

        /// <summary>
        /// Each row is found through a control placed in it. The split side row shows only when
        /// percent is off, and the percent value panel shows only when ShowPercent and IsPercent
        /// are both on. The "Nicht berechnen" box is enabled only while the value is nonzero.
        /// </summary>
        private void UpdateControls()
        {
            _tableLayoutPanel.SetRowsVisible(_labelPercent, _showPercent, 24);
            _tableLayoutPanel.SetRowsVisible(_controlSplitSide, (_showSplitSide && !IsPercent), 24);
            _tableLayoutPanel.SetRowsVisible(_panelPercentControls, _showPercent && IsPercent, 24);
            _controlPercent.Enabled = !_readOnlyPercent;
            _checkBoxPercent.Enabled = !_readOnlyPercent && _numericUpDownPercentCalc.Value != decimal.Zero;
            _numericUpDownPercentCalc.Enabled = !_readOnlyPercent;
            // Percent and split side are kept apart: percent forces split side to Normal,
            // otherwise the value is cleared. Clearing raises ValueChanged and runs this method
            // again, and the nonzero check stops that second pass from assigning once more.
            if (IsPercent)
            {
                _controlSplitSide.Selected = SubtotalCondition.Normal;
            }
            else
            {
                if (_numericUpDownPercentCalc.Value != decimal.Zero)
                    _numericUpDownPercentCalc.Value = decimal.Zero;
            }
        }

        
    }
}
