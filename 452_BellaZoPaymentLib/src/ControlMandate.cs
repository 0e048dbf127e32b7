/*
 * Lays out four labelled fields for a mandate's number, name, description and start date in a
 * two-column table whose label column follows LabelWidth. Set fills the fields from an internal
 * account and Clear empties the text fields. The properties read the fields back, and every text
 * or date change, whether typed or assigned, calls OnChanged.
 */
using System;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Shows and edits the data of a mandate (an internal account of the mandate account type):
    /// number, name, description and the start of its last term. Each edit raises Changed.
    /// </summary>
    public class ControlMandate : ControlStandard
    {
        private readonly TableLayoutPanel _tableLayoutPanel;
        private readonly Label _labelNumber;
        private readonly Label _labelName;
        private readonly Label _labelDescription;
        private readonly Label _labelStart;
        private readonly TextBox _textBoxNumber;
        private readonly TextBox _textBoxName;
        private readonly TextBox _textBoxDescription;
        private readonly DateTimePicker _dateTimePickerStart;
        private bool _readOnly;

        public ControlMandate()
        {
            // Column 0 holds the labels at the fixed LabelWidth, and column 1 takes the remaining
            // width for the fields.
            _tableLayoutPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, LabelWidth));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _labelNumber = CreateLabel("Nummer");
            _labelName = CreateLabel("Name");
            _labelDescription = CreateLabel("Beschreibung");
            _labelStart = CreateLabel("Beginn");
            _textBoxNumber = new TextBox { Name = "_textBoxNumber", Dock = DockStyle.Fill };
            _textBoxName = new TextBox { Name = "_textBoxName", Dock = DockStyle.Fill };
            _textBoxDescription = new TextBox { Name = "_textBoxDescription", Dock = DockStyle.Fill };
            _dateTimePickerStart = new DateTimePicker { Name = "_dateTimePickerStart", Format = DateTimePickerFormat.Short, Width = 120 };
            _tableLayoutPanel.Controls.Add(_labelNumber, 0, 0);
            _tableLayoutPanel.Controls.Add(_textBoxNumber, 1, 0);
            _tableLayoutPanel.Controls.Add(_labelName, 0, 1);
            _tableLayoutPanel.Controls.Add(_textBoxName, 1, 1);
            _tableLayoutPanel.Controls.Add(_labelDescription, 0, 2);
            _tableLayoutPanel.Controls.Add(_textBoxDescription, 1, 2);
            _tableLayoutPanel.Controls.Add(_labelStart, 0, 3);
            _tableLayoutPanel.Controls.Add(_dateTimePickerStart, 1, 3);
            Controls.Add(_tableLayoutPanel);

            // These handlers also run for assignments made by Set, Clear or the property setters,
            // not only for typing.
            _textBoxNumber.TextChanged += (sender, e) => OnChanged();
            _textBoxName.TextChanged += (sender, e) => OnChanged();
            _textBoxDescription.TextChanged += (sender, e) => OnChanged();
            _dateTimePickerStart.ValueChanged += (sender, e) => OnChanged();
        }

        public string MandateNumber
        {
            // The text is trimmed on read, so "  M-1 " comes back as "M-1", while the setter
            // stores the text as given.
            get { return _textBoxNumber.Text.Trim(); }
            set { _textBoxNumber.Text = value; }
        }

        public string MandateName
        {
            get { return _textBoxName.Text.Trim(); }
            set { _textBoxName.Text = value; }
        }

        public string MandateDescription
        {
            get { return _textBoxDescription.Text.Trim(); }
            set { _textBoxDescription.Text = value; }
        }

        public DateTime MandateStart
        {
            // Only the date part is returned; the picker's time of day is dropped.
            get { return _dateTimePickerStart.Value.Date; }
            // Dates before the picker's MinDate are raised to MinDate, because DateTimePicker
            // throws an ArgumentOutOfRangeException below it. DateTime.MinValue, for example, is
            // shown as MinDate.
            set { _dateTimePickerStart.Value = value < _dateTimePickerStart.MinDate ? _dateTimePickerStart.MinDate : value; }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                _textBoxNumber.ReadOnly = value;
                _textBoxName.ReadOnly = value;
                _textBoxDescription.ReadOnly = value;
                // A DateTimePicker has no read-only mode, so it is disabled instead.
                _dateTimePickerStart.Enabled = !value;
            }
        }

        /// <summary>
        /// Shows the mandate's data; null empties the fields.
        /// </summary>
        public void Set(IInternalAccount mandate)
        {
            // A null mandate empties the text fields through Clear; the start date keeps its
            // current value.
            if (mandate == null)
            {
                Clear();
                return;
            }
            // The assignments sit between BeginUpdate and EndUpdate, and the finally block ends
            // the update even if reading the mandate throws.
            BeginUpdate();
            try
            {
                MandateNumber = mandate.Number;
                MandateName = mandate.Name;
                MandateDescription = mandate.Description;
                // The start shown is the TermStart of the mandate's last term, as returned by
                // GetLast.
                MandateStart = mandate.GetLast().TermStart;
            }
            finally
            {
                EndUpdate();
            }
        }

        public void Clear()
        {
            BeginUpdate();
            try
            {
                MandateNumber = string.Empty;
                MandateName = string.Empty;
                MandateDescription = string.Empty;
            }
            finally
            {
                EndUpdate();
            }
        }

        protected override void OnLabelWidthChanged()
        {
            // Keeps the label column as wide as LabelWidth whenever the base class reports a
            // change.
            _tableLayoutPanel.ColumnStyles[0].Width = LabelWidth;
        }

        /// <summary>
        /// Labels fill their cell and centre their text vertically, so they line up with the field
        /// next to them.
        /// </summary>
        private static Label CreateLabel(string text) => new Label { Text = text, AutoSize = false, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
    }
}
