/*
 * Edits a DATEV account's type, number and name through a type selector, a masked number box and a
 * text box stacked in three rows. Every edit in these children is reported as PropertyChanged on
 * this control. Text changes are reported under AccountNumber and AccountName, and type-selector
 * changes under the child's own property names. The Allow flags pass straight through to the type
 * selector, and the Editable flags make the number box read-only or disable the selector.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.Lib
{
    public class ControlDatevAccount : MelnoFen.Lib.ControlStandard
    {
        private readonly Container components = null;
        private Panel _panelContent;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _labelNumber;
        private MaskedTextBox _maskedTextBoxNumber;
        private ControlAccountType _controlAccountType;
        private TextBox _textBoxName;
        private Label _labelName;

        public ControlDatevAccount() : base()
        {
            InitializeComponent();
            _controlAccountType.PropertyChanged += ControlAccountType_PropertyChanged;
            _maskedTextBoxNumber.TextChanged += MaskedTextBoxNumber_TextChanged;
            _textBoxName.TextChanged += TextBoxName_TextChanged;
        }

        public string AccountName
        {
            get { return _textBoxName.Text; }
            set { _textBoxName.Text = value; }
        }

        /// <summary>
        /// The mask 099999999 requires one digit and allows eight more, and Text excludes prompt
        /// and literal characters, so the value read back holds only the entered digits.
        /// </summary>
        public string AccountNumber
        {
            get { return _maskedTextBoxNumber.Text; }
            set { _maskedTextBoxNumber.Text = value; }
        }

        public DatevAccountType AccountType
        {
            get { return _controlAccountType.AccountType; }
            set
            {
                // Setting the same type again does nothing and raises no event.
                if (value != AccountType)
                {
                    _controlAccountType.AccountType = value;
                    OnPropertyChanged(nameof(AccountType));
                }
            }
        }

        public bool EditableAccountNumber
        {
            get { return !_maskedTextBoxNumber.ReadOnly; }
            set
            {
                // Editability is the inverse of ReadOnly, so equal values mean the requested state
                // differs from the current one: with ReadOnly false and value false, ReadOnly
                // becomes true and the event fires.
                if (_maskedTextBoxNumber.ReadOnly == value)
                {
                    _maskedTextBoxNumber.ReadOnly = !value;
                    OnPropertyChanged(nameof(EditableAccountNumber));
                }
            }
        }

        /// <summary>
        /// All four Allow flags start false in InitializeComponent and are only passed through;
        /// AccountType is not checked here against the allowed types.
        /// </summary>
        public bool AllowTypeCost1
        {
            get { return _controlAccountType.AllowTypeCost1; }
            set { _controlAccountType.AllowTypeCost1 = value; }
        }

        public bool AllowTypeCost2
        {
            get { return _controlAccountType.AllowTypeCost2; }
            set { _controlAccountType.AllowTypeCost2 = value; }
        }

        public bool AllowTypeImpersonalAccount
        {
            get { return _controlAccountType.AllowTypeImpersonalAccount; }
            set { _controlAccountType.AllowTypeImpersonalAccount = value; }
        }

        public bool AllowTypePersonalAccount
        {
            get { return _controlAccountType.AllowTypePersonalAccount; }
            set { _controlAccountType.AllowTypePersonalAccount = value; }
        }

        public bool EditableAccountType
        {
            get { return _controlAccountType.Enabled; }
            set
            {
                if (_controlAccountType.Enabled != value)
                {
                    _controlAccountType.Enabled = value;
                    OnPropertyChanged(nameof(EditableAccountType));
                }
            }
        }

        /// <summary>
        /// The child's property name is passed on unchanged, so subscribers must handle names
        /// coming from ControlAccountType as well as this control's own names.
        /// </summary>
        private void ControlAccountType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        private void MaskedTextBoxNumber_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(AccountNumber));
        }

        private void TextBoxName_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(AccountName));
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
            this._textBoxName = new TextBox();
            this._labelName = new Label();
            this._labelNumber = new Label();
            this._maskedTextBoxNumber = new MaskedTextBox();
            this._controlAccountType = new ControlAccountType();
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
            this._panelContent.Size = new Size(523, 94);
            this._panelContent.TabIndex = 1;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 6;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104f));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._textBoxName, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._labelName, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._labelNumber, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._maskedTextBoxNumber, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._controlAccountType, 0, 0);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.Size = new Size(523, 94);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _textBoxName
            // 
            this._tableLayoutPanel.SetColumnSpan(this._textBoxName, 5);
            this._textBoxName.Dock = DockStyle.Fill;
            this._textBoxName.Location = new Point(104, 48);
            this._textBoxName.Margin = new Padding(0);
            this._textBoxName.MaxLength = 50;
            this._textBoxName.Name = "_textBoxName";
            this._textBoxName.Size = new Size(419, 20);
            this._textBoxName.TabIndex = 5;
            // 
            // _labelName
            // 
            this._labelName.AutoSize = true;
            this._labelName.Dock = DockStyle.Fill;
            this._labelName.Location = new Point(0, 48);
            this._labelName.Margin = new Padding(0);
            this._labelName.Name = "_labelName";
            this._labelName.Size = new Size(104, 24);
            this._labelName.TabIndex = 4;
            this._labelName.Text = "Name:";
            this._labelName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelNumber
            // 
            this._labelNumber.AutoSize = true;
            this._labelNumber.Dock = DockStyle.Fill;
            this._labelNumber.Location = new Point(0, 24);
            this._labelNumber.Margin = new Padding(0);
            this._labelNumber.Name = "_labelNumber";
            this._labelNumber.Size = new Size(104, 24);
            this._labelNumber.TabIndex = 0;
            this._labelNumber.Text = "Nummer:";
            this._labelNumber.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _maskedTextBoxNumber
            // 
            this._maskedTextBoxNumber.Dock = DockStyle.Fill;
            this._maskedTextBoxNumber.Location = new Point(104, 24);
            this._maskedTextBoxNumber.Margin = new Padding(0, 0, 8, 0);
            this._maskedTextBoxNumber.Mask = "099999999";
            this._maskedTextBoxNumber.Name = "_maskedTextBoxNumber";
            this._maskedTextBoxNumber.Size = new Size(96, 20);
            this._maskedTextBoxNumber.TabIndex = 2;
            this._maskedTextBoxNumber.TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
            // 
            // _controlAccountType
            // 
            this._controlAccountType.AccountType = DatevAccountType.ImpersonalAccount;
            this._controlAccountType.AllowTypeCost1 = false;
            this._controlAccountType.AllowTypeCost2 = false;
            this._controlAccountType.AllowTypeImpersonalAccount = false;
            this._controlAccountType.AllowTypePersonalAccount = false;
            this._tableLayoutPanel.SetColumnSpan(this._controlAccountType, 5);
            this._controlAccountType.ContextMain = null;
            this._controlAccountType.DefaultContextMenuStrip = null;
            this._controlAccountType.Dock = DockStyle.Fill;
            this._controlAccountType.Location = new Point(0, 0);
            this._controlAccountType.Margin = new Padding(0);
            this._controlAccountType.Name = "_controlAccountType";
            this._controlAccountType.Size = new Size(520, 24);
            this._controlAccountType.TabIndex = 3;
            // 
            // ControlDatevAccount
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._panelContent);
            this.Name = "ControlDatevAccount";
            this.Size = new Size(523, 94);
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
