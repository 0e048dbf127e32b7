/*
 * A WinForms user control for editing a commitment's header fields: number, name and description
 * through a nested control, plus accounting and document dates, document type, document number,
 * accounting text and memo. Its public properties read and write the child controls directly.
 * Edits in the child controls all end in the inherited OnChanged, and Clear suppresses that with
 * _handleEvents while it resets fields. The Enter key moves focus from accounting date to document
 * date, then to document number, then to accounting text, where Return raises
 * CompleteEnterPressed. Choosing a document type locks or unlocks the document number field.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;

namespace BellaZo.Commitments.Lib
{
    public class ControlCommitmentData : ControlStandard
    {
        private IContainer components;
        private ControlDatePicker _datePickerDocumentDate;
        private ControlDatePicker _datePickerAccountingDate;
        private Label _labelDate;
        private Label _labelDocumentDate;
        private Label _labelDocumentNumber;
        private Label _labelText;
        private TextBox _textBoxDocNumber;
        private TextBox _textBoxMemo;
        private ComboBoxMelnoFen _comboBoxAccountingText;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _labelDocumentType;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxDocumentType;
        private ControlNumberNameDescription _controlNumberNameDescription;

        [DefaultValue(null)]
        [Browsable(false)]
        public DateTime? AccountingDate
        {
            get => _datePickerAccountingDate.Date;
            set
            {
                _datePickerAccountingDate.Date = value;
            }
        }

        public string AccountingText
        {
            get => _comboBoxAccountingText.Text;
            set
            {
                _comboBoxAccountingText.Text = value;
            }
        }

        /// <summary>
        /// The getter returns the combo's entries. The setter rebuilds the list, adding each
        /// template as both value and display text and treating a null array as empty. It saves the
        /// control's own Text beforehand and restores it afterwards.
        /// </summary>
        public string[] AccountingTextTemplates
        {
            get => _comboBoxAccountingText.GetValues<string>().ToArray();
            set
            {
                string text = Text;
                _comboBoxAccountingText.Clear();
                foreach (string t in value ?? new string[0])
                {
                    _comboBoxAccountingText.Add(t, t);
                }
                Text = text;
            }
        }

        public string CommitmentDescription
        {
            get => _controlNumberNameDescription.DisplayDescription;
            set
            {
                _controlNumberNameDescription.DisplayDescription = value;
            }
        }
        public string CommitmentName
        {
            get => _controlNumberNameDescription.DisplayName;
            set
            {
                _controlNumberNameDescription.DisplayName = value;
            }
        }

        [DefaultValue(null)]
        [Browsable(false)]
        public DateTime? DocumentDate
        {
            get => _datePickerDocumentDate.Date;
            set
            {
                _datePickerDocumentDate.Date = value;
            }
        }
        public string DocumentNumber
        {
            get => _textBoxDocNumber.Text;
            set
            {
                _textBoxDocNumber.Text = value;
            }
        }

        /// <summary>
        /// Both accessors cast between the two interfaces, so a null value passes through but an
        /// object that does not implement the target interface throws InvalidCastException.
        /// </summary>
        public IDocumentType DocumentType
        {
            get => (IDocumentType)_comboBoxDocumentType.Selected;
            set
            {
                _comboBoxDocumentType.Selected = (INumberNameDescriptionObject)value;
            }
        }
        public string Memo
        {
            get => _textBoxMemo.Text;
            set
            {
                _textBoxMemo.Text = value;
            }
        }

        public string Number
        {
            get { return _controlNumberNameDescription.DisplayNumber; }
            set { _controlNumberNameDescription.DisplayNumber = value; }
        }

        /// <summary>
        /// The getter reads only the nested control's flag. The setter returns early when the value
        /// is unchanged, so PropertyChanged fires only on a real change. Setting it overwrites the
        /// document number's read-only state, including any lock applied by the document type
        /// selection.
        /// </summary>
        public bool ReadOnly
        {
            get => _controlNumberNameDescription.ReadOnly;
            set
            {
                if (value != ReadOnly)
                {
                    _controlNumberNameDescription.ReadOnly = value;
                    _textBoxMemo.ReadOnly = value;
                    _datePickerAccountingDate.ReadOnly = value;
                    _datePickerDocumentDate.ReadOnly = value;
                    _textBoxDocNumber.ReadOnly = value;
                    _comboBoxAccountingText.ReadOnly = value;
                    OnPropertyChanged(nameof(ReadOnly));
                }
            }
        }

        /// <summary>
        /// Only the document number box is affected. ReadOnly and a later document type selection
        /// can both overwrite this value.
        /// </summary>
        public bool ReadOnlyDocumentNumber
        {
            get => _textBoxDocNumber.ReadOnly;
            set => _textBoxDocNumber.ReadOnly = value;
        }

        public bool ValidAccountingDate => _datePickerAccountingDate.IsDateValid;

        public bool ValidDocumentDate => _datePickerDocumentDate.IsDateValid;
        public event EventHandler CompleteEnterPressed;

        /// <summary>
        /// Checked only by component_Changed. Changes from the nested number/name/description
        /// control reach OnChanged regardless of this flag.
        /// </summary>
        private bool _handleEvents = true;

        public ControlCommitmentData()
        {
            InitializeComponent();
        }

        private void OnCompleteEnterPressed()
        {
            CompleteEnterPressed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A type with AutoGeneration true locks the number box. A null type or false unlocks it,
        /// because null == true is false.
        /// </summary>
        private void _comboBoxDocumentType_SelectedChanged(object sender, EventArgs e)
        {
            _textBoxDocNumber.ReadOnly = DocumentType?.AutoGeneration == true;
            OnChanged();
        }

        private void _controlNumberNameDescription_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _datePickerAccountingDate_EnterPressed(object sender, EventArgs e)
        {
            _datePickerDocumentDate.Focus();
        }

        /// <summary>
        /// When the document date is empty and an accounting date exists, focusing the document
        /// date copies the accounting date into it. For example, with accounting date 3 March and
        /// no document date, entering the field shows 3 March.
        /// </summary>
        private void _datePickerDocumentDate_Enter(object sender, EventArgs e)
        {
            if (!_datePickerDocumentDate.Date.HasValue && _datePickerAccountingDate.Date.HasValue)
            {
                _datePickerDocumentDate.Date = _datePickerAccountingDate.Date;
            }
        }

        private void _datePickerDocumentDate_EnterPressed(object sender, EventArgs e)
        {
            _textBoxDocNumber.Focus();
        }

        /// <summary>
        /// Return here is the last step of the Enter chain and tells the owner that input is
        /// complete.
        /// </summary>
        private void _textBoxAccountingText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                OnCompleteEnterPressed();
        }

        private void _textBoxDocNumber_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                _comboBoxAccountingText.Focus();
        }

        private void component_Changed(object sender, EventArgs e)
        {
            if (_handleEvents)
                OnChanged();
        }

        /// <summary>
        /// Throws for a null sequence; otherwise the types are appended to the combo's existing
        /// entries.
        /// </summary>
        public void AddRange(IEnumerable<IDocumentType> documentNumbers)
        {
            if (documentNumbers == null)
                throw new ArgumentNullException(nameof(documentNumbers));

            _comboBoxDocumentType.Add(documentNumbers);
        }

        /// <summary>
        /// DocumentType and the template list are not reset. Child change events are muted while
        /// fields are emptied, and a single OnChanged is raised at the end.
        /// </summary>
        public void Clear()
        {
            _handleEvents = false;
            _controlNumberNameDescription.Clear();
            _datePickerAccountingDate.Date = null;
            _comboBoxAccountingText.Text = null;
            _datePickerDocumentDate.Date = null;
            _textBoxDocNumber.Text = null;
            _textBoxMemo.Text = null;
            _handleEvents = true;
            OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 7-column grid: columns of 104, 96, 8, 104, 96 and 8 pixels, with the last
        /// column taking the remaining width. It has seven 24-pixel rows plus a fill row. The memo
        /// spans rows 0–6 in the last column. All event handlers above are attached here, so
        /// renaming a handler requires changing its subscription here as well.
        /// </summary>
        private void InitializeComponent()
        {
            this._datePickerDocumentDate = new BellaZo.MelnoFen.Lib.ControlDatePicker();
            this._datePickerAccountingDate = new BellaZo.MelnoFen.Lib.ControlDatePicker();
            this._labelDate = new System.Windows.Forms.Label();
            this._labelDocumentDate = new System.Windows.Forms.Label();
            this._labelDocumentNumber = new System.Windows.Forms.Label();
            this._labelText = new System.Windows.Forms.Label();
            this._textBoxDocNumber = new System.Windows.Forms.TextBox();
            this._textBoxMemo = new System.Windows.Forms.TextBox();
            this._comboBoxAccountingText = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelDocumentType = new System.Windows.Forms.Label();
            this._comboBoxDocumentType = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _datePickerDocumentDate
            // 
            this._datePickerDocumentDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._datePickerDocumentDate.Location = new System.Drawing.Point(312, 72);
            this._datePickerDocumentDate.Margin = new System.Windows.Forms.Padding(0);
            this._datePickerDocumentDate.Name = "_datePickerDocumentDate";
            this._datePickerDocumentDate.Size = new System.Drawing.Size(96, 24);
            this._datePickerDocumentDate.TabIndex = 4;
            this._datePickerDocumentDate.TextNotAssigned = "-- fehlt --";
            this._datePickerDocumentDate.Changed += new System.EventHandler(this.component_Changed);
            this._datePickerDocumentDate.EnterPressed += new System.EventHandler(this._datePickerDocumentDate_EnterPressed);
            this._datePickerDocumentDate.Enter += new System.EventHandler(this._datePickerDocumentDate_Enter);
            // 
            // _datePickerAccountingDate
            // 
            this._datePickerAccountingDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._datePickerAccountingDate.Location = new System.Drawing.Point(104, 72);
            this._datePickerAccountingDate.Margin = new System.Windows.Forms.Padding(0);
            this._datePickerAccountingDate.Name = "_datePickerAccountingDate";
            this._datePickerAccountingDate.Size = new System.Drawing.Size(96, 24);
            this._datePickerAccountingDate.TabIndex = 2;
            this._datePickerAccountingDate.TextNotAssigned = "-- fehlt --";
            this._datePickerAccountingDate.Changed += new System.EventHandler(this.component_Changed);
            this._datePickerAccountingDate.EnterPressed += new System.EventHandler(this._datePickerAccountingDate_EnterPressed);
            // 
            // _labelDate
            // 
            this._labelDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDate.Location = new System.Drawing.Point(0, 72);
            this._labelDate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelDate.Name = "_labelDate";
            this._labelDate.Size = new System.Drawing.Size(104, 20);
            this._labelDate.TabIndex = 1;
            this._labelDate.Text = "Buchungs&datum:";
            this._labelDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelDocumentDate
            // 
            this._labelDocumentDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDocumentDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDocumentDate.Location = new System.Drawing.Point(208, 72);
            this._labelDocumentDate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelDocumentDate.Name = "_labelDocumentDate";
            this._labelDocumentDate.Size = new System.Drawing.Size(104, 20);
            this._labelDocumentDate.TabIndex = 3;
            this._labelDocumentDate.Text = "Belegd&atum:";
            this._labelDocumentDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelDocumentNumber
            // 
            this._labelDocumentNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDocumentNumber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDocumentNumber.Location = new System.Drawing.Point(0, 120);
            this._labelDocumentNumber.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelDocumentNumber.Name = "_labelDocumentNumber";
            this._labelDocumentNumber.Size = new System.Drawing.Size(104, 20);
            this._labelDocumentNumber.TabIndex = 7;
            this._labelDocumentNumber.Text = "Beleg&nummer:";
            this._labelDocumentNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelText
            // 
            this._labelText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelText.Location = new System.Drawing.Point(0, 144);
            this._labelText.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelText.Name = "_labelText";
            this._labelText.Size = new System.Drawing.Size(104, 20);
            this._labelText.TabIndex = 9;
            this._labelText.Text = "Buchungs&text:";
            this._labelText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxDocNumber
            // 
            this._textBoxDocNumber.BackColor = System.Drawing.Color.White;
            this._tableLayoutPanel.SetColumnSpan(this._textBoxDocNumber, 4);
            this._textBoxDocNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxDocNumber.Location = new System.Drawing.Point(104, 120);
            this._textBoxDocNumber.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxDocNumber.MaxLength = 22;
            this._textBoxDocNumber.Name = "_textBoxDocNumber";
            this._textBoxDocNumber.Size = new System.Drawing.Size(304, 20);
            this._textBoxDocNumber.TabIndex = 8;
            this._textBoxDocNumber.TextChanged += new System.EventHandler(this.component_Changed);
            this._textBoxDocNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this._textBoxDocNumber_KeyDown);
            // 
            // _textBoxMemo
            // 
            this._textBoxMemo.BackColor = System.Drawing.Color.White;
            this._textBoxMemo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxMemo.Location = new System.Drawing.Point(416, 0);
            this._textBoxMemo.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxMemo.MaxLength = 200;
            this._textBoxMemo.Multiline = true;
            this._textBoxMemo.Name = "_textBoxMemo";
            this._tableLayoutPanel.SetRowSpan(this._textBoxMemo, 7);
            this._textBoxMemo.Size = new System.Drawing.Size(224, 168);
            this._textBoxMemo.TabIndex = 11;
            this._textBoxMemo.TextChanged += new System.EventHandler(this.component_Changed);
            // 
            // _comboBoxAccountingText
            // 
            this._comboBoxAccountingText.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.Left};
            this._comboBoxAccountingText.BackColor = System.Drawing.Color.White;
            this._comboBoxAccountingText.Captions = new string[] {
        "Buchungstext"};
            this._tableLayoutPanel.SetColumnSpan(this._comboBoxAccountingText, 4);
            this._comboBoxAccountingText.DisplayLimit = 0;
            this._comboBoxAccountingText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAccountingText.Location = new System.Drawing.Point(104, 144);
            this._comboBoxAccountingText.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._comboBoxAccountingText.MaxLength = 100;
            this._comboBoxAccountingText.Name = "_comboBoxAccountingText";
            this._comboBoxAccountingText.SelectedIndex = -1;
            this._comboBoxAccountingText.Size = new System.Drawing.Size(304, 21);
            this._comboBoxAccountingText.TabIndex = 10;
            this._comboBoxAccountingText.Widths = new int[] {
        100};
            this._comboBoxAccountingText.Changed += new System.EventHandler(this.component_Changed);
            this._comboBoxAccountingText.TextChanged += new System.EventHandler(this.component_Changed);
            this._comboBoxAccountingText.KeyDown += new System.Windows.Forms.KeyEventHandler(this._textBoxAccountingText_KeyDown);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 7;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._comboBoxAccountingText, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._textBoxDocNumber, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._labelText, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._labelDocumentNumber, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._datePickerDocumentDate, 4, 3);
            this._tableLayoutPanel.Controls.Add(this._labelDocumentDate, 3, 3);
            this._tableLayoutPanel.Controls.Add(this._textBoxMemo, 6, 0);
            this._tableLayoutPanel.Controls.Add(this._datePickerAccountingDate, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._labelDate, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._labelDocumentType, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._comboBoxDocumentType, 1, 4);
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 8;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(640, 168);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _labelDocumentType
            // 
            this._labelDocumentType.AutoSize = true;
            this._labelDocumentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDocumentType.Location = new System.Drawing.Point(0, 96);
            this._labelDocumentType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelDocumentType.Name = "_labelDocumentType";
            this._labelDocumentType.Size = new System.Drawing.Size(104, 20);
            this._labelDocumentType.TabIndex = 5;
            this._labelDocumentType.Text = "Belegart:";
            this._labelDocumentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxDocumentType
            // 
            this._tableLayoutPanel.SetColumnSpan(this._comboBoxDocumentType, 4);
            this._comboBoxDocumentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxDocumentType.Location = new System.Drawing.Point(104, 96);
            this._comboBoxDocumentType.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxDocumentType.MinDropDownWidth = 200;
            this._comboBoxDocumentType.Name = "_comboBoxDocumentType";
            this._comboBoxDocumentType.SelectedIndex = -1;
            this._comboBoxDocumentType.Size = new System.Drawing.Size(304, 24);
            this._comboBoxDocumentType.TabIndex = 6;
            this._comboBoxDocumentType.SelectedChanged += new System.EventHandler(this._comboBoxDocumentType_SelectedChanged);
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 5);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanel.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.Size = new System.Drawing.Size(408, 72);
            this._controlNumberNameDescription.TabIndex = 0;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlNumberNameDescription_Changed);
            // 
            // ControlCommitmentData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._tableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(300, 116);
            this.Name = "ControlCommitmentData";
            this.Size = new System.Drawing.Size(640, 168);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
