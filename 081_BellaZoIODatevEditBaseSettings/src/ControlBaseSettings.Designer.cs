using BellaZo.MelnoFen.Lib;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.EditBaseSettings
{
  partial class ControlBaseSettings
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;
    private BindingSource _bindingSource;
    private Panel _panelButtons;
    private Panel _panelContent;
    private TableLayoutPanel _tableLayoutPanelContent;
    private Label _labelFiscalYearBegin;
    private NumericUpDown _numericUpDownLengthImpersonalAccounts;
    private Label _labelLengthImpersonalAccounts;
    private NumericUpDown _numericUpDownConsultantNumber;
    private Label _labelConsultantNumber;
    private Label _labelDatevClientNumber;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxBellaZoMandatoryClient;
    private Label _labelBellaZoMandatoryClient;
    private NumericUpDown _numericUpDownDatevClientNumber;
    private DateTimePicker _dateTimePickerFiscalYearBegin;
    private FlowLayoutPanel _flowLayoutPanel;
    private Button _buttonSave;
    private Button _buttonCancel;
    private NumericUpDown _numericUpDownPairNumberBellaZoId;
    private Label _labelPairNumberBellaZoId;
    private Label _labelBellaZoId;
    private CheckBox _checkBoxBellaZoId;
    private CheckBox _checkBoxIgnorePairs;
    private Label _labelIgnorePairs;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._panelButtons = new System.Windows.Forms.Panel();
      this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this._buttonSave = new System.Windows.Forms.Button();
      this._bindingSource = new System.Windows.Forms.BindingSource(this.components);
      this._buttonCancel = new System.Windows.Forms.Button();
      this._panelContent = new System.Windows.Forms.Panel();
      this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
      this._checkBoxIgnorePairs = new System.Windows.Forms.CheckBox();
      this._labelIgnorePairs = new System.Windows.Forms.Label();
      this._numericUpDownPairNumberBellaZoId = new System.Windows.Forms.NumericUpDown();
      this._labelPairNumberBellaZoId = new System.Windows.Forms.Label();
      this._labelBellaZoId = new System.Windows.Forms.Label();
      this._labelFiscalYearBegin = new System.Windows.Forms.Label();
      this._numericUpDownLengthImpersonalAccounts = new System.Windows.Forms.NumericUpDown();
      this._labelLengthImpersonalAccounts = new System.Windows.Forms.Label();
      this._numericUpDownConsultantNumber = new System.Windows.Forms.NumericUpDown();
      this._labelConsultantNumber = new System.Windows.Forms.Label();
      this._labelDatevClientNumber = new System.Windows.Forms.Label();
      this._comboBoxBellaZoMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._labelBellaZoMandatoryClient = new System.Windows.Forms.Label();
      this._numericUpDownDatevClientNumber = new System.Windows.Forms.NumericUpDown();
      this._dateTimePickerFiscalYearBegin = new System.Windows.Forms.DateTimePicker();
      this._checkBoxBellaZoId = new System.Windows.Forms.CheckBox();
      this._panelButtons.SuspendLayout();
      this._flowLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
      this._panelContent.SuspendLayout();
      this._tableLayoutPanelContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownPairNumberBellaZoId)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownLengthImpersonalAccounts)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownConsultantNumber)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownDatevClientNumber)).BeginInit();
      this.SuspendLayout();
      // 
      // _panelButtons
      // 
      this._panelButtons.Controls.Add(this._flowLayoutPanel);
      this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._panelButtons.Location = new System.Drawing.Point(0, 218);
      this._panelButtons.Name = "_panelButtons";
      this._panelButtons.Size = new System.Drawing.Size(555, 46);
      this._panelButtons.TabIndex = 0;
      // 
      // _flowLayoutPanel
      // 
      this._flowLayoutPanel.Controls.Add(this._buttonSave);
      this._flowLayoutPanel.Controls.Add(this._buttonCancel);
      this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this._flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._flowLayoutPanel.Name = "_flowLayoutPanel";
      this._flowLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 8, 8, 8);
      this._flowLayoutPanel.Size = new System.Drawing.Size(555, 46);
      this._flowLayoutPanel.TabIndex = 3;
      // 
      // _buttonSave
      // 
      this._buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonSave.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._bindingSource, "IsSavable", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this._buttonSave.Enabled = false;
      this._buttonSave.Location = new System.Drawing.Point(448, 11);
      this._buttonSave.Name = "_buttonSave";
      this._buttonSave.Size = new System.Drawing.Size(96, 24);
      this._buttonSave.TabIndex = 0;
      this._buttonSave.Text = "Übernehmen";
      this._buttonSave.UseVisualStyleBackColor = true;
      // 
      // _bindingSource
      // 
      this._bindingSource.DataSource = typeof(BellaZo.IO.Datev.EditBaseSettings.ViewModelEditBaseSettings);
      // 
      // _buttonCancel
      // 
      this._buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonCancel.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._bindingSource, "IsModfied", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this._buttonCancel.Enabled = false;
      this._buttonCancel.Location = new System.Drawing.Point(346, 11);
      this._buttonCancel.Name = "_buttonCancel";
      this._buttonCancel.Size = new System.Drawing.Size(96, 24);
      this._buttonCancel.TabIndex = 1;
      this._buttonCancel.Text = "Zurücksetzen";
      this._buttonCancel.UseVisualStyleBackColor = true;
      // 
      // _panelContent
      // 
      this._panelContent.Controls.Add(this._tableLayoutPanelContent);
      this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
      this._panelContent.Location = new System.Drawing.Point(0, 0);
      this._panelContent.Name = "_panelContent";
      this._panelContent.Size = new System.Drawing.Size(555, 218);
      this._panelContent.TabIndex = 1;
      // 
      // _tableLayoutPanelContent
      // 
      this._tableLayoutPanelContent.ColumnCount = 3;
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 192F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelContent.Controls.Add(this._checkBoxIgnorePairs, 1, 7);
      this._tableLayoutPanelContent.Controls.Add(this._labelIgnorePairs, 0, 7);
      this._tableLayoutPanelContent.Controls.Add(this._numericUpDownPairNumberBellaZoId, 1, 6);
      this._tableLayoutPanelContent.Controls.Add(this._labelPairNumberBellaZoId, 0, 6);
      this._tableLayoutPanelContent.Controls.Add(this._labelBellaZoId, 0, 5);
      this._tableLayoutPanelContent.Controls.Add(this._labelFiscalYearBegin, 0, 4);
      this._tableLayoutPanelContent.Controls.Add(this._numericUpDownLengthImpersonalAccounts, 1, 3);
      this._tableLayoutPanelContent.Controls.Add(this._labelLengthImpersonalAccounts, 0, 3);
      this._tableLayoutPanelContent.Controls.Add(this._numericUpDownConsultantNumber, 1, 2);
      this._tableLayoutPanelContent.Controls.Add(this._labelConsultantNumber, 0, 2);
      this._tableLayoutPanelContent.Controls.Add(this._labelDatevClientNumber, 0, 1);
      this._tableLayoutPanelContent.Controls.Add(this._comboBoxBellaZoMandatoryClient, 1, 0);
      this._tableLayoutPanelContent.Controls.Add(this._labelBellaZoMandatoryClient, 0, 0);
      this._tableLayoutPanelContent.Controls.Add(this._numericUpDownDatevClientNumber, 1, 1);
      this._tableLayoutPanelContent.Controls.Add(this._dateTimePickerFiscalYearBegin, 1, 4);
      this._tableLayoutPanelContent.Controls.Add(this._checkBoxBellaZoId, 1, 5);
      this._tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanelContent.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
      this._tableLayoutPanelContent.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
      this._tableLayoutPanelContent.RowCount = 10;
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tableLayoutPanelContent.Size = new System.Drawing.Size(555, 218);
      this._tableLayoutPanelContent.TabIndex = 1;
      // 
      // _checkBoxIgnorePairs
      // 
      this._checkBoxIgnorePairs.AutoSize = true;
      this._tableLayoutPanelContent.SetColumnSpan(this._checkBoxIgnorePairs, 2);
      this._checkBoxIgnorePairs.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this._bindingSource, "ExportIgnorePairs", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this._checkBoxIgnorePairs.Dock = System.Windows.Forms.DockStyle.Fill;
      this._checkBoxIgnorePairs.Location = new System.Drawing.Point(192, 171);
      this._checkBoxIgnorePairs.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
      this._checkBoxIgnorePairs.Name = "_checkBoxIgnorePairs";
      this._tableLayoutPanelContent.SetRowSpan(this._checkBoxIgnorePairs, 2);
      this._checkBoxIgnorePairs.Size = new System.Drawing.Size(352, 45);
      this._checkBoxIgnorePairs.TabIndex = 22;
      this._checkBoxIgnorePairs.Text = "(Information Kost 1 und / oder Kost2 bedeutungslos)";
      this._checkBoxIgnorePairs.UseVisualStyleBackColor = true;
      // 
      // _labelIgnorePairs
      // 
      this._labelIgnorePairs.AutoSize = true;
      this._labelIgnorePairs.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelIgnorePairs.Location = new System.Drawing.Point(3, 168);
      this._labelIgnorePairs.Margin = new System.Windows.Forms.Padding(3, 0, 3, 12);
      this._labelIgnorePairs.Name = "_labelIgnorePairs";
      this._tableLayoutPanelContent.SetRowSpan(this._labelIgnorePairs, 2);
      this._labelIgnorePairs.Size = new System.Drawing.Size(186, 36);
      this._labelIgnorePairs.TabIndex = 20;
      this._labelIgnorePairs.Text = "Export: Paare sich stornierender Buchungskreise auschließen:";
      this._labelIgnorePairs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _numericUpDownPairNumberBellaZoId
      // 
      this._numericUpDownPairNumberBellaZoId.DataBindings.Add(new System.Windows.Forms.Binding("Value", this._bindingSource, "PairNumberBellaZoId", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this._numericUpDownPairNumberBellaZoId.Dock = System.Windows.Forms.DockStyle.Fill;
      this._numericUpDownPairNumberBellaZoId.Location = new System.Drawing.Point(192, 144);
      this._numericUpDownPairNumberBellaZoId.Margin = new System.Windows.Forms.Padding(0);
      this._numericUpDownPairNumberBellaZoId.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this._numericUpDownPairNumberBellaZoId.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this._numericUpDownPairNumberBellaZoId.Name = "_numericUpDownPairNumberBellaZoId";
      this._numericUpDownPairNumberBellaZoId.Size = new System.Drawing.Size(96, 20);
      this._numericUpDownPairNumberBellaZoId.TabIndex = 18;
      this._numericUpDownPairNumberBellaZoId.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      // 
      // _labelPairNumberBellaZoId
      // 
      this._labelPairNumberBellaZoId.AutoSize = true;
      this._labelPairNumberBellaZoId.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelPairNumberBellaZoId.Location = new System.Drawing.Point(3, 144);
      this._labelPairNumberBellaZoId.Name = "_labelPairNumberBellaZoId";
      this._labelPairNumberBellaZoId.Size = new System.Drawing.Size(186, 24);
      this._labelPairNumberBellaZoId.TabIndex = 17;
      this._labelPairNumberBellaZoId.Text = "Paarnummer BellaZo Id:";
      this._labelPairNumberBellaZoId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelBellaZoId
      // 
      this._labelBellaZoId.AutoSize = true;
      this._labelBellaZoId.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelBellaZoId.Location = new System.Drawing.Point(3, 120);
      this._labelBellaZoId.Name = "_labelBellaZoId";
      this._labelBellaZoId.Size = new System.Drawing.Size(186, 24);
      this._labelBellaZoId.TabIndex = 15;
      this._labelBellaZoId.Text = "BellaZo Id übertragen:";
      this._labelBellaZoId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelFiscalYearBegin
      // 
      this._labelFiscalYearBegin.AutoSize = true;
      this._labelFiscalYearBegin.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelFiscalYearBegin.Location = new System.Drawing.Point(3, 96);
      this._labelFiscalYearBegin.Name = "_labelFiscalYearBegin";
      this._labelFiscalYearBegin.Size = new System.Drawing.Size(186, 24);
      this._labelFiscalYearBegin.TabIndex = 13;
      this._labelFiscalYearBegin.Text = "Wirtschaftsjahr Beginn:";
      this._labelFiscalYearBegin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _numericUpDownLengthImpersonalAccounts
      // 
      this._numericUpDownLengthImpersonalAccounts.DataBindings.Add(new System.Windows.Forms.Binding("Value", this._bindingSource, "LengthImpersonalAccounts", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this._numericUpDownLengthImpersonalAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
      this._numericUpDownLengthImpersonalAccounts.Location = new System.Drawing.Point(192, 72);
      this._numericUpDownLengthImpersonalAccounts.Margin = new System.Windows.Forms.Padding(0);
      this._numericUpDownLengthImpersonalAccounts.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
      this._numericUpDownLengthImpersonalAccounts.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
      this._numericUpDownLengthImpersonalAccounts.Name = "_numericUpDownLengthImpersonalAccounts";
      this._numericUpDownLengthImpersonalAccounts.Size = new System.Drawing.Size(96, 20);
      this._numericUpDownLengthImpersonalAccounts.TabIndex = 12;
      this._numericUpDownLengthImpersonalAccounts.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
      // 
      // _labelLengthImpersonalAccounts
      // 
      this._labelLengthImpersonalAccounts.AutoSize = true;
      this._labelLengthImpersonalAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelLengthImpersonalAccounts.Location = new System.Drawing.Point(3, 72);
      this._labelLengthImpersonalAccounts.Name = "_labelLengthImpersonalAccounts";
      this._labelLengthImpersonalAccounts.Size = new System.Drawing.Size(186, 24);
      this._labelLengthImpersonalAccounts.TabIndex = 11;
      this._labelLengthImpersonalAccounts.Text = "Länge Sachkonten:";
      this._labelLengthImpersonalAccounts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _numericUpDownConsultantNumber
      // 
      this._numericUpDownConsultantNumber.DataBindings.Add(new System.Windows.Forms.Binding("Value", this._bindingSource, "ConsultantNumber", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this._numericUpDownConsultantNumber.Dock = System.Windows.Forms.DockStyle.Fill;
      this._numericUpDownConsultantNumber.Location = new System.Drawing.Point(192, 48);
      this._numericUpDownConsultantNumber.Margin = new System.Windows.Forms.Padding(0);
      this._numericUpDownConsultantNumber.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
      this._numericUpDownConsultantNumber.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this._numericUpDownConsultantNumber.Name = "_numericUpDownConsultantNumber";
      this._numericUpDownConsultantNumber.Size = new System.Drawing.Size(96, 20);
      this._numericUpDownConsultantNumber.TabIndex = 10;
      this._numericUpDownConsultantNumber.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      // 
      // _labelConsultantNumber
      // 
      this._labelConsultantNumber.AutoSize = true;
      this._labelConsultantNumber.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelConsultantNumber.Location = new System.Drawing.Point(3, 48);
      this._labelConsultantNumber.Name = "_labelConsultantNumber";
      this._labelConsultantNumber.Size = new System.Drawing.Size(186, 24);
      this._labelConsultantNumber.TabIndex = 9;
      this._labelConsultantNumber.Text = "Datev-Beraternummer:";
      this._labelConsultantNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _labelDatevClientNumber
      // 
      this._labelDatevClientNumber.AutoSize = true;
      this._labelDatevClientNumber.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelDatevClientNumber.Location = new System.Drawing.Point(3, 24);
      this._labelDatevClientNumber.Name = "_labelDatevClientNumber";
      this._labelDatevClientNumber.Size = new System.Drawing.Size(186, 24);
      this._labelDatevClientNumber.TabIndex = 7;
      this._labelDatevClientNumber.Text = "Datev-Mandantennummer:";
      this._labelDatevClientNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _comboBoxBellaZoMandatoryClient
      // 
      this._tableLayoutPanelContent.SetColumnSpan(this._comboBoxBellaZoMandatoryClient, 2);
      this._comboBoxBellaZoMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxBellaZoMandatoryClient.Location = new System.Drawing.Point(192, 0);
      this._comboBoxBellaZoMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
      this._comboBoxBellaZoMandatoryClient.MinDropDownWidth = 200;
      this._comboBoxBellaZoMandatoryClient.Name = "_comboBoxBellaZoMandatoryClient";
      this._comboBoxBellaZoMandatoryClient.SelectedIndex = -1;
      this._comboBoxBellaZoMandatoryClient.Size = new System.Drawing.Size(355, 24);
      this._comboBoxBellaZoMandatoryClient.TabIndex = 6;
      // 
      // _labelBellaZoMandatoryClient
      // 
      this._labelBellaZoMandatoryClient.AutoSize = true;
      this._labelBellaZoMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelBellaZoMandatoryClient.Location = new System.Drawing.Point(3, 0);
      this._labelBellaZoMandatoryClient.Name = "_labelBellaZoMandatoryClient";
      this._labelBellaZoMandatoryClient.Size = new System.Drawing.Size(186, 24);
      this._labelBellaZoMandatoryClient.TabIndex = 0;
      this._labelBellaZoMandatoryClient.Text = "BellaZo-Mandant:";
      this._labelBellaZoMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _numericUpDownDatevClientNumber
      // 
      this._numericUpDownDatevClientNumber.DataBindings.Add(new System.Windows.Forms.Binding("Value", this._bindingSource, "DatevMandatoryClientNumber", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this._numericUpDownDatevClientNumber.Dock = System.Windows.Forms.DockStyle.Fill;
      this._numericUpDownDatevClientNumber.Location = new System.Drawing.Point(192, 24);
      this._numericUpDownDatevClientNumber.Margin = new System.Windows.Forms.Padding(0);
      this._numericUpDownDatevClientNumber.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
      this._numericUpDownDatevClientNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this._numericUpDownDatevClientNumber.Name = "_numericUpDownDatevClientNumber";
      this._numericUpDownDatevClientNumber.Size = new System.Drawing.Size(96, 20);
      this._numericUpDownDatevClientNumber.TabIndex = 8;
      this._numericUpDownDatevClientNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // _dateTimePickerFiscalYearBegin
      // 
      this._dateTimePickerFiscalYearBegin.CustomFormat = "";
      this._dateTimePickerFiscalYearBegin.DataBindings.Add(new System.Windows.Forms.Binding("Value", this._bindingSource, "FiscalYearBegin", true));
      this._dateTimePickerFiscalYearBegin.Dock = System.Windows.Forms.DockStyle.Fill;
      this._dateTimePickerFiscalYearBegin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this._dateTimePickerFiscalYearBegin.Location = new System.Drawing.Point(192, 96);
      this._dateTimePickerFiscalYearBegin.Margin = new System.Windows.Forms.Padding(0);
      this._dateTimePickerFiscalYearBegin.MinDate = new System.DateTime(2012, 1, 1, 0, 0, 0, 0);
      this._dateTimePickerFiscalYearBegin.Name = "_dateTimePickerFiscalYearBegin";
      this._dateTimePickerFiscalYearBegin.Size = new System.Drawing.Size(96, 20);
      this._dateTimePickerFiscalYearBegin.TabIndex = 14;
      // 
      // _checkBoxBellaZoId
      // 
      this._checkBoxBellaZoId.AutoSize = true;
      this._checkBoxBellaZoId.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this._bindingSource, "ProcessBellaZoId", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this._checkBoxBellaZoId.Dock = System.Windows.Forms.DockStyle.Fill;
      this._checkBoxBellaZoId.Location = new System.Drawing.Point(192, 123);
      this._checkBoxBellaZoId.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
      this._checkBoxBellaZoId.Name = "_checkBoxBellaZoId";
      this._checkBoxBellaZoId.Size = new System.Drawing.Size(93, 21);
      this._checkBoxBellaZoId.TabIndex = 16;
      this._checkBoxBellaZoId.UseVisualStyleBackColor = true;
      // 
      // ControlBaseSettings
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._panelContent);
      this.Controls.Add(this._panelButtons);
      this.Name = "ControlBaseSettings";
      this.Size = new System.Drawing.Size(555, 264);
      this._panelButtons.ResumeLayout(false);
      this._flowLayoutPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
      this._panelContent.ResumeLayout(false);
      this._tableLayoutPanelContent.ResumeLayout(false);
      this._tableLayoutPanelContent.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownPairNumberBellaZoId)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownLengthImpersonalAccounts)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownConsultantNumber)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownDatevClientNumber)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
