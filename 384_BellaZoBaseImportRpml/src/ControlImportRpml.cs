/*
 * A settings panel that collects booking values such as client, assessment scheme, dates, document
 * type and number, text and memo, and hands them to callers through read-only properties. Eight
 * selector controls, one per value, each carry an Override flag. When a selector's Changed event
 * fires, its handler enables the matching input only while Override is true. It then calls
 * base.OnSettingChanged. Value edits in the inputs also call OnSettingChanged, except the draft
 * checkbox, which has no handler. Callers fill the three combo boxes through the AddRange
 * overloads, then read each value together with its Override flag.
 */
using System;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.Base.ImportRpml
{
    public partial class ControlImportRpml : ControlFileIO
    {

        /// <summary>
        /// InitializeComponent must run first, because it creates every control field that the next
        /// lines use. Both date pickers are then set to today's date with no time part.
        /// </summary>
        public ControlImportRpml()
        {
            InitializeComponent();
            _dateTimePickerAccountingDate.Value = DateTime.Today;
            _dateTimePickerDocumentDate.Value = DateTime.Today;
        }

        /// <summary>
        /// Returns the picker value whether or not the field is overridden, so callers must check
        /// OverrideAccountingDate before treating it as the value to use.
        /// </summary>
        public DateTime AccountingDate
        {
            get
            {
                return _dateTimePickerAccountingDate.Value;
            }
        }

        public String AccountingText
        {
            get
            {
                return _textBoxAccountingText.Text;
            }
        }

        /// <summary>
        /// The as cast gives null when the selected object is not an Assessment, so callers need a
        /// null check.
        /// </summary>
        public Assessment Assessment
        {
            get
            {
                return _comboBoxAssessment.Selected as Assessment;
            }
        }

        public DateTime DocumentDate
        {
            get
            {
                return _dateTimePickerDocumentDate.Value;
            }
        }

        public String DocumentNumber
        {
            get
            {
                return _textBoxDocumentNumber.Text;
            }
        }

        /// <summary>
        /// The getter gives null when the selected object does not implement IDocumentType. The
        /// setter writes straight to the combo's selection.
        /// </summary>
        public IDocumentType DocumentType
        {
            get
            {
                return _comboBoxDocumentType.Selected as IDocumentType;
            }
            set
            {
                _comboBoxDocumentType.Selected = value;
            }
        }

        /// <summary>
        /// Unlike the other inputs, the checkbox has no change handler in this class, so toggling
        /// it does not call OnSettingChanged.
        /// </summary>
        public Boolean DraftOnly
        {
            get
            {
                return _checkBoxDraft.Checked;
            }
            set
            {
                _checkBoxDraft.Checked = value;
            }
        }

        /// <summary>
        /// The getter returns null unless the selected object implements IMandatoryClient.
        /// </summary>
        public IMandatoryClient MandatoryClient
        {
            get
            {
                return _comboBoxMandatoryClient.Selected as IMandatoryClient;
            }
            set
            {
                _comboBoxMandatoryClient.Selected = value;
            }
        }

        public String Memo
        {
            get
            {
                return _textBoxMemo.Text;
            }
        }

        /// <summary>
        /// Each Override property reads its selector's flag. The selector handlers below use the
        /// same flag to enable or disable the paired input, so a true value here means the input
        /// was editable.
        /// </summary>
        public Boolean OverrideAccountingDate
        {
            get
            {
                return _controlSelectTemplateOrOverrideAccountingDate.Override;
            }
        }

        public Boolean OverrideAccountingText
        {
            get
            {
                return _controlSelectTemplateOrOverrideAccountingText.Override;
            }
        }

        public Boolean OverrideAssessment
        {
            get
            {
                return _controlSelectTemplateOrOverrideAssessment.Override;
            }
        }

        public Boolean OverrideDocumentDate
        {
            get
            {
                return _controlSelectTemplateOrOverrideDocumentDate.Override;
            }
        }

        public Boolean OverrideDocumentNumber
        {
            get
            {
                return _controlSelectTemplateOrOverrideDocumentNumber.Override;
            }
        }

        public Boolean OverrideDocumentType
        {
            get
            {
                return _controlSelectTemplateOrOverrideDocumentType.Override;
            }
        }

        public Boolean OverrideMandatoryClient
        {
            get
            {
                return _controlSelectTemplateOrOverrideMandatoryClient.Override;
            }
        }

        public Boolean OverrideMemo
        {
            get
            {
                return _controlSelectTemplateOrOverrideMemo.Override;
            }
        }

        /// <summary>
        /// Combo, picker and text handlers only forward the edit to the base class, so listeners
        /// see every value change.
        /// </summary>
        private void _comboBoxAssessment_Changed(object sender, EventArgs e)
        {
            base.OnSettingChanged();
        }

        private void _comboBoxDocumentType_Changed(object sender, EventArgs e)
        {
            base.OnSettingChanged();
        }

        private void _comboBoxMandatoryClient_Changed(object sender, EventArgs e)
        {
            base.OnSettingChanged();
        }

        /// <summary>
        /// The selector handlers run in the same order: first they sync Enabled to Override, then
        /// they notify. For example, switching the accounting-date selector to override enables the
        /// picker and raises one OnSettingChanged. Switching back disables the picker but leaves
        /// its last value in place.
        /// </summary>
        private void _controlSelectTemplateOrOverrideAccountingDate_Changed(object sender, EventArgs e)
        {
            _dateTimePickerAccountingDate.Enabled = _controlSelectTemplateOrOverrideAccountingDate.Override;
            base.OnSettingChanged();
        }

        private void _controlSelectTemplateOrOverrideAccountingText_Changed(object sender, EventArgs e)
        {
            _textBoxAccountingText.Enabled = _controlSelectTemplateOrOverrideAccountingText.Override;
            base.OnSettingChanged();
        }

        private void _controlSelectTemplateOrOverrideAssessment_Changed(object sender, EventArgs e)
        {
            _comboBoxAssessment.Enabled = _controlSelectTemplateOrOverrideAssessment.Override;
            base.OnSettingChanged();
        }

        private void _controlSelectTemplateOrOverrideDocumentDate_Changed(object sender, EventArgs e)
        {
            _dateTimePickerDocumentDate.Enabled = _controlSelectTemplateOrOverrideDocumentDate.Override;
            base.OnSettingChanged();
        }

        private void _controlSelectTemplateOrOverrideDocumentNumber_Changed(object sender, EventArgs e)
        {
            _textBoxDocumentNumber.Enabled = _controlSelectTemplateOrOverrideDocumentNumber.Override;
            base.OnSettingChanged();
        }

        private void _controlSelectTemplateOrOverrideDocumentType_Changed(object sender, EventArgs e)
        {
            _comboBoxDocumentType.Enabled = _controlSelectTemplateOrOverrideDocumentType.Override;
            base.OnSettingChanged();
        }

        private void _controlSelectTemplateOrOverrideMandatoryClient_Changed(object sender, EventArgs e)
        {
            _comboBoxMandatoryClient.Enabled = _controlSelectTemplateOrOverrideMandatoryClient.Override;
            base.OnSettingChanged();
        }

        private void _controlSelectTemplateOrOverrideMemo_Changed(object sender, EventArgs e)
        {
            _textBoxMemo.Enabled = _controlSelectTemplateOrOverrideMemo.Override;
            base.OnSettingChanged();
        }

        private void _dateTimePickerAccountingDate_ValueChanged(object sender, EventArgs e)
        {
            base.OnSettingChanged();
        }

        private void _dateTimePickerDocumentDate_ValueChanged(object sender, EventArgs e)
        {
            base.OnSettingChanged();
        }

        private void _textBoxAccountingText_TextChanged(object sender, EventArgs e)
        {
            base.OnSettingChanged();
        }
        
        private void _textBoxDocumentNumber_TextChanged(object sender, EventArgs e)
        {
            base.OnSettingChanged();
        }

        private void _textBoxMemo_TextChanged(object sender, EventArgs e)
        {
            base.OnSettingChanged();
        }

        /// <summary>
        /// The three overloads are chosen by element type at compile time. A List&lt;Assessment&gt;
        /// goes to the assessment combo, and a sequence typed as IEnumerable&lt;IDocumentType&gt;
        /// goes to the document-type combo.
        /// </summary>
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            _comboBoxMandatoryClient.Add(mandatoryClients);
        }

        public void AddRange(IEnumerable<Assessment> assessments)
        {
            _comboBoxAssessment.Add(assessments);
        }

        public void AddRange(IEnumerable<IDocumentType> documentTypes)
        {
            _comboBoxDocumentType.Add(documentTypes);
        }

    }

}
