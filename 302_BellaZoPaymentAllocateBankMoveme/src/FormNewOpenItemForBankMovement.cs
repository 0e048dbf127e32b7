/*
 * Shows a bank movement's purpose lines read-only and lets the user copy marked text into the
 * number, name and description of a new open item with Ctrl+Shift shortcuts. Purpose supplies the
 * text to pick from. The three OpenItem properties read and write straight through to one shared
 * number-name-description control. Every Changed event from that control re-runs UpdateCanAccept,
 * which allows accepting only once a number is present.
 */
using System;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.AllocateBankMovements.Properties;
namespace BellaZo.Payment.AllocateBankMovements {
	///	<summary>
	///	Dialog zum Anlegen eines Offenen Postens aus einer Bankbewegung.
	///	</summary>
	public class FormNewOpenItemForBankMovement : FormDialog {
		private System.Windows.Forms.GroupBox	_groupBoxOpenItem;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox _groupBoxPurpose;
		private System.Windows.Forms.Label _labelDescription;
		private System.Windows.Forms.RichTextBox _richTextBoxPurpose;
		/// <summary>
		/// Holds the number, name and description fields that the three OpenItem properties wrap.
		/// </summary>
		private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		///	<summary>
		///	Konstruktor
		///	</summary>
		public FormNewOpenItemForBankMovement() {
			this.InitializeComponent();
			// Re-checks acceptance whenever the control reports a change, whether typed or set by
			// a shortcut.
			this._controlNumberNameDescription.Changed += ControlNumberNameDescription_Changed;
			this.KeyDown += FormNewOpenItemForBankMovement_KeyDown;
			// Focuses the purpose box so marking text can start at once.
			_richTextBoxPurpose.Select();
		}

		///	<summary>
		///	Info über die Transaktion
		///	</summary>
		public string OpenItemDescription {
			get {
				return _controlNumberNameDescription.DisplayDescription;
			}
			set {
				_controlNumberNameDescription.DisplayDescription = value;
			}
		}

		///	<summary>
		///	Name vergeben für Offenen Posten
		///	</summary>
		public string OpenItemName {
			get {
				return _controlNumberNameDescription.DisplayName;
			}
			set {
				_controlNumberNameDescription.DisplayName = value;
			}
		}

		///	<summary>
		///	Nummer vergeben für Offenen Posten
		///	</summary>
		public string OpenItemNumber {
			get {
				return _controlNumberNameDescription.DisplayNumber;
			}
			set {
				_controlNumberNameDescription.DisplayNumber = value;
			}
		}
		
		///	<summary>
		///	Zweck-Zeilen
		///	</summary>
		public string[] Purpose {
			get {
				return _richTextBoxPurpose.Lines;
			}
			set {
				_richTextBoxPurpose.Lines = value;
			}
		}

		private void FormNewOpenItemForBankMovement_KeyDown(
		  Object sender,
		  KeyEventArgs e) {
			// KeyData includes the modifiers, so only the exact Ctrl+Shift+letter combination
			// matches; plain Ctrl+A falls through unhandled.
			switch (e.KeyData) {
			case	Keys.A	|	Keys.Control	|	Keys.Shift:
				SetOpenItemName();
				e.Handled = true;
				break;
			case Keys.B	|	Keys.Control | Keys.Shift:
				SetOpenItemDescription();
				e.Handled = true; 
				break;
			case Keys.N	|	Keys.Control	|	Keys.Shift:
				SetOpenItemNumber();
				e.Handled =	true;
				break;
			}
		}
		
		private void SetOpenItemDescription() {
			// The three Set methods differ only in target and in the value passed to LeftMax: 200
			// here, 100 for the name, 32 for the number. With nothing marked, SelectedText is
			// empty.
			OpenItemDescription	=
				_richTextBoxPurpose.SelectedText.RemoveLineFeeds().	LeftMax(200);
		}
		
		private void SetOpenItemName() {
			OpenItemName =
				_richTextBoxPurpose.SelectedText.RemoveLineFeeds().	LeftMax(100);
		}
		
		private void SetOpenItemNumber() {
			OpenItemNumber	=
				_richTextBoxPurpose.SelectedText.RemoveLineFeeds().	LeftMax(32);
		}
		
		///	<summary>
		///	Prüft die Eingabedaten auf Richtigkeit.
		///	</summary>
		protected override	void UpdateCanAccept() {
			// Only the number is required. An empty number gives the missing-number status, while
			// "4711" gives the acceptable status formatted with "4711".
			if (string.IsNullOrEmpty(OpenItemNumber)) {
				CanNotAccept(Resources.StatusNewOpenItemMissingNumber);
				return;
			}
			CanAccept(string.Format(Resources.StatusNewOpenItemAcceptable, OpenItemNumber));
		}

		private void ControlNumberNameDescription_Changed(object sender, EventArgs e) {
			UpdateCanAccept();
		}

