using BellaZo.MelnoFen.Lib;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Finanzamt.ZM
{
	public sealed partial class FormZM
	{
		/// <summary>Required designer variable.</summary>
		private IContainer components = null;

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			_panelTop = new Panel();
			panel3 = new Panel();
			_groupBox = new GroupBox();
			label1 = new Label();
			_buttonSonstige = new Button();
			_buttonWarenlieferungen = new Button();
			_labelMandatoryClient = new Label();
			_comboBoxMandatoryClient = new ComboBoxVisibleUniqueObjectExtended();
			_panelRight = new Panel();
			_panelPeriod = new Panel();
			_controlPeriodPicker = new ControlPeriodPicker();
			_panelButtons = new Panel();
			_listView = new ListView();
			_columnHeaderNr = new ColumnHeader();
			_columnHeaderAccountNumber = new ColumnHeader();
			_columnHeaderAccountName = new ColumnHeader();
			_columnHeaderLaenderkennzeichen = new ColumnHeader();
			_columnHeaderUStIdNr = new ColumnHeader();
			_columnHeaderBemessungsgrundlage = new ColumnHeader();
			columnHeader1 = new ColumnHeader();
			panel1 = new Panel();
			_flowLayoutPanel = new FlowLayoutPanel();
			_buttonExecute = new Button();
			_buttonExport = new Button();
			_buttonPrint = new Button();
			_panelTop.SuspendLayout();
			panel3.SuspendLayout();
			_groupBox.SuspendLayout();
			_panelRight.SuspendLayout();
			_panelPeriod.SuspendLayout();
			_panelButtons.SuspendLayout();
			panel1.SuspendLayout();
			_flowLayoutPanel.SuspendLayout();
			SuspendLayout();
			// 
			// _panelTop
			// 
			_panelTop.Controls.Add(panel3);
			_panelTop.Controls.Add(_panelRight);
			_panelTop.Dock = DockStyle.Top;
			_panelTop.Location = new Point(0, 0);
			_panelTop.Name = "_panelTop";
			_panelTop.Size = new Size(915, 136);
			_panelTop.TabIndex = 6;
			// 
			// panel3
			// 
			panel3.Controls.Add(_groupBox);
			panel3.Dock = DockStyle.Fill;
			panel3.Location = new Point(0, 0);
			panel3.Name = "panel3";
			panel3.Padding = new Padding(8, 8, 0, 40);
			panel3.Size = new Size(600, 136);
			panel3.TabIndex = 0;
			// 
			// _groupBox
			// 
			_groupBox.Controls.Add(label1);
			_groupBox.Controls.Add(_buttonSonstige);
			_groupBox.Controls.Add(_buttonWarenlieferungen);
			_groupBox.Controls.Add(_labelMandatoryClient);
			_groupBox.Controls.Add(_comboBoxMandatoryClient);
			_groupBox.Dock = DockStyle.Fill;
			_groupBox.Location = new Point(8, 8);
			_groupBox.Name = "_groupBox";
			_groupBox.Size = new Size(592, 88);
			_groupBox.TabIndex = 0;
			_groupBox.TabStop = false;
			_groupBox.Text = "Einstellungen";
			// 
			// label1
			// 
			label1.ImeMode = ImeMode.NoControl;
			label1.Location = new Point(8, 24 + 26);
			label1.Margin = new Padding(0);
			label1.Name = "label1";
			label1.Size = new Size(104, 24);
			label1.TabIndex = 2;
			label1.Text = "&Prozentsatzkonten:";
			label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _buttonSonstige
			// 
			_buttonSonstige.Location = new Point(238, 24 + 27);
			_buttonSonstige.Name = "_buttonSonstige";
			_buttonSonstige.Size = new Size(116, 24);
			_buttonSonstige.TabIndex = 4;
			_buttonSonstige.Text = "Sonstige Leistungen";
			_buttonSonstige.UseVisualStyleBackColor = true;
			_buttonSonstige.Click += _buttonSonstige_Click;
			// 
			// _buttonWarenlieferungen
			// 
			_buttonWarenlieferungen.Location = new Point(112, 24 + 27);
			_buttonWarenlieferungen.Name = "_buttonWarenlieferungen";
			_buttonWarenlieferungen.Size = new Size(116, 24);
			_buttonWarenlieferungen.TabIndex = 3;
			_buttonWarenlieferungen.Text = "Warenlieferungen";
			_buttonWarenlieferungen.UseVisualStyleBackColor = true;
			_buttonWarenlieferungen.Click += _buttonWarenlieferung_Click;
			// 
			// _labelMandatoryClient
			// 
			_labelMandatoryClient.ImeMode = ImeMode.NoControl;
			_labelMandatoryClient.Location = new Point(8, 24);
			_labelMandatoryClient.Margin = new Padding(0);
			_labelMandatoryClient.Name = "_labelMandatoryClient";
			_labelMandatoryClient.Size = new Size(104, 24);
			_labelMandatoryClient.TabIndex = 0;
			_labelMandatoryClient.Text = "&Mandant:";
			_labelMandatoryClient.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _comboBoxMandatoryClient
			// 
			_comboBoxMandatoryClient.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
			_comboBoxMandatoryClient.Location = new Point(112, 24);
			_comboBoxMandatoryClient.Margin = new Padding(0);
			_comboBoxMandatoryClient.MinDropDownWidth = 200;
			_comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
			_comboBoxMandatoryClient.SelectedIndex = -1;
			_comboBoxMandatoryClient.Size = new Size(472, 24);
			_comboBoxMandatoryClient.TabIndex = 1;
			_comboBoxMandatoryClient.SelectedChanged += _comboBoxMandatoryClient_SelectedChanged;
			// 
			// _panelRight
			// 
			_panelRight.Controls.Add(_panelPeriod);
			_panelRight.Controls.Add(_panelButtons);
			_panelRight.Dock = DockStyle.Right;
			_panelRight.Location = new Point(600, 0);
			_panelRight.Name = "_panelRight";
			_panelRight.Size = new Size(315, 136);
			_panelRight.TabIndex = 9;
			// 
			// _panelPeriod
			// 
			_panelPeriod.Controls.Add(_controlPeriodPicker);
			_panelPeriod.Dock = DockStyle.Fill;
			_panelPeriod.Location = new Point(0, 0);
			_panelPeriod.Name = "_panelPeriod";
			_panelPeriod.Padding = new Padding(8, 8, 4, 0);
			_panelPeriod.Size = new Size(315, 96);
			_panelPeriod.TabIndex = 11;
			// 
			// _controlPeriodPicker
			// 
			_controlPeriodPicker.AutoScroll = true;
			_controlPeriodPicker.AutoSelect = true;
			_controlPeriodPicker.Begin = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			_controlPeriodPicker.Dock = DockStyle.Fill;
			_controlPeriodPicker.End = new System.DateTime(2006, 12, 31, 0, 0, 0, 0);
			_controlPeriodPicker.Location = new Point(8, 8);
			_controlPeriodPicker.Name = "_controlPeriodPicker";
			_controlPeriodPicker.Size = new Size(303, 88);
			_controlPeriodPicker.TabIndex = 5;
			_controlPeriodPicker.Changed += _controlPeriodPicker_Changed;
			// 
			// _panelButtons
			// 
			_panelButtons.Controls.Add(_flowLayoutPanel);
			_panelButtons.Dock = DockStyle.Bottom;
			_panelButtons.Location = new Point(0, 96);
			_panelButtons.Name = "_panelButtons";
			_panelButtons.Padding = new Padding(0, 4, 4, 4);
			_panelButtons.Size = new Size(315, 40);
			_panelButtons.TabIndex = 10;
			// 
			// _listView
			// 
			_listView.Columns.AddRange(new ColumnHeader[] { _columnHeaderNr, _columnHeaderAccountNumber, _columnHeaderAccountName, _columnHeaderLaenderkennzeichen, _columnHeaderUStIdNr, _columnHeaderBemessungsgrundlage, columnHeader1 });
			_listView.Dock = DockStyle.Fill;
			_listView.FullRowSelect = true;
			_listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			_listView.Location = new Point(8, 0);
			_listView.Name = "_listView";
			_listView.Size = new Size(899, 407);
			_listView.TabIndex = 7;
			_listView.UseCompatibleStateImageBehavior = false;
			_listView.View = View.Details;
			// 
			// _columnHeaderNr
			// 
			_columnHeaderNr.Text = "Zeile";
			_columnHeaderNr.Width = 50;
			// 
			// _columnHeaderAccountNumber
			// 
			_columnHeaderAccountNumber.Text = "Konto-Nr.";
			_columnHeaderAccountNumber.Width = 85;
			// 
			// _columnHeaderAccountName
			// 
			_columnHeaderAccountName.Text = "Konto-Name";
			_columnHeaderAccountName.Width = 111;
			// 
			// _columnHeaderLaenderkennzeichen
			// 
			_columnHeaderLaenderkennzeichen.Text = "Länderkennzeichen";
			_columnHeaderLaenderkennzeichen.Width = 120;
			// 
			// _columnHeaderUStIdNr
			// 
			_columnHeaderUStIdNr.Text = "USt-ID-Nr.";
			_columnHeaderUStIdNr.Width = 100;
			// 
			// _columnHeaderBemessungsgrundlage
			// 
			_columnHeaderBemessungsgrundlage.Text = "Bemessungsgrundlage";
			_columnHeaderBemessungsgrundlage.TextAlign = HorizontalAlignment.Right;
			_columnHeaderBemessungsgrundlage.Width = 120;
			// 
			// columnHeader1
			// 
			columnHeader1.Text = Properties.Resources.Description;
			// 
			// panel1
			// 
			panel1.Controls.Add(_listView);
			panel1.Dock = DockStyle.Fill;
			panel1.Location = new Point(0, 136);
			panel1.Name = "panel1";
			panel1.Padding = new Padding(8, 0, 8, 8);
			panel1.Size = new Size(915, 415);
			panel1.TabIndex = 8;
			// 
			// _flowLayoutPanel
			// 
			_flowLayoutPanel.Controls.Add(_buttonExecute);
			_flowLayoutPanel.Controls.Add(_buttonExport);
			_flowLayoutPanel.Controls.Add(_buttonPrint);
			_flowLayoutPanel.Dock = DockStyle.Fill;
			_flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
			_flowLayoutPanel.Location = new Point(0, 4);
			_flowLayoutPanel.Name = "_flowLayoutPanel";
			_flowLayoutPanel.Size = new Size(311, 32);
			_flowLayoutPanel.TabIndex = 1;
			// 
			// _buttonExecute
			// 
			_buttonExecute.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_buttonExecute.FlatStyle = FlatStyle.System;
			_buttonExecute.Location = new Point(212, 3);
			_buttonExecute.Name = "_buttonExecute";
			_buttonExecute.Size = new Size(96, 24);
			_buttonExecute.TabIndex = 6;
			_buttonExecute.Text = "A&uswerten";
			_buttonExecute.Click += _buttonExecute_Click;
			// 
			// _buttonExport
			// 
			_buttonExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_buttonExport.FlatStyle = FlatStyle.System;
			_buttonExport.Location = new Point(110, 3);
			_buttonExport.Name = "_buttonExport";
			_buttonExport.Size = new Size(96, 24);
			_buttonExport.TabIndex = 8;
			_buttonExport.Text = "E&xportieren";
			_buttonExport.Click += _buttonExport_Click;
			// 
			// _buttonPrint
			// 
			_buttonPrint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_buttonPrint.FlatStyle = FlatStyle.System;
			_buttonPrint.Location = new Point(8, 3);
			_buttonPrint.Name = "_buttonPrint";
			_buttonPrint.Size = new Size(96, 24);
			_buttonPrint.TabIndex = 7;
			_buttonPrint.Text = "&Drucken";
			// 
			// FormZM
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(915, 573);
			Controls.Add(panel1);
			Controls.Add(_panelTop);
			Name = "FormZM";
			Text = "Zusammenfassende Meldung";
			Controls.SetChildIndex(_panelTop, 0);
			Controls.SetChildIndex(panel1, 0);
			_panelTop.ResumeLayout(false);
			panel3.ResumeLayout(false);
			_groupBox.ResumeLayout(false);
			_panelRight.ResumeLayout(false);
			_panelPeriod.ResumeLayout(false);
			_panelButtons.ResumeLayout(false);
			panel1.ResumeLayout(false);
			_flowLayoutPanel.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion Windows Form Designer generated code

		private Panel _panelTop;
		private Panel panel3;
		private GroupBox _groupBox;
		private Label _labelMandatoryClient;
		private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
		private Panel _panelRight;
		private Panel _panelPeriod;
		private ControlPeriodPicker _controlPeriodPicker;
		private Panel _panelButtons;
		private ListView _listView;
		private ColumnHeader _columnHeaderNr;
		private ColumnHeader _columnHeaderLaenderkennzeichen;
		private ColumnHeader _columnHeaderUStIdNr;
		private ColumnHeader _columnHeaderBemessungsgrundlage;
		private ColumnHeader columnHeader1;
		private Panel panel1;
		private Label label1;
		private Button _buttonSonstige;
		private Button _buttonWarenlieferungen;
		private ColumnHeader _columnHeaderAccountNumber;
		private ColumnHeader _columnHeaderAccountName;
		private FlowLayoutPanel _flowLayoutPanel;
		private Button _buttonExecute;
		private Button _buttonExport;
		private Button _buttonPrint;
	}
}
