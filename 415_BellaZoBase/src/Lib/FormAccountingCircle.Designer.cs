using BellaZo.Base.ReportsLib.Properties;


namespace BellaZo.Base.Lib
{
    partial class FormAccountingCircle
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private global::BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;

        private global::BellaZo.Base.Lib.ControlAccountingRowGrid _grid;

        private System.Windows.Forms.Panel _panel;

        private System.Windows.Forms.ToolStripContainer _toolStripContainer;

        private ToolStripColumnVisibility _toolStripColumnVisibility;

        private ToolStripAccountDegrees _toolStripAccountDegrees;

        private ToolStripCancelation _toolStripCancelation;

        private ToolStripCompressed _toolStripCompressed;

        private System.Windows.Forms.Panel _panelButtons;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private System.Windows.Forms.Button _buttonExport;
        private System.Windows.Forms.Button _buttonPrint;




        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAccountingCircle));
            this._panel = new System.Windows.Forms.Panel();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._grid = new global::BellaZo.Base.Lib.ControlAccountingRowGrid();
            this._toolStripManagementFormUserSettings = new global::BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings(this.components);
            this._toolStripColumnVisibility = new BellaZo.Base.Lib.ToolStripColumnVisibility();
            this._toolStripAccountDegrees = new BellaZo.Base.Lib.ToolStripAccountDegrees(this.components);
            this._toolStripCancelation = new BellaZo.Base.Lib.ToolStripCancelation(this.components);
            this._toolStripCompressed = new BellaZo.Base.Lib.ToolStripCompressed(this.components);
            this._panelButtons = new System.Windows.Forms.Panel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonExport = new System.Windows.Forms.Button();
            this._buttonPrint = new System.Windows.Forms.Button();
            this._panel.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            this.ReportGrid.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("ReportGrid.ColumnsWidth")));
            this.ReportGrid.VisibleColumns = new string[] {"ColumnAccountingDate",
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
            // _panel
            // 
            this._panel.Controls.Add(this._toolStripContainer);
            this._panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panel.Location = new System.Drawing.Point(0, 0);
            this._panel.Name = "_panel";
            this._panel.Padding = new System.Windows.Forms.Padding(8);
            this._panel.Size = new System.Drawing.Size(1264, 619);
            this._panel.TabIndex = 1;
            // 
            // _toolStripContainer
            // 
            this._toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._grid);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1248, 578);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.LeftToolStripPanelVisible = false;
            this._toolStripContainer.Location = new System.Drawing.Point(8, 8);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.RightToolStripPanelVisible = false;
            this._toolStripContainer.Size = new System.Drawing.Size(1248, 603);
            this._toolStripContainer.TabIndex = 1;
            this._toolStripContainer.Text = "toolStripContainer1";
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
            this._grid.AccountingCircleOrdering = global::BellaZo.Base.Lib.AccountingCircleOrdering.OrderByAccountingDate;
            this._grid.AutoCreateMenuForContext = false;
            this._grid.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("_grid.ColumnsWidth")));
            this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Filter;
            this._grid.ContextMain = null;
            this._grid.DefaultContextMenuStrip = null;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.ShowColumnBalance = false;
            this._grid.ShowDegreeMain = false;
            this._grid.ShowQuantified = false;
            this._grid.Size = new System.Drawing.Size(1248, 578);
            this._grid.TabIndex = 0;
            this._grid.TextColorDegreeDouble = System.Drawing.Color.Black;
            this._grid.TextColorDegreeInternal = System.Drawing.Color.DarkBlue;
            this._grid.TextColorDegreeOpenItem = System.Drawing.Color.DarkGreen;
            this._grid.VisibleColumns = new string[] {"ColumnAccountingDate",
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
            this._grid.ProgressChanged += new System.EventHandler(this.Grid_ProgressChanged);
            // 
            // _toolStripManagementFormUserSettings
            // 
            this._toolStripManagementFormUserSettings.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripManagementFormUserSettings.Location = new System.Drawing.Point(3, 0);
            this._toolStripManagementFormUserSettings.Name = "_toolStripManagementFormUserSettings";
            this._toolStripManagementFormUserSettings.Size = new System.Drawing.Size(85, 25);
            this._toolStripManagementFormUserSettings.TabIndex = 11;
            // 
            // _toolStripColumnVisibility
            // 
            this._toolStripColumnVisibility.ControlColumnVisibility = this._grid;
            this._toolStripColumnVisibility.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripColumnVisibility.Location = new System.Drawing.Point(88, 0);
            this._toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            this._toolStripColumnVisibility.Size = new System.Drawing.Size(71, 25);
            this._toolStripColumnVisibility.TabIndex = 0;
            // 
            // _toolStripAccountDegrees
            // 
            this._toolStripAccountDegrees.Control = this._grid;
            this._toolStripAccountDegrees.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripAccountDegrees.Location = new System.Drawing.Point(159, 0);
            this._toolStripAccountDegrees.Name = "_toolStripAccountDegrees";
            this._toolStripAccountDegrees.Size = new System.Drawing.Size(260, 25);
            this._toolStripAccountDegrees.TabIndex = 1;
            // 
            // _toolStripCancelation
            // 
            this._toolStripCancelation.Control = this._grid;
            this._toolStripCancelation.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripCancelation.Location = new System.Drawing.Point(419, 0);
            this._toolStripCancelation.Name = "_toolStripCancelation";
            this._toolStripCancelation.Size = new System.Drawing.Size(144, 25);
            this._toolStripCancelation.TabIndex = 2;
            // 
            // _toolStripCompressed
            // 
            this._toolStripCompressed.Control = this._grid;
            this._toolStripCompressed.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripCompressed.Location = new System.Drawing.Point(563, 0);
            this._toolStripCompressed.Name = "_toolStripCompressed";
            this._toolStripCompressed.Size = new System.Drawing.Size(102, 25);
            this._toolStripCompressed.TabIndex = 3;
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 619);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Padding = new System.Windows.Forms.Padding(0, 4, 4, 4);
            this._panelButtons.Size = new System.Drawing.Size(1264, 40);
            this._panelButtons.TabIndex = 36;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._buttonExport);
            this._flowLayoutPanel.Controls.Add(this._buttonPrint);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new System.Drawing.Point(0, 4);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(1260, 32);
            this._flowLayoutPanel.TabIndex = 0;
            // 
            // _buttonExport
            // 
            this._buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExport.Location = new System.Drawing.Point(1161, 3);
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Size = new System.Drawing.Size(96, 24);
            this._buttonExport.TabIndex = 24;
            this._buttonExport.Text = "&Exportieren";
            this._buttonExport.Click += new System.EventHandler(this.ButtonExport_Click);
            // 
            // _buttonPrint
            // 
            this._buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonPrint.Location = new System.Drawing.Point(1059, 3);
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Size = new System.Drawing.Size(96, 24);
            this._buttonPrint.TabIndex = 27;
            this._buttonPrint.Text = "&Drucken";
            this._buttonPrint.Click += new System.EventHandler(this.ButtonPrint_Click);
            // 
            // FormAccountingCircle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(1264, 681);
            this.Controls.Add(this._panel);
            this.Controls.Add(this._panelButtons);
            this.Name = "FormAccountingCircle";
            this.Text = "BuchungskreisanzeigeBuchungskreisanzeige";
            this.Controls.SetChildIndex(this._panelButtons, 0);
            this.Controls.SetChildIndex(this._panel, 0);
            this._panel.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this._panelButtons.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