		/// <summary>
		/// Bereinigung aller verwendeten Ressourcen.
		/// </summary>
		/// <param name="disposing">True wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing) {
			// The components are disposed only when disposing is true; base.Dispose runs in both
			// cases.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			this._groupBoxPurpose = new System.Windows.Forms.GroupBox();
			this._richTextBoxPurpose = new System.Windows.Forms.RichTextBox();
			this._labelDescription = new System.Windows.Forms.Label();
			this._groupBoxOpenItem = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
			this._panelContent.SuspendLayout();
			this._groupBoxPurpose.SuspendLayout();
			this._groupBoxOpenItem.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelButtons
			// 
			this._panelButtons.Location = new System.Drawing.Point(0, 343);
			this._panelButtons.Size = new System.Drawing.Size(704, 40);
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this._groupBoxPurpose);
			this._panelContent.Controls.Add(this._groupBoxOpenItem);
			this._panelContent.Size = new System.Drawing.Size(704, 343);
			// 
			// _groupBoxPurpose
			// 
			this._groupBoxPurpose.Controls.Add(this._richTextBoxPurpose);
			this._groupBoxPurpose.Controls.Add(this._labelDescription);
			this._groupBoxPurpose.Dock = System.Windows.Forms.DockStyle.Fill;
			this._groupBoxPurpose.Location = new System.Drawing.Point(8, 16);
			this._groupBoxPurpose.Name = "_groupBoxPurpose";
			this._groupBoxPurpose.Padding = new System.Windows.Forms.Padding(8);
			this._groupBoxPurpose.Size = new System.Drawing.Size(688, 218);
			this._groupBoxPurpose.TabIndex = 0;
			this._groupBoxPurpose.TabStop = false;
			this._groupBoxPurpose.Text = "Verwendungszweck";
			// 
			// _richTextBoxPurpose
			// 
			this._richTextBoxPurpose.BackColor = System.Drawing.SystemColors.Window;
			this._richTextBoxPurpose.Dock = System.Windows.Forms.DockStyle.Fill;
			this._richTextBoxPurpose.HideSelection = false;
			this._richTextBoxPurpose.Location = new System.Drawing.Point(8, 42);
			this._richTextBoxPurpose.Name = "_richTextBoxPurpose";
			this._richTextBoxPurpose.ReadOnly = true;
			this._richTextBoxPurpose.Size = new System.Drawing.Size(672, 168);
			this._richTextBoxPurpose.TabIndex = 1;
			this._richTextBoxPurpose.Text = "";
			// 
			// _labelDescription
			// 
			this._labelDescription.AutoSize = true;
			this._labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
			this._labelDescription.Location = new System.Drawing.Point(8, 21);
			this._labelDescription.Name = "_labelDescription";
			this._labelDescription.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this._labelDescription.Size = new System.Drawing.Size(606, 21);
			this._labelDescription.TabIndex = 0;
			this._labelDescription.Text = "Markieren Sie einen Teil des Verwendungszwecks: Ctrl+Shift+N -> Nummer, Ctrl+Shif" +
    "t+A -> Name, Ctrl+Shift+B -> Beschreibung";
			// 
			// _groupBoxOpenItem
			// 
			this._groupBoxOpenItem.Controls.Add(this.tableLayoutPanel1);
			this._groupBoxOpenItem.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._groupBoxOpenItem.Location = new System.Drawing.Point(8, 234);
			this._groupBoxOpenItem.Name = "_groupBoxOpenItem";
			this._groupBoxOpenItem.Padding = new System.Windows.Forms.Padding(8);
			this._groupBoxOpenItem.Size = new System.Drawing.Size(688, 101);
			this._groupBoxOpenItem.TabIndex = 1;
			this._groupBoxOpenItem.TabStop = false;
			this._groupBoxOpenItem.Text = "Offener Posten";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this._controlNumberNameDescription, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 21);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(672, 72);
			this.tableLayoutPanel1.TabIndex = 1;
			// 
			// _controlNumberNameDescription
			// 
			this._controlNumberNameDescription.AutoCreateMenuForContext = false;
			this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
			this.tableLayoutPanel1.SetColumnSpan(this._controlNumberNameDescription, 2);
			this._controlNumberNameDescription.ContextMain = null;
			this._controlNumberNameDescription.DefaultContextMenuStrip = null;
			this._controlNumberNameDescription.DescriptionMaxLength = 32767;
			this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlNumberNameDescription.LabelWidth = 112;
			this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
			this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
			this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
			this.tableLayoutPanel1.SetRowSpan(this._controlNumberNameDescription, 3);
			this._controlNumberNameDescription.Size = new System.Drawing.Size(672, 72);
			this._controlNumberNameDescription.TabIndex = 3;
			this._controlNumberNameDescription.UseEnterAsTab = false;
			// 
			// FormNewOpenItemForBankMovement
			// 
			this.AcceptOnEnter = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CanAcceptDialog = true;
			this.ClientSize = new System.Drawing.Size(704, 405);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimumSize = new System.Drawing.Size(720, 444);
			this.Name = "FormNewOpenItemForBankMovement";
			this.Text = "Neuen Offenen Posten anlegen";
			this._panelContent.ResumeLayout(false);
			this._groupBoxPurpose.ResumeLayout(false);
			this._groupBoxPurpose.PerformLayout();
			this._groupBoxOpenItem.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
