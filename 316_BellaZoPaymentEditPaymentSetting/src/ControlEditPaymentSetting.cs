/*
 * A WinForms user control for editing payment settings. It holds three account references picked
 * through button text boxes, a display-only mandate account type, a creditor id, a four-eyes check
 * box, and two receipt-template combo boxes, each paired with an after-booking check box. The host
 * loads the template lists, sets the properties, and handles the Demand events by choosing an
 * account and assigning it back to Payment, Difference or TaxOffice. User edits, and setters that
 * actually change a value, raise the base class's OnChanged. ReadOnly and Clear act on all
 * editable controls together.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.EditPaymentSetting {
	public class ControlEditPaymentSetting : ControlStandard {

		/// <summary>
		/// The account objects live in these fields; the button text boxes only show their
		/// ToStringRpic text, so the getters return the stored objects, never what is displayed.
		/// </summary>
		private IMainAccount _difference;
		private IInternalAccountType _mandates;
		private IMainAccount _payment;
		private bool _readOnly;
		private IMainAccount _taxOffice;

		private IContainer components;
		private TableLayoutPanel _tableLayoutPanel;
		private Label _labelTransit;
		private Label _labelDifferenz;
		private Label _labelTaxOffice;
		private Label _labelCreditorId;
		private TextBox _textBoxCreditorId;
		private ControlButtonTextBox _controlButtonTextBoxTransit;
		private ControlButtonTextBox _controlButtonTextBoxDifference;
		private ControlButtonTextBox _controlButtonTextBoxTaxOffice;
		private Label _labelMandates;
		private CheckBox _checkBoxEditInstruction;
		private Label _labelDialogEditInstruction;
		private TextBox _textBoxMandateAccountType;
		private CheckBox _checkBoxDialogAcceptanceAfterBooking;
		private CheckBox _checkBoxDialogPayoutAfterBooking;
		private Label _labelDialogAcceptanceAfterBooking;
		private Label _labelDialogPayoutAfterBooking;
		private Label _labelFourEyesPrinciple;
		private Label _labelPartDialogAcceptanceAfterBooking;
		private ComboBoxMelnoFen _comboBoxTemplateAcceptanceReceipt;
		private Label _labelTemplateAcceptanceReceipt;
		private Label _labelTemplatePayoutReceipt;
		private Label _labelPartDialogPayoutAfterBooking;
		private CheckBox _checkBoxFourEyesPrinciple;
		private ComboBoxMelnoFen _comboBoxTemplatePayoutReceipt;
		private Label _labelPartDialogEditInstruction;

		#region Constructor

		/// <summary>
		/// Handlers are attached after InitializeComponent because the controls exist only from
		/// then on. The edit-instruction check box gets a named handler because it also resets the
		/// two dependent check boxes.
		/// </summary>
		public ControlEditPaymentSetting() {
			InitializeComponent();
			_controlButtonTextBoxTransit.ButtonClick += _buttonTransit_Click;
			_controlButtonTextBoxDifference.ButtonClick += _buttonDifference_Click;
			_controlButtonTextBoxTaxOffice.ButtonClick += _buttonTaxOffice_Click;
			_textBoxCreditorId.TextChanged += (a, e) => OnChanged();
			_checkBoxFourEyesPrinciple.CheckedChanged += (a, e) => OnChanged();
			_checkBoxEditInstruction.CheckedChanged += _checkBoxEditInstruction_CheckedChanged;
			_comboBoxTemplatePayoutReceipt.Changed += (a, e) => OnChanged();
			_checkBoxDialogPayoutAfterBooking.CheckedChanged += (a, e) => OnChanged();
			_comboBoxTemplateAcceptanceReceipt.Changed += (a, e) => OnChanged();
			_checkBoxDialogAcceptanceAfterBooking.CheckedChanged += (a, e) => OnChanged();
		}

		#endregion Constructor

		#region Events

		/// <summary>
		/// The control only forwards a button click. A chosen account reaches the control only if a
		/// subscriber sets the matching property; with no subscriber the click has no effect.
		/// </summary>
		public event EventHandler DemandSelectDifference;

		public event EventHandler DemandSelectTaxOffice;

		public event EventHandler DemandSelectTransit;

		#endregion Events

		#region Properties

		public string CreditorId {
			get {
				return _textBoxCreditorId.Text;
			}
			set {
				_textBoxCreditorId.Text = value;
			}
		}

		public bool DialogAcceptanceAfterBooking {
			get {
				return _checkBoxDialogAcceptanceAfterBooking.Checked;
			}
			set {
				_checkBoxDialogAcceptanceAfterBooking.Checked = value;
			}
		}

		/// <summary>
		/// Setting this to false unchecks the payout and acceptance dialog check boxes through
		/// _checkBoxEditInstruction_CheckedChanged.
		/// </summary>
		public bool DialogInstructionAfterBooking {
			get {
				return _checkBoxEditInstruction.Checked;
			}
			set {
				_checkBoxEditInstruction.Checked = value;
			}
		}

		public bool DialogPayoutAfterBooking {
			get {
				return _checkBoxDialogPayoutAfterBooking.Checked;
			}
			set {
				_checkBoxDialogPayoutAfterBooking.Checked = value;
			}
		}

		/// <summary>
		/// Comparison on an interface type is by reference, so assigning the same instance does
		/// nothing. Assigning null empties the text box and raises OnChanged once.
		/// </summary>
		public IMainAccount Difference {
			get {
				return _difference;
			}
			set {
				if (_difference != value) {
					_difference = value;
					_controlButtonTextBoxDifference.TextBoxText = _difference != null ? _difference.ToStringRpic() : string.Empty;
					OnChanged();
				}
			}
		}

		public bool FourEyesPrinciple {
			get {
				return _checkBoxFourEyesPrinciple.Checked;
			}
			set {
				_checkBoxFourEyesPrinciple.Checked = value;
			}
		}

		public IInternalAccountType Mandates {
			get {
				return _mandates;
			}
			set {
				if (_mandates != value) {
					_mandates = value;
					_textBoxMandateAccountType.Text = _mandates != null ? _mandates.ToString() : string.Empty;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Payment is displayed in the Transit button text box.
		/// </summary>
		public IMainAccount Payment {
			get {
				return _payment;
			}
			set {
				if (_payment != value) {
					_payment = value;
					_controlButtonTextBoxTransit.TextBoxText = _payment != null ? _payment.ToStringRpic() : string.Empty;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The field starts false, so controls begin editable. They are updated only when the value
		/// actually flips.
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly {
			get {
				return _readOnly;
			}
			set {
				if (_readOnly != value) {
					_readOnly = value;
					SetReadOnlyStateOnControls();
				}
			}
		}

		public IMainAccount TaxOffice {
			get {
				return _taxOffice;
			}
			set {
				if (_taxOffice != value) {
					_taxOffice = value;
					_controlButtonTextBoxTaxOffice.TextBoxText = _taxOffice != null ? _taxOffice.ToStringRpic() : string.Empty;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Returns null when nothing is selected. The setter selects only an entry already loaded
		/// into the list.
		/// </summary>
		public string TemplateAcceptanceReceipt {
			get {
				return _comboBoxTemplateAcceptanceReceipt.Selected as string;
			}
			set {
				SetTemplate(value, _comboBoxTemplateAcceptanceReceipt);
			}
		}

		public string TemplatePayoutReceipt {
			get {
				return _comboBoxTemplatePayoutReceipt.Selected as string;
			}
			set {
				SetTemplate(value, _comboBoxTemplatePayoutReceipt);
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Throws through Condition on a null array; otherwise replaces the whole list.
		/// </summary>
		public void AddTemplatesAcceptanceReceipts(string[] templates) {
			Condition.ArgumentIsNotNull(templates, nameof(templates));
			AddTemplatesPaymentReceipts(templates, _comboBoxTemplateAcceptanceReceipt);
		}

		public void AddTemplatesPayoutReceipts(string[] templates) {
			Condition.ArgumentIsNotNull(templates, nameof(templates));
			AddTemplatesPaymentReceipts(templates, _comboBoxTemplatePayoutReceipt);
		}

		/// <summary>
		/// Each account setter raises OnChanged only if that account was not already null.
		/// Unchecking the edit instruction also fires its handler. Mandates is left as it is.
		/// </summary>
		public void Clear() {
			Payment = null;
			Difference = null;
			TaxOffice = null;
			CreditorId = string.Empty;
			_checkBoxFourEyesPrinciple.Checked = false;
			_checkBoxEditInstruction.Checked = false;
			_comboBoxTemplatePayoutReceipt.Text = string.Empty;
			_checkBoxDialogPayoutAfterBooking.Checked = false;
			_comboBoxTemplateAcceptanceReceipt.Text = string.Empty;
			_checkBoxDialogAcceptanceAfterBooking.Checked = false;
		}

		/// <summary>
		/// Writes the same Enabled flag as SetReadOnlyStateOnControls, so whichever of the two runs
		/// last decides.
		/// </summary>
		public void SetRightToCreateInstructionAfterBooking(bool value) {
			_checkBoxEditInstruction.Enabled = value;
		}

		/// <summary>
		/// Each template becomes one row whose value and single display column are the same string.
		/// Duplicates become separate rows, and SetTemplate picks the first of them.
		/// </summary>
		private void AddTemplatesPaymentReceipts(System.Collections.Generic.IEnumerable<string> templates, ComboBoxMelnoFen comboBox) {
			comboBox.Clear();
			foreach (var template in templates) {
				comboBox.Add(template, new[] { template });
			}
		}

		private void OnDemandSelectDifference(EventArgs e) {
			if (DemandSelectDifference != null) {
				DemandSelectDifference(this, e);
			}
		}

		private void OnDemandSelectTaxOffice(EventArgs e) {
			if (DemandSelectTaxOffice != null) {
				DemandSelectTaxOffice(this, e);
			}
		}

		private void OnDemandSelectTransit(EventArgs e) {
			if (DemandSelectTransit != null) {
				DemandSelectTransit(this, e);
			}
		}

		/// <summary>
		/// Text boxes become ReadOnly, so their text can still be selected; check boxes and combo
		/// boxes are disabled. The mandate text box is read-only from the designer and is not
		/// touched here.
		/// </summary>
		private void SetReadOnlyStateOnControls() {
			_controlButtonTextBoxTransit.ReadOnly = ReadOnly;
			_controlButtonTextBoxDifference.ReadOnly = ReadOnly;
			_controlButtonTextBoxTaxOffice.ReadOnly = ReadOnly;
			_textBoxCreditorId.ReadOnly = ReadOnly;
			_checkBoxFourEyesPrinciple.Enabled = !ReadOnly;
			_checkBoxEditInstruction.Enabled = !ReadOnly;
			_comboBoxTemplatePayoutReceipt.Enabled = !ReadOnly;
			_checkBoxDialogAcceptanceAfterBooking.Enabled = !ReadOnly;
			_checkBoxDialogPayoutAfterBooking.Enabled = !ReadOnly;
			_comboBoxTemplateAcceptanceReceipt.Enabled = !ReadOnly;
		}

		/// <summary>
		/// Null or whitespace clears the selection. Otherwise the match is an exact, case-sensitive
		/// string comparison. For entries "A" and "B", passing "b" finds no match and leaves the
		/// previous selection in place.
		/// </summary>
		private void SetTemplate(string template, ComboBoxMelnoFen comboBox) {
			if (StringExtension.IsNullOrWhiteSpace(template)) {
				comboBox.Selected = null;
				return;
			}
			foreach (var entry in comboBox.GetValues<string>()) {
				if (entry == template) {
					comboBox.Selected = entry;
					return;
				}
			}
		}

		private void _buttonDifference_Click(object sender, EventArgs e) {
			OnDemandSelectDifference(EventArgs.Empty);
		}

		private void _buttonTaxOffice_Click(object sender, EventArgs e) {
			OnDemandSelectTaxOffice(EventArgs.Empty);
		}

		private void _buttonTransit_Click(object sender, EventArgs e) {
			OnDemandSelectTransit(EventArgs.Empty);
		}

		/// <summary>
		/// Unchecking clears both dependent check boxes, and each one raises OnChanged if it
		/// changed. This handler then raises OnChanged again, so one click can raise it three
		/// times.
		/// </summary>
		private void _checkBoxEditInstruction_CheckedChanged(object sender, EventArgs e) {
			if (!_checkBoxEditInstruction.Checked) {
				_checkBoxDialogPayoutAfterBooking.Checked = false;
				_checkBoxDialogAcceptanceAfterBooking.Checked = false;
			}
			OnChanged();
		}

		#endregion Methods

		#region Destructor

		/// <summary>
		/// Disposes the designer container before the base class releases the control itself.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out two columns, a fixed 140-pixel label column and a fill column. There are
		/// fourteen 24-pixel rows for rows 0 to 13 and a last row that takes the remaining height.
		/// The 140 matches the LabelWidth set on the button text boxes and the control.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._checkBoxDialogAcceptanceAfterBooking = new System.Windows.Forms.CheckBox();
			this._checkBoxDialogPayoutAfterBooking = new System.Windows.Forms.CheckBox();
			this._labelDialogAcceptanceAfterBooking = new System.Windows.Forms.Label();
			this._labelDialogPayoutAfterBooking = new System.Windows.Forms.Label();
			this._textBoxMandateAccountType = new System.Windows.Forms.TextBox();
			this._checkBoxEditInstruction = new System.Windows.Forms.CheckBox();
			this._labelDialogEditInstruction = new System.Windows.Forms.Label();
			this._labelMandates = new System.Windows.Forms.Label();
			this._controlButtonTextBoxTaxOffice = new BellaZo.Base.Lib.ControlButtonTextBox();
			this._controlButtonTextBoxDifference = new BellaZo.Base.Lib.ControlButtonTextBox();
			this._labelTransit = new System.Windows.Forms.Label();
			this._labelDifferenz = new System.Windows.Forms.Label();
			this._labelTaxOffice = new System.Windows.Forms.Label();
			this._labelCreditorId = new System.Windows.Forms.Label();
			this._textBoxCreditorId = new System.Windows.Forms.TextBox();
			this._controlButtonTextBoxTransit = new BellaZo.Base.Lib.ControlButtonTextBox();
			this._labelFourEyesPrinciple = new System.Windows.Forms.Label();
			this._checkBoxFourEyesPrinciple = new System.Windows.Forms.CheckBox();
			this._labelPartDialogPayoutAfterBooking = new System.Windows.Forms.Label();
			this._labelTemplatePayoutReceipt = new System.Windows.Forms.Label();
			this._comboBoxTemplatePayoutReceipt = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
			this._labelTemplateAcceptanceReceipt = new System.Windows.Forms.Label();
			this._comboBoxTemplateAcceptanceReceipt = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
			this._labelPartDialogAcceptanceAfterBooking = new System.Windows.Forms.Label();
			this._labelPartDialogEditInstruction = new System.Windows.Forms.Label();
			this._tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// TableLayoutPanel
			// 
			this._tableLayoutPanel.ColumnCount = 2;
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel.Controls.Add(this._labelPartDialogEditInstruction, 0, 7);
			this._tableLayoutPanel.Controls.Add(this._labelPartDialogAcceptanceAfterBooking, 0, 13);
			this._tableLayoutPanel.Controls.Add(this._comboBoxTemplateAcceptanceReceipt, 1, 12);
			this._tableLayoutPanel.Controls.Add(this._labelTemplateAcceptanceReceipt, 0, 12);
			this._tableLayoutPanel.Controls.Add(this._labelTemplatePayoutReceipt, 0, 9);
			this._tableLayoutPanel.Controls.Add(this._labelPartDialogPayoutAfterBooking, 0, 10);
			this._tableLayoutPanel.Controls.Add(this._checkBoxFourEyesPrinciple, 1, 6);
			this._tableLayoutPanel.Controls.Add(this._labelFourEyesPrinciple, 0, 6);
			this._tableLayoutPanel.Controls.Add(this._checkBoxDialogAcceptanceAfterBooking, 1, 13);
			this._tableLayoutPanel.Controls.Add(this._checkBoxDialogPayoutAfterBooking, 1, 10);
			this._tableLayoutPanel.Controls.Add(this._labelDialogAcceptanceAfterBooking, 0, 11);
			this._tableLayoutPanel.Controls.Add(this._labelDialogPayoutAfterBooking, 0, 8);
			this._tableLayoutPanel.Controls.Add(this._textBoxMandateAccountType, 1, 4);
			this._tableLayoutPanel.Controls.Add(this._checkBoxEditInstruction, 1, 7);
			this._tableLayoutPanel.Controls.Add(this._labelDialogEditInstruction, 0, 5);
			this._tableLayoutPanel.Controls.Add(this._labelMandates, 0, 4);
			this._tableLayoutPanel.Controls.Add(this._controlButtonTextBoxTaxOffice, 1, 2);
			this._tableLayoutPanel.Controls.Add(this._controlButtonTextBoxDifference, 1, 1);
			this._tableLayoutPanel.Controls.Add(this._labelTransit, 0, 0);
			this._tableLayoutPanel.Controls.Add(this._labelDifferenz, 0, 1);
			this._tableLayoutPanel.Controls.Add(this._labelTaxOffice, 0, 2);
			this._tableLayoutPanel.Controls.Add(this._labelCreditorId, 0, 3);
			this._tableLayoutPanel.Controls.Add(this._textBoxCreditorId, 1, 3);
			this._tableLayoutPanel.Controls.Add(this._controlButtonTextBoxTransit, 1, 0);
			this._tableLayoutPanel.Controls.Add(this._comboBoxTemplatePayoutReceipt, 1, 9);
			this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._tableLayoutPanel.Name = "_tableLayoutPanel";
			this._tableLayoutPanel.RowCount = 15;
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tableLayoutPanel.Size = new System.Drawing.Size(630, 367);
			this._tableLayoutPanel.TabIndex = 0;
			// 
			// CheckBoxDialogAcceptanceAfterBooking
			// 
			this._checkBoxDialogAcceptanceAfterBooking.AutoSize = true;
			this._checkBoxDialogAcceptanceAfterBooking.Dock = System.Windows.Forms.DockStyle.Fill;
			this._checkBoxDialogAcceptanceAfterBooking.Location = new System.Drawing.Point(140, 312);
			this._checkBoxDialogAcceptanceAfterBooking.Margin = new System.Windows.Forms.Padding(0);
			this._checkBoxDialogAcceptanceAfterBooking.Name = "_checkBoxDialogAcceptanceAfterBooking";
			this._checkBoxDialogAcceptanceAfterBooking.Size = new System.Drawing.Size(490, 24);
			this._checkBoxDialogAcceptanceAfterBooking.TabIndex = 25;
			this._checkBoxDialogAcceptanceAfterBooking.Text = "ausfertigen";
			this._checkBoxDialogAcceptanceAfterBooking.UseVisualStyleBackColor = true;
			// 
			// CheckBoxDialogPayoutAfterBooking
			// 
			this._checkBoxDialogPayoutAfterBooking.AutoSize = true;
			this._checkBoxDialogPayoutAfterBooking.Dock = System.Windows.Forms.DockStyle.Fill;
			this._checkBoxDialogPayoutAfterBooking.Location = new System.Drawing.Point(140, 240);
			this._checkBoxDialogPayoutAfterBooking.Margin = new System.Windows.Forms.Padding(0);
			this._checkBoxDialogPayoutAfterBooking.Name = "_checkBoxDialogPayoutAfterBooking";
			this._checkBoxDialogPayoutAfterBooking.Size = new System.Drawing.Size(490, 24);
			this._checkBoxDialogPayoutAfterBooking.TabIndex = 20;
			this._checkBoxDialogPayoutAfterBooking.Text = "ausfertigen";
			this._checkBoxDialogPayoutAfterBooking.UseVisualStyleBackColor = true;
			// 
			// LabelDialogAcceptanceAfterBooking
			// 
			this._labelDialogAcceptanceAfterBooking.AutoSize = true;
			this._labelDialogAcceptanceAfterBooking.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelDialogAcceptanceAfterBooking.Location = new System.Drawing.Point(0, 264);
			this._labelDialogAcceptanceAfterBooking.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelDialogAcceptanceAfterBooking.Name = "_labelDialogAcceptanceAfterBooking";
			this._labelDialogAcceptanceAfterBooking.Size = new System.Drawing.Size(140, 20);
			this._labelDialogAcceptanceAfterBooking.TabIndex = 21;
			this._labelDialogAcceptanceAfterBooking.Text = "Annahmeanordnung:";
			this._labelDialogAcceptanceAfterBooking.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelDialogPayoutAfterBooking
			// 
			this._labelDialogPayoutAfterBooking.AutoSize = true;
			this._labelDialogPayoutAfterBooking.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelDialogPayoutAfterBooking.Location = new System.Drawing.Point(0, 192);
			this._labelDialogPayoutAfterBooking.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelDialogPayoutAfterBooking.Name = "_labelDialogPayoutAfterBooking";
			this._labelDialogPayoutAfterBooking.Size = new System.Drawing.Size(140, 20);
			this._labelDialogPayoutAfterBooking.TabIndex = 14;
			this._labelDialogPayoutAfterBooking.Text = "Auszahlungsanordnung:";
			this._labelDialogPayoutAfterBooking.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxMandateAccountType
			// 
			this._textBoxMandateAccountType.BackColor = System.Drawing.SystemColors.Window;
			this._textBoxMandateAccountType.Dock = System.Windows.Forms.DockStyle.Fill;
			this._textBoxMandateAccountType.Location = new System.Drawing.Point(140, 96);
			this._textBoxMandateAccountType.Margin = new System.Windows.Forms.Padding(0);
			this._textBoxMandateAccountType.MaxLength = 35;
			this._textBoxMandateAccountType.Name = "_textBoxMandateAccountType";
			this._textBoxMandateAccountType.ReadOnly = true;
			this._textBoxMandateAccountType.Size = new System.Drawing.Size(490, 20);
			this._textBoxMandateAccountType.TabIndex = 9;
			// 
			// CheckBoxEditInstruction
			// 
			this._checkBoxEditInstruction.AutoSize = true;
			this._checkBoxEditInstruction.Dock = System.Windows.Forms.DockStyle.Fill;
			this._checkBoxEditInstruction.Location = new System.Drawing.Point(140, 168);
			this._checkBoxEditInstruction.Margin = new System.Windows.Forms.Padding(0);
			this._checkBoxEditInstruction.Name = "_checkBoxEditInstruction";
			this._checkBoxEditInstruction.Size = new System.Drawing.Size(490, 24);
			this._checkBoxEditInstruction.TabIndex = 13;
			this._checkBoxEditInstruction.Text = "ausfertigen";
			this._checkBoxEditInstruction.UseVisualStyleBackColor = true;
			// 
			// LabelDialogEditInstruction
			// 
			this._labelDialogEditInstruction.AutoSize = true;
			this._labelDialogEditInstruction.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelDialogEditInstruction.Location = new System.Drawing.Point(0, 120);
			this._labelDialogEditInstruction.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelDialogEditInstruction.Name = "_labelDialogEditInstruction";
			this._labelDialogEditInstruction.Size = new System.Drawing.Size(140, 20);
			this._labelDialogEditInstruction.TabIndex = 12;
			this._labelDialogEditInstruction.Text = "Zahlungsanweisung:";
			this._labelDialogEditInstruction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelMandates
			// 
			this._labelMandates.AutoSize = true;
			this._labelMandates.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelMandates.Location = new System.Drawing.Point(0, 96);
			this._labelMandates.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelMandates.Name = "_labelMandates";
			this._labelMandates.Size = new System.Drawing.Size(140, 20);
			this._labelMandates.TabIndex = 8;
			this._labelMandates.Text = "Mandate:";
			this._labelMandates.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ControlButtonTextBoxTaxOffice
			// 
			this._controlButtonTextBoxTaxOffice.AutoCreateMenuForContext = false;
			this._controlButtonTextBoxTaxOffice.ContextMain = null;
			this._controlButtonTextBoxTaxOffice.DefaultContextMenuStrip = null;
			this._controlButtonTextBoxTaxOffice.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlButtonTextBoxTaxOffice.LabelWidth = 140;
			this._controlButtonTextBoxTaxOffice.Location = new System.Drawing.Point(140, 48);
			this._controlButtonTextBoxTaxOffice.Margin = new System.Windows.Forms.Padding(0);
			this._controlButtonTextBoxTaxOffice.Name = "_controlButtonTextBoxTaxOffice";
			this._controlButtonTextBoxTaxOffice.Size = new System.Drawing.Size(490, 24);
			this._controlButtonTextBoxTaxOffice.TabIndex = 5;
			this._controlButtonTextBoxTaxOffice.TextBoxText = "";
			// 
			// ControlButtonTextBoxDifference
			// 
			this._controlButtonTextBoxDifference.AutoCreateMenuForContext = false;
			this._controlButtonTextBoxDifference.ContextMain = null;
			this._controlButtonTextBoxDifference.DefaultContextMenuStrip = null;
			this._controlButtonTextBoxDifference.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlButtonTextBoxDifference.LabelWidth = 140;
			this._controlButtonTextBoxDifference.Location = new System.Drawing.Point(140, 24);
			this._controlButtonTextBoxDifference.Margin = new System.Windows.Forms.Padding(0);
			this._controlButtonTextBoxDifference.Name = "_controlButtonTextBoxDifference";
			this._controlButtonTextBoxDifference.Size = new System.Drawing.Size(490, 24);
			this._controlButtonTextBoxDifference.TabIndex = 3;
			this._controlButtonTextBoxDifference.TextBoxText = "";
			// 
			// LabelTransit
			// 
			this._labelTransit.AutoSize = true;
			this._labelTransit.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelTransit.Location = new System.Drawing.Point(0, 0);
			this._labelTransit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelTransit.Name = "_labelTransit";
			this._labelTransit.Size = new System.Drawing.Size(140, 20);
			this._labelTransit.TabIndex = 0;
			this._labelTransit.Text = "Aufklärungskonto:";
			this._labelTransit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelDifferenz
			// 
			this._labelDifferenz.AutoSize = true;
			this._labelDifferenz.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelDifferenz.Location = new System.Drawing.Point(0, 24);
			this._labelDifferenz.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelDifferenz.Name = "_labelDifferenz";
			this._labelDifferenz.Size = new System.Drawing.Size(140, 20);
			this._labelDifferenz.TabIndex = 2;
			this._labelDifferenz.Text = "Differenzkonto:";
			this._labelDifferenz.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelTaxOffice
			// 
			this._labelTaxOffice.AutoSize = true;
			this._labelTaxOffice.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelTaxOffice.Location = new System.Drawing.Point(0, 48);
			this._labelTaxOffice.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelTaxOffice.Name = "_labelTaxOffice";
			this._labelTaxOffice.Size = new System.Drawing.Size(140, 20);
			this._labelTaxOffice.TabIndex = 4;
			this._labelTaxOffice.Text = "Finanzamt:";
			this._labelTaxOffice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelCreditorId
			// 
			this._labelCreditorId.AutoSize = true;
			this._labelCreditorId.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelCreditorId.Location = new System.Drawing.Point(0, 72);
			this._labelCreditorId.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelCreditorId.Name = "_labelCreditorId";
			this._labelCreditorId.Size = new System.Drawing.Size(140, 20);
			this._labelCreditorId.TabIndex = 6;
			this._labelCreditorId.Text = "Gläubiger-ID:";
			this._labelCreditorId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TextBoxCreditorId
			// 
			this._textBoxCreditorId.Dock = System.Windows.Forms.DockStyle.Fill;
			this._textBoxCreditorId.Location = new System.Drawing.Point(140, 72);
			this._textBoxCreditorId.Margin = new System.Windows.Forms.Padding(0);
			this._textBoxCreditorId.MaxLength = 35;
			this._textBoxCreditorId.Name = "_textBoxCreditorId";
			this._textBoxCreditorId.Size = new System.Drawing.Size(490, 20);
			this._textBoxCreditorId.TabIndex = 7;
			// 
			// ControlButtonTextBoxTransit
			// 
			this._controlButtonTextBoxTransit.AutoCreateMenuForContext = false;
			this._controlButtonTextBoxTransit.ContextMain = null;
			this._controlButtonTextBoxTransit.DefaultContextMenuStrip = null;
			this._controlButtonTextBoxTransit.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlButtonTextBoxTransit.LabelWidth = 140;
			this._controlButtonTextBoxTransit.Location = new System.Drawing.Point(140, 0);
			this._controlButtonTextBoxTransit.Margin = new System.Windows.Forms.Padding(0);
			this._controlButtonTextBoxTransit.Name = "_controlButtonTextBoxTransit";
			this._controlButtonTextBoxTransit.Size = new System.Drawing.Size(490, 24);
			this._controlButtonTextBoxTransit.TabIndex = 1;
			this._controlButtonTextBoxTransit.TextBoxText = "";
			// 
			// LabelFourEyesPrinciple
			// 
			this._labelFourEyesPrinciple.AutoSize = true;
			this._labelFourEyesPrinciple.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelFourEyesPrinciple.Location = new System.Drawing.Point(0, 144);
			this._labelFourEyesPrinciple.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelFourEyesPrinciple.Name = "_labelFourEyesPrinciple";
			this._labelFourEyesPrinciple.Size = new System.Drawing.Size(140, 20);
			this._labelFourEyesPrinciple.TabIndex = 10;
			this._labelFourEyesPrinciple.Text = "Vier-Augen-Prinzip:";
			this._labelFourEyesPrinciple.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CheckBoxFourEyesPrinciple
			// 
			this._checkBoxFourEyesPrinciple.AutoSize = true;
			this._checkBoxFourEyesPrinciple.Dock = System.Windows.Forms.DockStyle.Fill;
			this._checkBoxFourEyesPrinciple.Location = new System.Drawing.Point(140, 144);
			this._checkBoxFourEyesPrinciple.Margin = new System.Windows.Forms.Padding(0);
			this._checkBoxFourEyesPrinciple.Name = "_checkBoxFourEyesPrinciple";
			this._checkBoxFourEyesPrinciple.Size = new System.Drawing.Size(490, 24);
			this._checkBoxFourEyesPrinciple.TabIndex = 11;
			this._checkBoxFourEyesPrinciple.Text = "durchsetzen";
			this._checkBoxFourEyesPrinciple.UseVisualStyleBackColor = true;
			// 
			// LabelPartDialogPayoutAfterBooking
			// 
			this._labelPartDialogPayoutAfterBooking.AutoSize = true;
			this._labelPartDialogPayoutAfterBooking.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelPartDialogPayoutAfterBooking.Location = new System.Drawing.Point(0, 240);
			this._labelPartDialogPayoutAfterBooking.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelPartDialogPayoutAfterBooking.Name = "_labelPartDialogPayoutAfterBooking";
			this._labelPartDialogPayoutAfterBooking.Size = new System.Drawing.Size(140, 20);
			this._labelPartDialogPayoutAfterBooking.TabIndex = 19;
			this._labelPartDialogPayoutAfterBooking.Text = "nach Buchungserfassung:";
			this._labelPartDialogPayoutAfterBooking.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelTemplatePayoutReceipt
			// 
			this._labelTemplatePayoutReceipt.AutoSize = true;
			this._labelTemplatePayoutReceipt.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelTemplatePayoutReceipt.Location = new System.Drawing.Point(0, 216);
			this._labelTemplatePayoutReceipt.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelTemplatePayoutReceipt.Name = "_labelTemplatePayoutReceipt";
			this._labelTemplatePayoutReceipt.Size = new System.Drawing.Size(140, 20);
			this._labelTemplatePayoutReceipt.TabIndex = 17;
			this._labelTemplatePayoutReceipt.Text = "Druckvorlage:";
			this._labelTemplatePayoutReceipt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxTemplatePayoutReceipt
			// 
			this._comboBoxTemplatePayoutReceipt.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.Near};
			this._comboBoxTemplatePayoutReceipt.Captions = new string[] {
        "Druckvorlagen"};
			this._comboBoxTemplatePayoutReceipt.DisplayLimit = 0;
			this._comboBoxTemplatePayoutReceipt.Dock = System.Windows.Forms.DockStyle.Fill;
			this._comboBoxTemplatePayoutReceipt.Location = new System.Drawing.Point(140, 216);
			this._comboBoxTemplatePayoutReceipt.Margin = new System.Windows.Forms.Padding(0);
			this._comboBoxTemplatePayoutReceipt.Name = "_comboBoxTemplatePayoutReceipt";
			this._comboBoxTemplatePayoutReceipt.SelectedIndex = -1;
			this._comboBoxTemplatePayoutReceipt.Size = new System.Drawing.Size(490, 24);
			this._comboBoxTemplatePayoutReceipt.TabIndex = 18;
			this._comboBoxTemplatePayoutReceipt.Widths = new int[] {
        100};
			// 
			// LabelTemplateAcceptanceReceipt
			// 
			this._labelTemplateAcceptanceReceipt.AutoSize = true;
			this._labelTemplateAcceptanceReceipt.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelTemplateAcceptanceReceipt.Location = new System.Drawing.Point(0, 288);
			this._labelTemplateAcceptanceReceipt.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelTemplateAcceptanceReceipt.Name = "_labelTemplateAcceptanceReceipt";
			this._labelTemplateAcceptanceReceipt.Size = new System.Drawing.Size(140, 20);
			this._labelTemplateAcceptanceReceipt.TabIndex = 22;
			this._labelTemplateAcceptanceReceipt.Text = "Druckvorlage:";
			this._labelTemplateAcceptanceReceipt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ComboBoxTemplateAcceptanceReceipt
			// 
			this._comboBoxTemplateAcceptanceReceipt.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.Near};
			this._comboBoxTemplateAcceptanceReceipt.Captions = new string[] {
        "Druckvorlagen"};
			this._comboBoxTemplateAcceptanceReceipt.DisplayLimit = 0;
			this._comboBoxTemplateAcceptanceReceipt.Dock = System.Windows.Forms.DockStyle.Fill;
			this._comboBoxTemplateAcceptanceReceipt.Location = new System.Drawing.Point(140, 288);
			this._comboBoxTemplateAcceptanceReceipt.Margin = new System.Windows.Forms.Padding(0);
			this._comboBoxTemplateAcceptanceReceipt.Name = "_comboBoxTemplateAcceptanceReceipt";
			this._comboBoxTemplateAcceptanceReceipt.SelectedIndex = -1;
			this._comboBoxTemplateAcceptanceReceipt.Size = new System.Drawing.Size(490, 24);
			this._comboBoxTemplateAcceptanceReceipt.TabIndex = 23;
			this._comboBoxTemplateAcceptanceReceipt.Widths = new int[] {
        100};
			// 
			// LabelPartDialogAcceptanceAfterBooking
			// 
			this._labelPartDialogAcceptanceAfterBooking.AutoSize = true;
			this._labelPartDialogAcceptanceAfterBooking.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelPartDialogAcceptanceAfterBooking.Location = new System.Drawing.Point(0, 312);
			this._labelPartDialogAcceptanceAfterBooking.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelPartDialogAcceptanceAfterBooking.Name = "_labelPartDialogAcceptanceAfterBooking";
			this._labelPartDialogAcceptanceAfterBooking.Size = new System.Drawing.Size(140, 20);
			this._labelPartDialogAcceptanceAfterBooking.TabIndex = 24;
			this._labelPartDialogAcceptanceAfterBooking.Text = "nach Buchungserfassung:";
			this._labelPartDialogAcceptanceAfterBooking.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelPartDialogEditInstruction
			// 
			this._labelPartDialogEditInstruction.AutoSize = true;
			this._labelPartDialogEditInstruction.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelPartDialogEditInstruction.Location = new System.Drawing.Point(0, 168);
			this._labelPartDialogEditInstruction.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._labelPartDialogEditInstruction.Name = "_labelPartDialogEditInstruction";
			this._labelPartDialogEditInstruction.Size = new System.Drawing.Size(140, 20);
			this._labelPartDialogEditInstruction.TabIndex = 12;
			this._labelPartDialogEditInstruction.Text = "nach Buchungserfassung:";
			this._labelPartDialogEditInstruction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ControlEditPaymentSetting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Detail;
			this.Controls.Add(this._tableLayoutPanel);
			this.LabelWidth = 140;
			this.Name = "ControlEditPaymentSetting";
			this.Size = new System.Drawing.Size(630, 367);
			this._tableLayoutPanel.ResumeLayout(false);
			this._tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion Destructor
	}
}
