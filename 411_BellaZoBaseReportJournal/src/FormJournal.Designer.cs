namespace BellaZo.Base.ReportJournal {
    partial class FormJournal {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormJournal));
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._grid = new BellaZo.Base.Lib.ControlAccountingRowGrid();
            this._toolStripManagementFormUserSettings = new BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings(this.components);
            this._toolStripColumnVisibility = new BellaZo.Base.Lib.ToolStripColumnVisibility();
            this._toolStripAccountDegrees = new BellaZo.Base.Lib.ToolStripAccountDegrees(this.components);
            this._toolStripCancelation = new BellaZo.Base.Lib.ToolStripCancelation(this.components);
            this._toolStripCompressed = new BellaZo.Base.Lib.ToolStripCompressed(this.components);
            this._buttonExecute = new System.Windows.Forms.Button();
            this._buttonPrint = new System.Windows.Forms.Button();
            this._buttonExport = new System.Windows.Forms.Button();
            this._labelMandatoryClient = new System.Windows.Forms.Label();
            this._comboBoxMandatoryClient = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._controlNumericRange = new ControlNumericRange();
            this._labelNumber = new System.Windows.Forms.Label();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ReportGrid
            // 
            this.ReportGrid.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("ReportGrid.ColumnsWidth")));
            this.ReportGrid.VisibleColumns = new string[] {
        "ColumnAccountingDate",
        "ColumnDocumentDate",
        "ColumnDocumentNumber",
        "ColumnAccountingCircleText",
        "ColumnAccountTypeNumber",
        "ColumnAccountTypeName",
        "ColumnAccountNumber",
        "ColumnAccountName",
        "ColumnDebit",
        "ColumnCredit",
        "ColumnAccountingText",
        "ColumnMemo"};
            // 
            // _toolStripContainer
            // 
            this._toolStripContainer.BottomToolStripPanelVisible = false;
            this._tableLayoutPanel.SetColumnSpan(this._toolStripContainer, 2);
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._grid);
            resources.ApplyResources(this._toolStripContainer.ContentPanel, "_toolStripContainer.ContentPanel");
            resources.ApplyResources(this._toolStripContainer, "_toolStripContainer");
            this._toolStripContainer.LeftToolStripPanelVisible = false;
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.RightToolStripPanelVisible = false;
            // 
            // _toolStripContainer.TopToolStripPanel
            // 
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripManagementFormUserSettings);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripColumnVisibility);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripAccountDegrees);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripCancelation);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripCompressed);
            // 
            // _grid
            // 
            this._grid.AccountingCircleOrdering = BellaZo.Base.Lib.AccountingCircleOrdering.OrderById;
            this._grid.AutoCreateMenuForContext = false;
            this._grid.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("_grid.ColumnsWidth")));
            this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Report;
            this._grid.ContextMain = null;
            this._grid.DefaultContextMenuStrip = null;
            resources.ApplyResources(this._grid, "_grid");
            this._grid.Name = "_grid";
            this._grid.ShowColumnBalance = false;
            this._grid.ShowDegreeMain = false;
            this._grid.ShowQuantified = false;
            this._grid.TextColorDegreeDouble = System.Drawing.Color.Black;
            this._grid.TextColorDegreeInternal = System.Drawing.Color.DarkBlue;
            this._grid.TextColorDegreeOpenItem = System.Drawing.Color.DarkGreen;
            this._grid.VisibleColumns = new string[] {
        "ColumnAccountingDate",
        "ColumnAccountingCircleText",
        "ColumnAccountTypeNumber",
        "ColumnAccountNumber",
        "ColumnAccountName",
        "ColumnDebit",
        "ColumnCredit",
        "ColumnAccountingText",
        "ColumnMemo"};
            this._grid.ProgressChanged += new System.EventHandler(this._grid_ProgressChanged);
            // 
            // _toolStripManagementFormUserSettings
            // 
            resources.ApplyResources(this._toolStripManagementFormUserSettings, "_toolStripManagementFormUserSettings");
            this._toolStripManagementFormUserSettings.Name = "_toolStripManagementFormUserSettings";
            // 
            // _toolStripColumnVisibility
            // 
            this._toolStripColumnVisibility.ControlColumnVisibility = this._grid;
            resources.ApplyResources(this._toolStripColumnVisibility, "_toolStripColumnVisibility");
            this._toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            // 
            // _toolStripAccountDegrees
            // 
            this._toolStripAccountDegrees.Control = this._grid;
            resources.ApplyResources(this._toolStripAccountDegrees, "_toolStripAccountDegrees");
            this._toolStripAccountDegrees.Name = "_toolStripAccountDegrees";
            // 
            // _toolStripCancelation
            // 
            this._toolStripCancelation.Control = this._grid;
            resources.ApplyResources(this._toolStripCancelation, "_toolStripCancelation");
            this._toolStripCancelation.Name = "_toolStripCancelation";
            // 
            // _toolStripCompressed
            // 
            this._toolStripCompressed.Control = this._grid;
            resources.ApplyResources(this._toolStripCompressed, "_toolStripCompressed");
            this._toolStripCompressed.Name = "_toolStripCompressed";
            // 
            // _buttonExecute
            // 
            resources.ApplyResources(this._buttonExecute, "_buttonExecute");
            this._buttonExecute.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._buttonExecute.Name = "_buttonExecute";
            this._buttonExecute.Click += new System.EventHandler(this._buttonExecute_Click);
            // 
            // _buttonPrint
            // 
            resources.ApplyResources(this._buttonPrint, "_buttonPrint");
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Click += new System.EventHandler(this._buttonPrint_Click);
            // 
            // _buttonExport
            // 
            resources.ApplyResources(this._buttonExport, "_buttonExport");
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Click += new System.EventHandler(this._buttonExport_Click);
            // 
            // _labelMandatoryClient
            // 
            resources.ApplyResources(this._labelMandatoryClient, "_labelMandatoryClient");
            this._labelMandatoryClient.Name = "_labelMandatoryClient";
            // 
            // _comboBoxMandatoryClient
            // 
            resources.ApplyResources(this._comboBoxMandatoryClient, "_comboBoxMandatoryClient");
            this._comboBoxMandatoryClient.MinDropDownWidth = 200;
            this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
            this._comboBoxMandatoryClient.SelectedIndex = -1;
            this._comboBoxMandatoryClient.Changed += new System.EventHandler(this._comboBoxMandatoryClient_Changed);
            // 
            // _controlNumericRange
            // 
            this._controlNumericRange.ContextMain = null;
            this._controlNumericRange.DefaultContextMenuStrip = null;
            resources.ApplyResources(this._controlNumericRange, "_controlNumericRange");
            this._controlNumericRange.Name = "_controlNumericRange";
            this._controlNumericRange.Changed += new System.EventHandler(this._controlNumericRange_Changed);
            // 
            // _labelNumber
            // 
            resources.ApplyResources(this._labelNumber, "_labelNumber");
            this._labelNumber.Name = "_labelNumber";
            // 
            // _flowLayoutPanel
            // 
            this._tableLayoutPanel.SetColumnSpan(this._flowLayoutPanel, 2);
            this._flowLayoutPanel.Controls.Add(this._buttonExecute);
            this._flowLayoutPanel.Controls.Add(this._buttonExport);
            this._flowLayoutPanel.Controls.Add(this._buttonPrint);
            resources.ApplyResources(this._flowLayoutPanel, "_flowLayoutPanel");
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            // 
            // _tableLayoutPanel
            // 
            resources.ApplyResources(this._tableLayoutPanel, "_tableLayoutPanel");
            this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlNumericRange, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._flowLayoutPanel, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._labelNumber, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._toolStripContainer, 0, 3);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            // 
            // FormJournal
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "FormJournal";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormJournal_FormClosing);
            this.Load += new System.EventHandler(this.FormJournal_Load);
            this.Controls.SetChildIndex(this._tableLayoutPanel, 0);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this._flowLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button _buttonExecute;
        private System.Windows.Forms.Button _buttonPrint;
        private System.Windows.Forms.Button _buttonExport;
        private System.Windows.Forms.Label _labelNumber;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
        private System.Windows.Forms.Label _labelMandatoryClient;
        private BellaZo.Base.Lib.ControlAccountingRowGrid _grid;
        private ControlNumericRange _controlNumericRange;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.ToolStripContainer _toolStripContainer;
        private BellaZo.Base.Lib.ToolStripColumnVisibility _toolStripColumnVisibility;
        private BellaZo.Base.Lib.ToolStripAccountDegrees _toolStripAccountDegrees;
        private BellaZo.Base.Lib.ToolStripCompressed _toolStripCompressed;
        private BellaZo.Base.Lib.ToolStripCancelation _toolStripCancelation;
        private BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;
    }
}
