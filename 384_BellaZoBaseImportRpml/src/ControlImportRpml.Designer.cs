using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ImportRpml
{

    partial class ControlImportRpml
    {

        private IContainer components = null;
        private TextBox _textBoxMemo;
        private Label _labelMemo;
        private TableLayoutPanel _tableLayoutPanel;
        private ControlSelectTemplateOrOverride _controlSelectTemplateOrOverrideMemo;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessment;
        private ControlSelectTemplateOrOverride _controlSelectTemplateOrOverrideAssessment;
        private Label _labelAssessment;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private Label _labelMandatoryClient;
        private ControlSelectTemplateOrOverride _controlSelectTemplateOrOverrideMandatoryClient;
        private TextBox _textBoxAccountingText;
        private ControlSelectTemplateOrOverride _controlSelectTemplateOrOverrideAccountingText;
        private Label _labelAccountingText;
        private ControlSelectTemplateOrOverride _controlSelectTemplateOrOverrideDocumentNumber;
        private Label _labelDocumentNumber;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxDocumentType;
        private ControlSelectTemplateOrOverride _controlSelectTemplateOrOverrideDocumentType;
        private Label _labelDocumentType;
        private DateTimePicker _dateTimePickerDocumentDate;
        private ControlSelectTemplateOrOverride _controlSelectTemplateOrOverrideDocumentDate;
        private Label _labelDocumentDate;
        private ControlSelectTemplateOrOverride _controlSelectTemplateOrOverrideAccountingDate;
        private Label _labelAccountingDate;
        private DateTimePicker _dateTimePickerAccountingDate;
        private TextBox _textBoxDocumentNumber;
        private CheckBox _checkBoxDraft;
    
        protected override void Dispose(bool disposing)
        {

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._textBoxMemo = new System.Windows.Forms.TextBox();
            this._labelMemo = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._textBoxAccountingText = new System.Windows.Forms.TextBox();
            this._labelAccountingText = new System.Windows.Forms.Label();
            this._labelDocumentNumber = new System.Windows.Forms.Label();
            this._comboBoxDocumentType = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelDocumentType = new System.Windows.Forms.Label();
            this._dateTimePickerDocumentDate = new System.Windows.Forms.DateTimePicker();
            this._labelDocumentDate = new System.Windows.Forms.Label();
            this._labelAccountingDate = new System.Windows.Forms.Label();
            this._comboBoxAssessment = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAssessment = new System.Windows.Forms.Label();
            this._comboBoxMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelMandatoryClient = new System.Windows.Forms.Label();
            this._dateTimePickerAccountingDate = new System.Windows.Forms.DateTimePicker();
            this._textBoxDocumentNumber = new System.Windows.Forms.TextBox();
            this._checkBoxDraft = new System.Windows.Forms.CheckBox();
            this._controlSelectTemplateOrOverrideAccountingText = new ControlSelectTemplateOrOverride();
            this._controlSelectTemplateOrOverrideDocumentNumber = new ControlSelectTemplateOrOverride();
            this._controlSelectTemplateOrOverrideDocumentType = new ControlSelectTemplateOrOverride();
            this._controlSelectTemplateOrOverrideDocumentDate = new ControlSelectTemplateOrOverride();
            this._controlSelectTemplateOrOverrideAccountingDate = new ControlSelectTemplateOrOverride();
            this._controlSelectTemplateOrOverrideAssessment = new ControlSelectTemplateOrOverride();
            this._controlSelectTemplateOrOverrideMemo = new ControlSelectTemplateOrOverride();
            this._controlSelectTemplateOrOverrideMandatoryClient = new ControlSelectTemplateOrOverride();
            this._panelSettings.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBoxSettings
            // 
            this._groupBoxSettings.Dock = System.Windows.Forms.DockStyle.None;
            this._groupBoxSettings.Size = new System.Drawing.Size(10, 10);
            this._groupBoxSettings.Visible = false;
            // 
            // _panelAdditionalButtons
            // 
            this._panelAdditionalButtons.Size = new System.Drawing.Size(446, 32);
            // 
            // _panelSettings
            // 
            this._panelSettings.Controls.Add(this._tableLayoutPanel);
            this._panelSettings.Size = new System.Drawing.Size(657, 447);
            this._panelSettings.TabIndex = 2;
            this._panelSettings.Controls.SetChildIndex(this._groupBoxSettings, 0);
            this._panelSettings.Controls.SetChildIndex(this._tableLayoutPanel, 0);
            // 
            // _panelFile
            // 
            this._panelFile.Size = new System.Drawing.Size(657, 44);
            this._panelFile.TabIndex = 1;
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 491);
            this._panelButtons.Size = new System.Drawing.Size(657, 32);
            // 
            // _textBoxMemo
            // 
            this._textBoxMemo.BackColor = System.Drawing.Color.White;
            this._textBoxMemo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxMemo.Enabled = false;
            this._textBoxMemo.Location = new System.Drawing.Point(296, 168);
            this._textBoxMemo.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._textBoxMemo.MaxLength = 200;
            this._textBoxMemo.Multiline = true;
            this._textBoxMemo.Name = "_textBoxMemo";
            this._textBoxMemo.Size = new System.Drawing.Size(345, 243);
            this._textBoxMemo.TabIndex = 29;
            this._textBoxMemo.TextChanged += new System.EventHandler(this._textBoxMemo_TextChanged);
            // 
            // _labelMemo
            // 
            this._labelMemo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelMemo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelMemo.Location = new System.Drawing.Point(0, 168);
            this._labelMemo.Margin = new System.Windows.Forms.Padding(0);
            this._labelMemo.MaximumSize = new System.Drawing.Size(0, 20);
            this._labelMemo.Name = "_labelMemo";
            this._labelMemo.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._labelMemo.Size = new System.Drawing.Size(104, 20);
            this._labelMemo.TabIndex = 27;
            this._labelMemo.Text = "Memo:";
            this._labelMemo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 192F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._textBoxAccountingText, 2, 6);
            this._tableLayoutPanel.Controls.Add(this._controlSelectTemplateOrOverrideAccountingText, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._labelAccountingText, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._controlSelectTemplateOrOverrideDocumentNumber, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._labelDocumentNumber, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._comboBoxDocumentType, 2, 4);
            this._tableLayoutPanel.Controls.Add(this._controlSelectTemplateOrOverrideDocumentType, 1, 4);
            this._tableLayoutPanel.Controls.Add(this._labelDocumentType, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._dateTimePickerDocumentDate, 2, 3);
            this._tableLayoutPanel.Controls.Add(this._controlSelectTemplateOrOverrideDocumentDate, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._labelDocumentDate, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._controlSelectTemplateOrOverrideAccountingDate, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._labelAccountingDate, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAssessment, 2, 1);
            this._tableLayoutPanel.Controls.Add(this._controlSelectTemplateOrOverrideAssessment, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelAssessment, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 2, 0);
            this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._textBoxMemo, 2, 7);
            this._tableLayoutPanel.Controls.Add(this._labelMemo, 0, 7);
            this._tableLayoutPanel.Controls.Add(this._controlSelectTemplateOrOverrideMemo, 1, 7);
            this._tableLayoutPanel.Controls.Add(this._controlSelectTemplateOrOverrideMandatoryClient, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._dateTimePickerAccountingDate, 2, 2);
            this._tableLayoutPanel.Controls.Add(this._textBoxDocumentNumber, 2, 5);
            this._tableLayoutPanel.Controls.Add(this._checkBoxDraft, 0, 8);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(8, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 9;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(641, 439);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _textBoxAccountingText
            // 
            this._textBoxAccountingText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxAccountingText.Enabled = false;
            this._textBoxAccountingText.Location = new System.Drawing.Point(296, 144);
            this._textBoxAccountingText.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxAccountingText.Name = "_textBoxAccountingText";
            this._textBoxAccountingText.Size = new System.Drawing.Size(345, 20);
            this._textBoxAccountingText.TabIndex = 26;
            this._textBoxAccountingText.TextChanged += new System.EventHandler(this._textBoxAccountingText_TextChanged);
            // 
            // _labelAccountingText
            // 
            this._labelAccountingText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountingText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelAccountingText.Location = new System.Drawing.Point(0, 144);
            this._labelAccountingText.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccountingText.Name = "_labelAccountingText";
            this._labelAccountingText.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._labelAccountingText.Size = new System.Drawing.Size(104, 20);
            this._labelAccountingText.TabIndex = 24;
            this._labelAccountingText.Text = "Buchungstext:";
            this._labelAccountingText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelDocumentNumber
            // 
            this._labelDocumentNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDocumentNumber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDocumentNumber.Location = new System.Drawing.Point(0, 120);
            this._labelDocumentNumber.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelDocumentNumber.Name = "_labelDocumentNumber";
            this._labelDocumentNumber.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._labelDocumentNumber.Size = new System.Drawing.Size(104, 20);
            this._labelDocumentNumber.TabIndex = 21;
            this._labelDocumentNumber.Text = "Belegnummer:";
            this._labelDocumentNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxDocumentType
            // 
            this._comboBoxDocumentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxDocumentType.Enabled = false;
            this._comboBoxDocumentType.Location = new System.Drawing.Point(296, 96);
            this._comboBoxDocumentType.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxDocumentType.MinDropDownWidth = 200;
            this._comboBoxDocumentType.Name = "_comboBoxDocumentType";
            this._comboBoxDocumentType.SelectedIndex = -1;
            this._comboBoxDocumentType.Size = new System.Drawing.Size(345, 24);
            this._comboBoxDocumentType.TabIndex = 20;
            this._comboBoxDocumentType.Changed += new System.EventHandler(this._comboBoxDocumentType_Changed);
            // 
            // _labelDocumentType
            // 
            this._labelDocumentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDocumentType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDocumentType.Location = new System.Drawing.Point(0, 96);
            this._labelDocumentType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelDocumentType.Name = "_labelDocumentType";
            this._labelDocumentType.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._labelDocumentType.Size = new System.Drawing.Size(104, 20);
            this._labelDocumentType.TabIndex = 18;
            this._labelDocumentType.Text = "Belegart:";
            this._labelDocumentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dateTimePickerDocumentDate
            // 
            this._dateTimePickerDocumentDate.Enabled = false;
            this._dateTimePickerDocumentDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dateTimePickerDocumentDate.Location = new System.Drawing.Point(296, 72);
            this._dateTimePickerDocumentDate.Margin = new System.Windows.Forms.Padding(0);
            this._dateTimePickerDocumentDate.Name = "_dateTimePickerDocumentDate";
            this._dateTimePickerDocumentDate.Size = new System.Drawing.Size(96, 20);
            this._dateTimePickerDocumentDate.TabIndex = 17;
            this._dateTimePickerDocumentDate.ValueChanged += new System.EventHandler(this._dateTimePickerDocumentDate_ValueChanged);
            // 
            // _labelDocumentDate
            // 
            this._labelDocumentDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDocumentDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDocumentDate.Location = new System.Drawing.Point(0, 72);
            this._labelDocumentDate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelDocumentDate.Name = "_labelDocumentDate";
            this._labelDocumentDate.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._labelDocumentDate.Size = new System.Drawing.Size(104, 20);
            this._labelDocumentDate.TabIndex = 15;
            this._labelDocumentDate.Text = "Belegdatum:";
            this._labelDocumentDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelAccountingDate
            // 
            this._labelAccountingDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAccountingDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelAccountingDate.Location = new System.Drawing.Point(0, 48);
            this._labelAccountingDate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAccountingDate.Name = "_labelAccountingDate";
            this._labelAccountingDate.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._labelAccountingDate.Size = new System.Drawing.Size(104, 20);
            this._labelAccountingDate.TabIndex = 12;
            this._labelAccountingDate.Text = "Buchungsdatum:";
            this._labelAccountingDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxAssessment
            // 
            this._comboBoxAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAssessment.Enabled = false;
            this._comboBoxAssessment.Location = new System.Drawing.Point(296, 24);
            this._comboBoxAssessment.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAssessment.MinDropDownWidth = 200;
            this._comboBoxAssessment.Name = "_comboBoxAssessment";
            this._comboBoxAssessment.SelectedIndex = -1;
            this._comboBoxAssessment.Size = new System.Drawing.Size(345, 24);
            this._comboBoxAssessment.TabIndex = 11;
            this._comboBoxAssessment.Changed += new System.EventHandler(this._comboBoxAssessment_Changed);
            // 
            // _labelAssessment
            // 
            this._labelAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAssessment.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelAssessment.Location = new System.Drawing.Point(0, 24);
            this._labelAssessment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAssessment.Name = "_labelAssessment";
            this._labelAssessment.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._labelAssessment.Size = new System.Drawing.Size(104, 20);
            this._labelAssessment.TabIndex = 9;
            this._labelAssessment.Text = "Bewertungsschema:";
            this._labelAssessment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxMandatoryClient
            // 
            this._comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxMandatoryClient.Enabled = false;
            this._comboBoxMandatoryClient.Location = new System.Drawing.Point(296, 0);
            this._comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxMandatoryClient.MinDropDownWidth = 200;
            this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            this._comboBoxMandatoryClient.SelectedIndex = -1;
            this._comboBoxMandatoryClient.Size = new System.Drawing.Size(345, 24);
            this._comboBoxMandatoryClient.TabIndex = 8;
            this._comboBoxMandatoryClient.Changed += new System.EventHandler(this._comboBoxMandatoryClient_Changed);
            // 
            // _labelMandatoryClient
            // 
            this._labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelMandatoryClient.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelMandatoryClient.Location = new System.Drawing.Point(0, 0);
            this._labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelMandatoryClient.Name = "_labelMandatoryClient";
            this._labelMandatoryClient.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._labelMandatoryClient.Size = new System.Drawing.Size(104, 20);
            this._labelMandatoryClient.TabIndex = 6;
            this._labelMandatoryClient.Text = "Mandant:";
            this._labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dateTimePickerAccountingDate
            // 
            this._dateTimePickerAccountingDate.Enabled = false;
            this._dateTimePickerAccountingDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dateTimePickerAccountingDate.Location = new System.Drawing.Point(296, 48);
            this._dateTimePickerAccountingDate.Margin = new System.Windows.Forms.Padding(0);
            this._dateTimePickerAccountingDate.Name = "_dateTimePickerAccountingDate";
            this._dateTimePickerAccountingDate.Size = new System.Drawing.Size(96, 20);
            this._dateTimePickerAccountingDate.TabIndex = 14;
            this._dateTimePickerAccountingDate.ValueChanged += new System.EventHandler(this._dateTimePickerAccountingDate_ValueChanged);
            // 
            // _textBoxDocumentNumber
            // 
            this._textBoxDocumentNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxDocumentNumber.Enabled = false;
            this._textBoxDocumentNumber.Location = new System.Drawing.Point(296, 120);
            this._textBoxDocumentNumber.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxDocumentNumber.Name = "_textBoxDocumentNumber";
            this._textBoxDocumentNumber.Size = new System.Drawing.Size(345, 20);
            this._textBoxDocumentNumber.TabIndex = 23;
            this._textBoxDocumentNumber.TextChanged += new System.EventHandler(this._textBoxDocumentNumber_TextChanged);
            // 
            // _checkBoxDraft
            // 
            this._checkBoxDraft.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._checkBoxDraft, 2);
            this._checkBoxDraft.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxDraft.Location = new System.Drawing.Point(3, 418);
            this._checkBoxDraft.Name = "_checkBoxDraft";
            this._checkBoxDraft.Size = new System.Drawing.Size(290, 18);
            this._checkBoxDraft.TabIndex = 31;
            this._checkBoxDraft.Text = "Nur Vorerfassung";
            this._checkBoxDraft.UseVisualStyleBackColor = true;
            // 
            // _controlSelectTemplateOrOverrideAccountingText
            // 
            this._controlSelectTemplateOrOverrideAccountingText.ContextMain = null;
            this._controlSelectTemplateOrOverrideAccountingText.DefaultContextMenuStrip = null;
            this._controlSelectTemplateOrOverrideAccountingText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectTemplateOrOverrideAccountingText.Location = new System.Drawing.Point(104, 144);
            this._controlSelectTemplateOrOverrideAccountingText.Margin = new System.Windows.Forms.Padding(0);
            this._controlSelectTemplateOrOverrideAccountingText.Name = "_controlSelectTemplateOrOverrideAccountingText";
            this._controlSelectTemplateOrOverrideAccountingText.Size = new System.Drawing.Size(192, 24);
            this._controlSelectTemplateOrOverrideAccountingText.TabIndex = 25;
            this._controlSelectTemplateOrOverrideAccountingText.Changed += new System.EventHandler(this._controlSelectTemplateOrOverrideAccountingText_Changed);
            // 
            // _controlSelectTemplateOrOverrideDocumentNumber
            // 
            this._controlSelectTemplateOrOverrideDocumentNumber.ContextMain = null;
            this._controlSelectTemplateOrOverrideDocumentNumber.DefaultContextMenuStrip = null;
            this._controlSelectTemplateOrOverrideDocumentNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectTemplateOrOverrideDocumentNumber.Location = new System.Drawing.Point(104, 120);
            this._controlSelectTemplateOrOverrideDocumentNumber.Margin = new System.Windows.Forms.Padding(0);
            this._controlSelectTemplateOrOverrideDocumentNumber.Name = "_controlSelectTemplateOrOverrideDocumentNumber";
            this._controlSelectTemplateOrOverrideDocumentNumber.Size = new System.Drawing.Size(192, 24);
            this._controlSelectTemplateOrOverrideDocumentNumber.TabIndex = 22;
            this._controlSelectTemplateOrOverrideDocumentNumber.Changed += new System.EventHandler(this._controlSelectTemplateOrOverrideDocumentNumber_Changed);
            // 
            // _controlSelectTemplateOrOverrideDocumentType
            // 
            this._controlSelectTemplateOrOverrideDocumentType.ContextMain = null;
            this._controlSelectTemplateOrOverrideDocumentType.DefaultContextMenuStrip = null;
            this._controlSelectTemplateOrOverrideDocumentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectTemplateOrOverrideDocumentType.Location = new System.Drawing.Point(104, 96);
            this._controlSelectTemplateOrOverrideDocumentType.Margin = new System.Windows.Forms.Padding(0);
            this._controlSelectTemplateOrOverrideDocumentType.Name = "_controlSelectTemplateOrOverrideDocumentType";
            this._controlSelectTemplateOrOverrideDocumentType.Size = new System.Drawing.Size(192, 24);
            this._controlSelectTemplateOrOverrideDocumentType.TabIndex = 19;
            this._controlSelectTemplateOrOverrideDocumentType.Changed += new System.EventHandler(this._controlSelectTemplateOrOverrideDocumentType_Changed);
            // 
            // _controlSelectTemplateOrOverrideDocumentDate
            // 
            this._controlSelectTemplateOrOverrideDocumentDate.ContextMain = null;
            this._controlSelectTemplateOrOverrideDocumentDate.DefaultContextMenuStrip = null;
            this._controlSelectTemplateOrOverrideDocumentDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectTemplateOrOverrideDocumentDate.Location = new System.Drawing.Point(104, 72);
            this._controlSelectTemplateOrOverrideDocumentDate.Margin = new System.Windows.Forms.Padding(0);
            this._controlSelectTemplateOrOverrideDocumentDate.Name = "_controlSelectTemplateOrOverrideDocumentDate";
            this._controlSelectTemplateOrOverrideDocumentDate.Size = new System.Drawing.Size(192, 24);
            this._controlSelectTemplateOrOverrideDocumentDate.TabIndex = 16;
            this._controlSelectTemplateOrOverrideDocumentDate.Changed += new System.EventHandler(this._controlSelectTemplateOrOverrideDocumentDate_Changed);
            // 
            // _controlSelectTemplateOrOverrideAccountingDate
            // 
            this._controlSelectTemplateOrOverrideAccountingDate.ContextMain = null;
            this._controlSelectTemplateOrOverrideAccountingDate.DefaultContextMenuStrip = null;
            this._controlSelectTemplateOrOverrideAccountingDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectTemplateOrOverrideAccountingDate.Location = new System.Drawing.Point(104, 48);
            this._controlSelectTemplateOrOverrideAccountingDate.Margin = new System.Windows.Forms.Padding(0);
            this._controlSelectTemplateOrOverrideAccountingDate.Name = "_controlSelectTemplateOrOverrideAccountingDate";
            this._controlSelectTemplateOrOverrideAccountingDate.Size = new System.Drawing.Size(192, 24);
            this._controlSelectTemplateOrOverrideAccountingDate.TabIndex = 13;
            this._controlSelectTemplateOrOverrideAccountingDate.Changed += new System.EventHandler(this._controlSelectTemplateOrOverrideAccountingDate_Changed);
            // 
            // _controlSelectTemplateOrOverrideAssessment
            // 
            this._controlSelectTemplateOrOverrideAssessment.ContextMain = null;
            this._controlSelectTemplateOrOverrideAssessment.DefaultContextMenuStrip = null;
            this._controlSelectTemplateOrOverrideAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectTemplateOrOverrideAssessment.Location = new System.Drawing.Point(104, 24);
            this._controlSelectTemplateOrOverrideAssessment.Margin = new System.Windows.Forms.Padding(0);
            this._controlSelectTemplateOrOverrideAssessment.Name = "_controlSelectTemplateOrOverrideAssessment";
            this._controlSelectTemplateOrOverrideAssessment.Size = new System.Drawing.Size(192, 24);
            this._controlSelectTemplateOrOverrideAssessment.TabIndex = 10;
            this._controlSelectTemplateOrOverrideAssessment.Changed += new System.EventHandler(this._controlSelectTemplateOrOverrideAssessment_Changed);
            // 
            // _controlSelectTemplateOrOverrideMemo
            // 
            this._controlSelectTemplateOrOverrideMemo.ContextMain = null;
            this._controlSelectTemplateOrOverrideMemo.DefaultContextMenuStrip = null;
            this._controlSelectTemplateOrOverrideMemo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectTemplateOrOverrideMemo.Location = new System.Drawing.Point(104, 168);
            this._controlSelectTemplateOrOverrideMemo.Margin = new System.Windows.Forms.Padding(0);
            this._controlSelectTemplateOrOverrideMemo.Name = "_controlSelectTemplateOrOverrideMemo";
            this._controlSelectTemplateOrOverrideMemo.Size = new System.Drawing.Size(192, 247);
            this._controlSelectTemplateOrOverrideMemo.TabIndex = 28;
            this._controlSelectTemplateOrOverrideMemo.Changed += new System.EventHandler(this._controlSelectTemplateOrOverrideMemo_Changed);
            // 
            // _controlSelectTemplateOrOverrideMandatoryClient
            // 
            this._controlSelectTemplateOrOverrideMandatoryClient.ContextMain = null;
            this._controlSelectTemplateOrOverrideMandatoryClient.DefaultContextMenuStrip = null;
            this._controlSelectTemplateOrOverrideMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelectTemplateOrOverrideMandatoryClient.Location = new System.Drawing.Point(104, 0);
            this._controlSelectTemplateOrOverrideMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
            this._controlSelectTemplateOrOverrideMandatoryClient.Name = "_controlSelectTemplateOrOverrideMandatoryClient";
            this._controlSelectTemplateOrOverrideMandatoryClient.Size = new System.Drawing.Size(192, 24);
            this._controlSelectTemplateOrOverrideMandatoryClient.TabIndex = 7;
            this._controlSelectTemplateOrOverrideMandatoryClient.Changed += new System.EventHandler(this._controlSelectTemplateOrOverrideMandatoryClient_Changed);
            // 
            // ControlImportRpml
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.FileFilter = "Buchungen|*.*";
            this.Name = "ControlImportRpml";
            this.Ready = true;
            this.Size = new System.Drawing.Size(657, 523);
            this._panelSettings.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

    }

}
