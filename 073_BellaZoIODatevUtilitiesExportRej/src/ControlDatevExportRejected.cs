/*
 * A WinForms control that lets the user pick an earlier export protocol, load its exported
 * book-stack rows into a checkable list, and request that either all rows or only the checked rows
 * be rejected. Choosing a protocol clears the list and, after a yes/no prompt, raises
 * DemandGetExportedData. The host then supplies rows and already-rejected tags through the Add
 * overloads, which pre-check the matching rows. The control also serves as the list's cell
 * formatter, and the reject button's enabled state follows the radio buttons and the checked rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

using static BellaZo.IO.Datev.Utilities.ExportRejected.PluginControlDatevExportRejected;

namespace BellaZo.IO.Datev.Utilities.ExportRejected {

	public class ControlDatevExportRejected : ControlStandard, ICustomFormatter {
		IContainer components;
		FlowLayoutPanel _flowLayoutPanel;
		Button _buttonReject;
		TableLayoutPanel _tableLayoutPanel;
		Label _labelLimitation;
		Label _labelExport;
		Label _labelSelection;
		RadioButton _radioButtonComplete;
		RadioButton _radioButtonSelection;
		ComboBoxVisibleUniqueObject _comboBoxExports;
		ControlList _controlListExportedRows;

		readonly List<Tag<AccountingCircle>> _tagsRejected = new List<Tag<AccountingCircle>>();
		/// <summary>
		/// Format is called once per cell, so these two fields track the row being formatted. The
		/// reset runs only on that row's first cell: for row 5 the first call sets the flag true,
		/// and later calls for row 5 set it false.
		/// </summary>
		bool _notDoneResetAccountingSideAndAmountInversion = true;
		int _currentRowNumber = -1;
		const char _checkSymbol = '✓';

		public event EventHandler<TypedEventArgs<IIOProtocol>> DemandGetExportedData;
		public event EventHandler DemandReject;
		public bool RejectComplete => !RejectSelection;
		public bool RejectSelection => _radioButtonSelection.Checked;
		public IIOProtocol SelectedProtocol => _comboBoxExports.Selected as IIOProtocol;
		/// <summary>
		/// Only checked rows that are IIORowDatevBookStack are returned; other checked objects are
		/// ignored.
		/// </summary>
		public IEnumerable<IIORowDatevBookStack> SelectedToReject => _controlListExportedRows.GetChecked().OfType<IIORowDatevBookStack>();

		public ControlDatevExportRejected() {
			InitializeComponent();

			_controlListExportedRows.Formatter = this;
			// Sorts the first column by the numeric RowNumber rather than by its displayed text.
			_controlListExportedRows.SetComparer(_controlListExportedRows.ColumnNames[0], new SimpleRowNumberComparer());
		}
		public void Add(IIOProtocol[] protocols) {
			// Re-enters itself on the UI thread when called from another thread; protocols are
			// listed oldest first by TimeCreation.
			if (InvokeRequired) { Invoke(new MethodInvoker(() => { this.Add(protocols); })); return; }
			Condition.ArgumentIsNotNull(protocols, nameof(protocols));
			_comboBoxExports.Add(protocols.OrderBy(p => p.TimeCreation));
		}
		public void Add(IIORowDatevBookStack[] exportedRows) {
			Condition.ArgumentIsNotNull(exportedRows, nameof(exportedRows));
			// Replaces the list contents rather than appending, so earlier checks are lost.
			_controlListExportedRows.Clear();
			_controlListExportedRows.AddRange(exportedRows);
		}
		public void Add(Tag<AccountingCircle>[] rejected) {
			_tagsRejected.Clear();
			_tagsRejected.AddRange(rejected);
			// Must run after the rows are added, because matching is done against the values
			// currently in the list.
			_controlListExportedRows.SetChecked(GetAlreadyRejected(rejected).ToArray());
		}
		public string Format(string format, object arg, IFormatProvider formatProvider) {
			var row = (IIORowDatevBookStack)arg;
			if (_currentRowNumber != row.RowNumber) {
				_notDoneResetAccountingSideAndAmountInversion = true;
				_currentRowNumber = (int)row.RowNumber;
			}
			else _notDoneResetAccountingSideAndAmountInversion = false;

			if (row.IsGeneralReversalAffair && _notDoneResetAccountingSideAndAmountInversion) row.ResetAccountingSideAndAmountInversion();

			// The displayed row number is RowNumber plus 2, so RowNumber 0 shows as "2".
			if (format == _controlListExportedRows.ColumnNames[0]) return (row.RowNumber + 2u).ToString();
			if (format == _controlListExportedRows.ColumnNames[1]) return row.BellaZoIdentity.ToString();
			if (format == _controlListExportedRows.ColumnNames[2]) return row.Amount.ToString("N2");
			if (format == _controlListExportedRows.ColumnNames[3]) return row.AccountingSide.ToStringShort();
			if (format == _controlListExportedRows.ColumnNames[4]) return row.TagCurrency;
			if (format == _controlListExportedRows.ColumnNames[5]) return row.Account.Number;
			if (format == _controlListExportedRows.ColumnNames[6]) return row.AccountContra.Number;
			if (format == _controlListExportedRows.ColumnNames[7]) return row.AccountingKeyTransmitted;
			if (format == _controlListExportedRows.ColumnNames[8]) return row.AccountingDate.ToShortDateString();
			if (format == _controlListExportedRows.ColumnNames[9]) return row.DocumentNumber;
			if (format == _controlListExportedRows.ColumnNames[10]) return row.BookingText;
			if (format == _controlListExportedRows.ColumnNames[11]) return row.HasCostCenter ? row.AccountCostCenter.Number : string.Empty;
			if (format == _controlListExportedRows.ColumnNames[12]) return row.HasCostObject ? row.AccountCostObject.Number : string.Empty;
			if (format == _controlListExportedRows.ColumnNames[13]) return row.IsGeneralReversalAffair ? _checkSymbol.ToString() : string.Empty;

			return string.Empty;
		}
		public void LockControl() {
		}
		public void SetAllUnchecked() {
			_controlListExportedRows.SetChecked(new IIORowDatevBookStack[0]);
		}
		public void SetTextForComboboxExports(string text) {
			if (InvokeRequired) { Invoke(new MethodInvoker(() => { this.SetTextForComboboxExports(text); })); return; }
			_comboBoxExports.Text = text;
		}
		public void UnLockControl() {
		}

		void ButtonReject_Click(object sender, EventArgs e) {
			OnDemandReject();
		}
		void ComboBoxExports_SelectedChanged(object sender, EventArgs e) {
			_controlListExportedRows.Clear();
			// The list is cleared before the prompt, so stale rows are gone even when no protocol
			// is selected or the user answers No.
			if (SelectedProtocol != null && MessageBox.Show(Properties.Resources.QuestionTextGetExportedData, Properties.Resources.CaptionRejectedFromBookStack, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
				OnDemandGetExportedData();
			}
		}
		void ControlListExportedRows_Changed(object sender, EventArgs e) {
			// In selection mode the button needs at least one checked row; in complete mode it is
			// enabled only while nothing is checked.
			if (_radioButtonSelection.Checked) _buttonReject.Enabled = _controlListExportedRows.GetChecked().OfType<IIORowDatevBookStack>().Any();
			else _buttonReject.Enabled = _controlListExportedRows.GetChecked().OfType<IIORowDatevBookStack>().None();

		}
		IEnumerable<IIORowDatevBookStack> GetAlreadyRejected(Tag<AccountingCircle>[] rejected) {
			// ToDictionary throws if two tags share the same Target.
			var dictRejected = rejected.ToDictionary(t => t.Target, t => GetRejectedJournalNumbers(t.Value));
			var bookStackRows = _controlListExportedRows.GetValues<IIORowDatevBookStack>().ToArray();
			foreach (var pair in dictRejected) {
				var rows = bookStackRows.Where(r => pair.Value.Contains((uint)r.BellaZoIdentity)).ToArray();
				// A tag yields a row only when exactly one row's identity is in its journal
				// numbers; zero or several matches yield nothing.
				if (rows.IsSingle()) yield return rows.Single();
			}
		}
		void Limitation_CheckedChanged(object sender, EventArgs e) {
			var radioButton = (RadioButton)sender;
			// CheckedChanged fires for both radio buttons on every switch, so only the button
			// becoming checked is handled.
			if (radioButton.Checked) {
				// The list can be edited only in selection mode. Complete mode clears all checks
				// and enables the button, while selection mode disables it until a row is checked.
				_controlListExportedRows.Enabled = radioButton == _radioButtonSelection;
				if (_radioButtonComplete.Checked) SetAllUnchecked();
				_buttonReject.Enabled = radioButton == _radioButtonComplete;
			}
		}
		void OnDemandGetExportedData() {
			DemandGetExportedData?.Invoke(this, new TypedEventArgs<IIOProtocol>(SelectedProtocol));
		}
		void OnDemandReject() {
			DemandReject?.Invoke(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}
		void InitializeComponent() {
			components = new Container();
			_flowLayoutPanel = new FlowLayoutPanel();
			_buttonReject = new Button();
			_tableLayoutPanel = new TableLayoutPanel();
			_labelSelection = new Label();
			_radioButtonComplete = new RadioButton();
			_labelLimitation = new Label();
			_labelExport = new Label();
			_radioButtonSelection = new RadioButton();
			_comboBoxExports = new ComboBoxVisibleUniqueObject();
			_controlListExportedRows = new ControlList();
			_flowLayoutPanel.SuspendLayout();
			_tableLayoutPanel.SuspendLayout();
			SuspendLayout();
			// _flowLayoutPanel
			_flowLayoutPanel.Controls.Add(_buttonReject);
			_flowLayoutPanel.Dock = DockStyle.Bottom;
			_flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
			_flowLayoutPanel.Location = new Point(0, 377);
			_flowLayoutPanel.Name = "_flowLayoutPanel";
			_flowLayoutPanel.Padding = new Padding(0, 8, 8, 8);
			_flowLayoutPanel.Size = new Size(872, 46);
			_flowLayoutPanel.TabIndex = 4;
			// _buttonReject
			_buttonReject.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_buttonReject.Enabled = false;
			_buttonReject.Location = new Point(765, 11);
			_buttonReject.Name = "_buttonReject";
			_buttonReject.Size = new Size(96, 24);
			_buttonReject.TabIndex = 0;
			_buttonReject.Text = "Zurücknehmen";
			_buttonReject.UseVisualStyleBackColor = true;
			_buttonReject.Click += ButtonReject_Click;
			// _tableLayoutPanel
			_tableLayoutPanel.ColumnCount = 5;
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 172F));
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 416F));
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tableLayoutPanel.Controls.Add(_labelSelection, 0, 3);
			_tableLayoutPanel.Controls.Add(_radioButtonComplete, 2, 2);
			_tableLayoutPanel.Controls.Add(_labelLimitation, 0, 2);
			_tableLayoutPanel.Controls.Add(_labelExport, 0, 0);
			_tableLayoutPanel.Controls.Add(_radioButtonSelection, 1, 2);
			_tableLayoutPanel.Controls.Add(_comboBoxExports, 1, 0);
			_tableLayoutPanel.Controls.Add(_controlListExportedRows, 1, 3);
			_tableLayoutPanel.Dock = DockStyle.Fill;
			_tableLayoutPanel.Location = new Point(0, 0);
			_tableLayoutPanel.Name = "_tableLayoutPanel";
			_tableLayoutPanel.RowCount = 5;
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			_tableLayoutPanel.Size = new Size(872, 377);
			_tableLayoutPanel.TabIndex = 5;
			// _labelSelection
			_labelSelection.AutoSize = true;
			_labelSelection.Dock = DockStyle.Fill;
			_labelSelection.Location = new Point(4, 72);
			_labelSelection.Margin = new Padding(4, 0, 0, 2);
			_labelSelection.Name = "_labelSelection";
			_labelSelection.Size = new Size(100, 22);
			_labelSelection.TabIndex = 5;
			_labelSelection.Text = "Auswahl:";
			_labelSelection.TextAlign = ContentAlignment.MiddleLeft;
			// _radioButtonComplete
			_radioButtonComplete.AutoSize = true;
			_radioButtonComplete.Dock = DockStyle.Fill;
			_radioButtonComplete.Location = new Point(207, 51);
			_radioButtonComplete.Name = "_radioButtonComplete";
			_radioButtonComplete.Size = new Size(166, 18);
			_radioButtonComplete.TabIndex = 4;
			_radioButtonComplete.Text = "vollständig";
			_radioButtonComplete.UseVisualStyleBackColor = true;
			_radioButtonComplete.CheckedChanged += Limitation_CheckedChanged;
			// _labelLimitation
			_labelLimitation.AutoSize = true;
			_labelLimitation.Dock = DockStyle.Fill;
			_labelLimitation.Location = new Point(4, 48);
			_labelLimitation.Margin = new Padding(4, 0, 0, 2);
			_labelLimitation.Name = "_labelLimitation";
			_labelLimitation.Size = new Size(100, 22);
			_labelLimitation.TabIndex = 1;
			_labelLimitation.Text = "Bereich:";
			_labelLimitation.TextAlign = ContentAlignment.MiddleLeft;
			// _labelExport
			_labelExport.AutoSize = true;
			_labelExport.Dock = DockStyle.Fill;
			_labelExport.Location = new Point(4, 0);
			_labelExport.Margin = new Padding(4, 0, 0, 2);
			_labelExport.Name = "_labelExport";
			_labelExport.Size = new Size(100, 22);
			_labelExport.TabIndex = 0;
			_labelExport.Text = "Export:";
			_labelExport.TextAlign = ContentAlignment.MiddleLeft;
			// _radioButtonSelection
			_radioButtonSelection.AutoSize = true;
			_radioButtonSelection.Checked = true;
			_radioButtonSelection.Dock = DockStyle.Fill;
			_radioButtonSelection.Location = new Point(107, 51);
			_radioButtonSelection.Name = "_radioButtonSelection";
			_radioButtonSelection.Size = new Size(94, 18);
			_radioButtonSelection.TabIndex = 3;
			_radioButtonSelection.TabStop = true;
			_radioButtonSelection.Text = "Auswahl";
			_radioButtonSelection.UseVisualStyleBackColor = true;
			_radioButtonSelection.CheckedChanged += Limitation_CheckedChanged;
			// _comboBoxExports
			_comboBoxExports.Captions = new string[] { "Nummer", "Name" };
			_tableLayoutPanel.SetColumnSpan(_comboBoxExports, 2);
			_comboBoxExports.Dock = DockStyle.Fill;
			_comboBoxExports.DropDownWidth = 618;
			_comboBoxExports.Location = new Point(107, 3);
			_comboBoxExports.Margin = new Padding(3, 3, 3, 0);
			_comboBoxExports.Name = "_comboBoxExports";
			_comboBoxExports.SelectedIndex = -1;
			_comboBoxExports.Size = new Size(266, 21);
			_comboBoxExports.TabIndex = 6;
			_comboBoxExports.WidthColumnNumber = 200;
			_comboBoxExports.SelectedChanged += ComboBoxExports_SelectedChanged;
			// _controlListExportedRows
			_controlListExportedRows.AllowSort = true;
			_controlListExportedRows.CheckBoxes = true;
			_controlListExportedRows.ColumnAlignments = new HorizontalAlignment[14];
			_controlListExportedRows.ColumnCaptions = new string[] { "Zeile", "BellaZo-Journalnummer", "Umsatz", "S- / H-Kennzeichen", "WKZ", "Konto", "Gegenkonto", "BU-Schlüssel", "Datum", "Belegfeld 1", "Buchungstext", "Kost 1", "Kost 2", "Storno" };
			_controlListExportedRows.ColumnCount = 14;
			_controlListExportedRows.ColumnFormats = new string[] { "colRowNumber", "colBellaZoJournal", "colAmount", "colTagDebitCredit", "colCurrency", "colAccount", "colAccountContra", "colAccountingKey", "colDocumentDate", "colDocumentField1", "colBookingText", "colCost1", "colCost2", "colCancelation" };
			_controlListExportedRows.ColumnNames = new string[] { "colRowNumber", "colBellaZoJournal", "colAmount", "colTagDebitCredit", "colCurrency", "colAccount", "colAccountContra", "colAccountingKey", "colDocumentDate", "colDocumentField1", "colBookingText", "colCost1", "colCost2", "colCancelation" };
			_tableLayoutPanel.SetColumnSpan(_controlListExportedRows, 4);
			_controlListExportedRows.ColumnWidths = new int[] { 60, 124, 60, 60, 60, 60, 80, 80, 70, 120, 240, 60, 60, 60 };
			_controlListExportedRows.ContextMain = null;
			_controlListExportedRows.DefaultContextMenuStrip = null;
			_controlListExportedRows.Dock = DockStyle.Fill;
			_controlListExportedRows.Formatter = null;
			_controlListExportedRows.ImageList = null;
			_controlListExportedRows.Location = new Point(107, 75);
			_controlListExportedRows.Name = "_controlListExportedRows";
			_controlListExportedRows.OrderingColumn = "colRowNumber";
			_tableLayoutPanel.SetRowSpan(_controlListExportedRows, 2);
			_controlListExportedRows.Selected = null;
			_controlListExportedRows.Size = new Size(762, 299);
			_controlListExportedRows.TabIndex = 7;
			_controlListExportedRows.Changed += ControlListExportedRows_Changed;
			// ControlDatevExportRejected
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_tableLayoutPanel);
			Controls.Add(_flowLayoutPanel);
			Name = "ControlDatevExportRejected";
			Size = new Size(872, 423);
			_flowLayoutPanel.ResumeLayout(false);
			_tableLayoutPanel.ResumeLayout(false);
			_tableLayoutPanel.PerformLayout();
			ResumeLayout(false);
		}
	}
	/// <summary>
	/// Orders rows by RowNumber and throws ArgumentException if either argument is not an
	/// IIORowDatev.
	/// </summary>
	public class SimpleRowNumberComparer : System.Collections.IComparer {
		public int Compare(object x, object y) {
			var rowX = x as IIORowDatev;
			var rowY = y as IIORowDatev;
			if (rowX == null || rowY == null) throw new ArgumentException("Not supported type for x or y ");
			return rowX.RowNumber.CompareTo(rowY.RowNumber);
		}
	}
}
