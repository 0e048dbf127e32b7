using System.Windows.Forms;

namespace BellaZo.Payment.ReportBankAccount;

partial class FormReportBankingAccount
{
   private System.ComponentModel.IContainer? components = null;

   protected override void Dispose(bool disposing)
   {
      if (disposing && (components is not null))
      {
         components.Dispose();
      }

      base.Dispose(disposing);
   }

   #region Vom Windows Form-Designer generierter Code

   /// <summary>
   ///  Erforderliche Methode für die Designerunterstützung.
   ///  Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
   /// </summary>
   private void InitializeComponent()
   {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReportBankingAccount));
         this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
         this._comboBoxMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
         this._comboBoxBankingAccount = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
         this._labelMandatoryClient = new System.Windows.Forms.Label();
         this._labelBankingAccount = new System.Windows.Forms.Label();
         this._controlPeriodPicker = new BellaZo.MelnoFen.Lib.ControlPeriodPicker();
         this._flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
         this._buttonExecute = new System.Windows.Forms.Button();
         this._buttonExport = new System.Windows.Forms.Button();
         this._buttonPrint = new System.Windows.Forms.Button();
         this._buttonUpdate = new System.Windows.Forms.Button();
         this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
         this._toolStripManagementFormUserSettings = new BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings(this.components);
         this._tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this._controlBankMovements = new BellaZo.Payment.Lib.ControlBankMovements();
         this._toolStripIToggleVisibleColumns = new BellaZo.Base.Lib.ToolStripColumnVisibility();
         this._tableLayoutPanel.SuspendLayout();
         this._flowLayoutPanelButtons.SuspendLayout();
         this._toolStripContainer.ContentPanel.SuspendLayout();
         this._toolStripContainer.TopToolStripPanel.SuspendLayout();
         this._toolStripContainer.SuspendLayout();
         this._tableLayoutPanel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // _tableLayoutPanel
         // 
         this._tableLayoutPanel.ColumnCount = 2;
         this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
         this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 1, 0);
         this._tableLayoutPanel.Controls.Add(this._comboBoxBankingAccount, 1, 1);
         this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 0);
         this._tableLayoutPanel.Controls.Add(this._labelBankingAccount, 0, 1);
         this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
         this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
         this._tableLayoutPanel.Name = "_tableLayoutPanel";
         this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
         this._tableLayoutPanel.RowCount = 3;
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._tableLayoutPanel.Size = new System.Drawing.Size(977, 48);
         this._tableLayoutPanel.TabIndex = 0;
         // 
         // _comboBoxMandatoryClient
         // 
         this._comboBoxMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
         this._comboBoxMandatoryClient.Location = new System.Drawing.Point(104, 0);
         this._comboBoxMandatoryClient.Margin = new System.Windows.Forms.Padding(0);
         this._comboBoxMandatoryClient.MinDropDownWidth = 200;
         this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
         this._comboBoxMandatoryClient.SelectedIndex = -1;
         this._comboBoxMandatoryClient.Size = new System.Drawing.Size(865, 24);
         this._comboBoxMandatoryClient.TabIndex = 1;
         this._comboBoxMandatoryClient.SelectedChanged += _comboBoxMandatoryClient_SelectedChanged;
         // 
         // _comboBoxBankingAccount
         // 
         this._comboBoxBankingAccount.Dock = System.Windows.Forms.DockStyle.Fill;
         this._comboBoxBankingAccount.Location = new System.Drawing.Point(104, 24);
         this._comboBoxBankingAccount.Margin = new System.Windows.Forms.Padding(0);
         this._comboBoxBankingAccount.MinDropDownWidth = 200;
         this._comboBoxBankingAccount.Name = "_comboBoxBankingAccount";
         this._comboBoxBankingAccount.SelectedIndex = -1;
         this._comboBoxBankingAccount.Size = new System.Drawing.Size(865, 24);
         this._comboBoxBankingAccount.TabIndex = 3;
         this._comboBoxBankingAccount.SelectedChanged += _comboBoxBankingAccount_SelectedChanged;
         // 
         // _labelMandatoryClient
         // 
         this._labelMandatoryClient.AutoSize = true;
         this._labelMandatoryClient.Dock = System.Windows.Forms.DockStyle.Fill;
         this._labelMandatoryClient.Location = new System.Drawing.Point(0, 0);
         this._labelMandatoryClient.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
         this._labelMandatoryClient.Name = "_labelMandatoryClient";
         this._labelMandatoryClient.Size = new System.Drawing.Size(104, 20);
         this._labelMandatoryClient.TabIndex = 0;
         this._labelMandatoryClient.Text = "Mandant:";
         this._labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // _labelBankingAccount
         // 
         this._labelBankingAccount.AutoSize = true;
         this._labelBankingAccount.Dock = System.Windows.Forms.DockStyle.Fill;
         this._labelBankingAccount.Location = new System.Drawing.Point(0, 24);
         this._labelBankingAccount.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
         this._labelBankingAccount.Name = "_labelBankingAccount";
         this._labelBankingAccount.Size = new System.Drawing.Size(104, 20);
         this._labelBankingAccount.TabIndex = 2;
         this._labelBankingAccount.Text = "Banking-Konto:";
         this._labelBankingAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // _controlPeriodPicker
         // 
         this._controlPeriodPicker.AutoScroll = true;
         this._controlPeriodPicker.AutoSelect = true;
         this._controlPeriodPicker.Begin = null;
         this._controlPeriodPicker.DatePeriod = null;
         this._controlPeriodPicker.Dock = System.Windows.Forms.DockStyle.Fill;
         this._controlPeriodPicker.End = null;
         this._controlPeriodPicker.Location = new System.Drawing.Point(985, 16);
         this._controlPeriodPicker.Margin = new System.Windows.Forms.Padding(0);
         this._controlPeriodPicker.Name = "_controlPeriodPicker";
         this._controlPeriodPicker.Size = new System.Drawing.Size(316, 48);
         this._controlPeriodPicker.TabIndex = 0;
         this._controlPeriodPicker.Changed += _controlPeriodPicker_Changed;
         // 
         // _flowLayoutPanelButtons
         // 
         this._tableLayoutPanel1.SetColumnSpan(this._flowLayoutPanelButtons, 2);
         this._flowLayoutPanelButtons.Controls.Add(this._buttonExecute);
         this._flowLayoutPanelButtons.Controls.Add(this._buttonExport);
         this._flowLayoutPanelButtons.Controls.Add(this._buttonPrint);
         this._flowLayoutPanelButtons.Controls.Add(this._buttonUpdate);
         this._flowLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
         this._flowLayoutPanelButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
         this._flowLayoutPanelButtons.Location = new System.Drawing.Point(8, 72);
         this._flowLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0);
         this._flowLayoutPanelButtons.Name = "_flowLayoutPanelButtons";
         this._flowLayoutPanelButtons.Size = new System.Drawing.Size(1293, 32);
         this._flowLayoutPanelButtons.TabIndex = 0;
         // 
         // _buttonExecute
         // 
         this._buttonExecute.AutoSize = true;
         this._buttonExecute.DialogResult = System.Windows.Forms.DialogResult.OK;
         this._buttonExecute.Enabled = false;
         this._buttonExecute.Location = new System.Drawing.Point(1197, 4);
         this._buttonExecute.Margin = new System.Windows.Forms.Padding(18, 4, 0, 4);
         this._buttonExecute.Name = "_buttonExecute";
         this._buttonExecute.Size = new System.Drawing.Size(96, 24);
         this._buttonExecute.TabIndex = 3;
         this._buttonExecute.Text = "Auswerten";
         this._buttonExecute.UseVisualStyleBackColor = true;
         this._buttonExecute.Click += this._buttonExecute_Click;
         // 
         // _buttonExport
         // 
         this._buttonExport.AutoSize = true;
         this._buttonExport.Enabled = false;
         this._buttonExport.Location = new System.Drawing.Point(1079, 4);
         this._buttonExport.Margin = new System.Windows.Forms.Padding(12, 4, 4, 4);
         this._buttonExport.Name = "_buttonExport";
         this._buttonExport.Size = new System.Drawing.Size(96, 23);
         this._buttonExport.TabIndex = 2;
         this._buttonExport.Text = "Exportieren";
         this._buttonExport.UseVisualStyleBackColor = true;
         this._buttonExport.Click += this._buttonExport_Click;
         // 
         // _buttonPrint
         // 
         this._buttonPrint.AutoSize = true;
         this._buttonPrint.Enabled = false;
         this._buttonPrint.Location = new System.Drawing.Point(967, 4);
         this._buttonPrint.Margin = new System.Windows.Forms.Padding(18, 4, 4, 4);
         this._buttonPrint.Name = "_buttonPrint";
         this._buttonPrint.Size = new System.Drawing.Size(96, 23);
         this._buttonPrint.TabIndex = 1;
         this._buttonPrint.Text = "Drucken";
         this._buttonPrint.UseVisualStyleBackColor = true;
         this._buttonPrint.Click += this._buttonPrint_Click;
         // 
         // _buttonUpdate
         // 
         this._buttonUpdate.AutoSize = true;
         this._buttonUpdate.Enabled = false;
         this._buttonUpdate.Location = new System.Drawing.Point(849, 4);
         this._buttonUpdate.Margin = new System.Windows.Forms.Padding(4);
         this._buttonUpdate.Name = "_buttonUpdate";
         this._buttonUpdate.Size = new System.Drawing.Size(96, 23);
         this._buttonUpdate.TabIndex = 0;
         this._buttonUpdate.Text = "Aktualisieren";
         this._buttonUpdate.UseVisualStyleBackColor = true;
         this._buttonUpdate.Click += this._buttonUpdate_Click;
         // 
         // _toolStripContainer
         // 
         this._tableLayoutPanel1.SetColumnSpan(this._toolStripContainer, 2);
         // 
         // _toolStripContainer.ContentPanel
         // 
         this._toolStripContainer.ContentPanel.Controls.Add(this._controlBankMovements);
         this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1293, 514);
         this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this._toolStripContainer.Location = new System.Drawing.Point(8, 112);
         this._toolStripContainer.Margin = new System.Windows.Forms.Padding(0);
         this._toolStripContainer.Name = "_toolStripContainer";
         this._toolStripContainer.Size = new System.Drawing.Size(1293, 539);
         this._toolStripContainer.TabIndex = 0;
         this._toolStripContainer.Text = "toolStripContainer1";
         // 
         // _toolStripContainer.TopToolStripPanel
         // 
         this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripManagementFormUserSettings);
         this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripIToggleVisibleColumns);
         // 
         // _toolStripManagementFormUserSettings
         // 
         this._toolStripManagementFormUserSettings.Dock = System.Windows.Forms.DockStyle.None;
         this._toolStripManagementFormUserSettings.Location = new System.Drawing.Point(3, 0);
         this._toolStripManagementFormUserSettings.Name = "_toolStripManagementFormUserSettings";
         this._toolStripManagementFormUserSettings.Size = new System.Drawing.Size(85, 25);
         this._toolStripManagementFormUserSettings.TabIndex = 12;
         // 
         // _tableLayoutPanel1
         // 
         this._tableLayoutPanel1.ColumnCount = 2;
         this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 316F));
         this._tableLayoutPanel1.Controls.Add(this._toolStripContainer, 0, 4);
         this._tableLayoutPanel1.Controls.Add(this._tableLayoutPanel, 0, 0);
         this._tableLayoutPanel1.Controls.Add(this._flowLayoutPanelButtons, 0, 2);
         this._tableLayoutPanel1.Controls.Add(this._controlPeriodPicker, 1, 0);
         this._tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this._tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
         this._tableLayoutPanel1.Name = "_tableLayoutPanel1";
         this._tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(8, 16, 8, 8);
         this._tableLayoutPanel1.RowCount = 5;
         this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
         this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
         this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
         this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
         this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._tableLayoutPanel1.Size = new System.Drawing.Size(1309, 659);
         this._tableLayoutPanel1.TabIndex = 3;
         // 
         // _controlBankMovements
         // 
         this._controlBankMovements.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("_controlBankMovements.ColumnsWidth")));
         this._controlBankMovements.ContextMain = null;
         this._controlBankMovements.DefaultContextMenuStrip = null;
         this._controlBankMovements.Dock = System.Windows.Forms.DockStyle.Fill;
         this._controlBankMovements.Location = new System.Drawing.Point(0, 0);
         this._controlBankMovements.Name = "_controlBankMovements";
         this._controlBankMovements.ShowCheckboxes = true;
         this._controlBankMovements.Size = new System.Drawing.Size(1293, 514);
         this._controlBankMovements.TabIndex = 0;
         this._controlBankMovements.VisibleColumns = new string[] {
        "ColSelect",
        "ColEntryDate",
        "ColValueDate",
        "ColPurpose",
        "ColAmount",
        "ColCurrency",
        "ColPrimaNota",
        "ColTransactionType",
        "ColSortCode",
        "ColBankAccountNumber",
        "ColCorrespondentSortCode",
        "ColCorrespondentBankAccountNumber",
        "ColCorrespondentName",
        "ColBalance"};
         // 
         // _toolStripIToggleVisibleColumns
         // 
         this._toolStripIToggleVisibleColumns.ControlColumnVisibility = this._controlBankMovements;
         this._toolStripIToggleVisibleColumns.Dock = System.Windows.Forms.DockStyle.None;
         this._toolStripIToggleVisibleColumns.Location = new System.Drawing.Point(88, 0);
         this._toolStripIToggleVisibleColumns.Name = "_toolStripIToggleVisibleColumns";
         this._toolStripIToggleVisibleColumns.Size = new System.Drawing.Size(71, 25);
         this._toolStripIToggleVisibleColumns.TabIndex = 0;
         // 
         // FormReportBankingAccount
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(1309, 681);
         this.Controls.Add(this._tableLayoutPanel1);
         this.Name = "FormReportBankingAccount";
         this.Text = "Bankkontoauszug";
         this.Controls.SetChildIndex(this._tableLayoutPanel1, 0);
         this._tableLayoutPanel.ResumeLayout(false);
         this._tableLayoutPanel.PerformLayout();
         this._flowLayoutPanelButtons.ResumeLayout(false);
         this._flowLayoutPanelButtons.PerformLayout();
         this._toolStripContainer.ContentPanel.ResumeLayout(false);
         this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
         this._toolStripContainer.TopToolStripPanel.PerformLayout();
         this._toolStripContainer.ResumeLayout(false);
         this._toolStripContainer.PerformLayout();
         this._tableLayoutPanel1.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

   }

   #endregion

   private TableLayoutPanel _tableLayoutPanel;
   private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
   private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxBankingAccount;
   private Label _labelMandatoryClient;
   private Label _labelBankingAccount;
   private MelnoFen.Lib.ControlPeriodPicker _controlPeriodPicker;
   private FlowLayoutPanel _flowLayoutPanelButtons;
   private Button _buttonPrint;
   private Button _buttonExecute;
   private BellaZo.Payment.Lib.ControlBankMovements _controlBankMovements;
   private ToolStripContainer _toolStripContainer;
   private MelnoFen.Lib.ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;
   private TableLayoutPanel _tableLayoutPanel1;
   private Base.Lib.ToolStripColumnVisibility _toolStripIToggleVisibleColumns;
   private Button _buttonExport;
   private Button _buttonUpdate;
}
