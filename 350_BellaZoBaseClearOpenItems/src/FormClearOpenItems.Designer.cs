namespace BellaZo.Base.ClearOpenItems
{
    partial class FormClearOpenItems
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BellaZo.Base.Lib.ControlNavigator _controlNavigator;
        private ReportsLib.ControlOpenItemList _controlOpenItemList;
        private MelnoFen.Lib.ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;
        private System.Windows.Forms.ToolStripContainer _toolStripContainer;
        private MelnoFen.Lib.ComponentSearch _componentSearch;
        Lib.ToolStripColumnVisibility _toolStripColumnVisibility;
        ReportsLib.ToolStripOpenItemViewSelection _toolStripOpenItemViewSelection;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormClearOpenItems));
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._flowLayoutPanelBottom = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonBook = new System.Windows.Forms.Button();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._controlOpenItemList = new BellaZo.Base.ReportsLib.ControlOpenItemList();
            this._toolStripManagementFormUserSettings = new BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings(this.components);
            this._toolStripColumnVisibility = new BellaZo.Base.Lib.ToolStripColumnVisibility();
            this._toolStripOpenItemViewSelection = new BellaZo.Base.ReportsLib.ToolStripOpenItemViewSelection(this.components);
            this._flowLayoutPanelTop = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonExecute = new System.Windows.Forms.Button();
            this._buttonExport = new System.Windows.Forms.Button();
            this._buttonPrint = new System.Windows.Forms.Button();
            this._comboBoxAssessment = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAssessment = new System.Windows.Forms.Label();
            this._controlNavigator = new BellaZo.Base.Lib.ControlNavigator();
            this._componentSearch = new BellaZo.MelnoFen.Lib.ComponentSearch(this.components);
            this._tableLayoutPanel.SuspendLayout();
            this._flowLayoutPanelBottom.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this._flowLayoutPanelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._flowLayoutPanelBottom, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._toolStripContainer, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._flowLayoutPanelTop, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAssessment, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelAssessment, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlNavigator, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(8, 16, 8, 0);
            this._tableLayoutPanel.RowCount = 7;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(1264, 659);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _flowLayoutPanelBottom
            // 
            this._tableLayoutPanel.SetColumnSpan(this._flowLayoutPanelBottom, 2);
            this._flowLayoutPanelBottom.Controls.Add(this._buttonBook);
            this._flowLayoutPanelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanelBottom.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanelBottom.Location = new System.Drawing.Point(8, 619);
            this._flowLayoutPanelBottom.Margin = new System.Windows.Forms.Padding(0);
            this._flowLayoutPanelBottom.Name = "_flowLayoutPanelBottom";
            this._flowLayoutPanelBottom.Size = new System.Drawing.Size(1248, 40);
            this._flowLayoutPanelBottom.TabIndex = 9;
            // 
            // _buttonBook
            // 
            this._buttonBook.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonBook.Enabled = false;
            this._buttonBook.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonBook.Location = new System.Drawing.Point(1152, 8);
            this._buttonBook.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
            this._buttonBook.Name = "_buttonBook";
            this._buttonBook.Size = new System.Drawing.Size(96, 24);
            this._buttonBook.TabIndex = 0;
            this._buttonBook.Text = "Buchen";
            this._buttonBook.Click += new System.EventHandler(this.ButtonBook_Click);
            // 
            // _toolStripContainer
            // 
            this._tableLayoutPanel.SetColumnSpan(this._toolStripContainer, 2);
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._controlOpenItemList);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1248, 442);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.Location = new System.Drawing.Point(8, 152);
            this._toolStripContainer.Margin = new System.Windows.Forms.Padding(0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.Size = new System.Drawing.Size(1248, 467);
            this._toolStripContainer.TabIndex = 1;
            this._toolStripContainer.Text = "toolStripContainer1";
            // 
            // _toolStripContainer.TopToolStripPanel
            // 
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripManagementFormUserSettings);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripColumnVisibility);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripOpenItemViewSelection);
            // 
            // _controlOpenItemList
            // 
            this._controlOpenItemList.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("_controlOpenItemList.ColumnsWidth")));
            this._controlOpenItemList.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Setting;
            this._controlOpenItemList.ContextMain = null;
            this._controlOpenItemList.CurrentView = BellaZo.Base.ReportsLib.OpenItemView.Both;
            this._controlOpenItemList.DefaultContextMenuStrip = null;
            this._controlOpenItemList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlOpenItemList.IsClearingSuggestionEnabled = false;
            this._controlOpenItemList.Location = new System.Drawing.Point(0, 0);
            this._controlOpenItemList.Name = "_controlOpenItemList";
            this._controlOpenItemList.ShowOnlyNotClear = false;
            this._controlOpenItemList.Size = new System.Drawing.Size(1248, 442);
            this._controlOpenItemList.TabIndex = 0;
            this._controlOpenItemList.VisibleColumns = new string[] {
        "columnDummy",
        "columnCheck",
        "ColumnNumber",
        "ColumnName",
        "ColumnAmount",
        "ColumnCount",
        "ColumnLastChangeDebit",
        "ColumnLastChangeCredit",
        "ColumnTermsStart",
        "ColumnTerms"};
            this._controlOpenItemList.ProgressChanged += new System.EventHandler(this.ControlOpenItemList_ProgressChanged);
            this._controlOpenItemList.Changed += new System.EventHandler(this.ControlOpenItemList_Changed);
            // 
            // _toolStripManagementFormUserSettings
            // 
            this._toolStripManagementFormUserSettings.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripManagementFormUserSettings.Location = new System.Drawing.Point(3, 0);
            this._toolStripManagementFormUserSettings.Name = "_toolStripManagementFormUserSettings";
            this._toolStripManagementFormUserSettings.Size = new System.Drawing.Size(85, 25);
            this._toolStripManagementFormUserSettings.TabIndex = 0;
            // 
            // _toolStripColumnVisibility
            // 
            this._toolStripColumnVisibility.ControlColumnVisibility = this._controlOpenItemList;
            this._toolStripColumnVisibility.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripColumnVisibility.Location = new System.Drawing.Point(88, 0);
            this._toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            this._toolStripColumnVisibility.Size = new System.Drawing.Size(71, 25);
            this._toolStripColumnVisibility.TabIndex = 1;
            // 
            // _toolStripOpenItemViewSelection
            // 
            this._toolStripOpenItemViewSelection.Control = this._controlOpenItemList;
            this._toolStripOpenItemViewSelection.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripOpenItemViewSelection.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this._toolStripOpenItemViewSelection.Location = new System.Drawing.Point(162, 0);
            this._toolStripOpenItemViewSelection.Name = "_toolStripOpenItemViewSelection";
            this._toolStripOpenItemViewSelection.Size = new System.Drawing.Size(153, 25);
            this._toolStripOpenItemViewSelection.TabIndex = 2;
            this._toolStripOpenItemViewSelection.Text = "nur eindeutige";
            // 
            // _flowLayoutPanelTop
            // 
            this._tableLayoutPanel.SetColumnSpan(this._flowLayoutPanelTop, 2);
            this._flowLayoutPanelTop.Controls.Add(this._buttonExecute);
            this._flowLayoutPanelTop.Controls.Add(this._buttonExport);
            this._flowLayoutPanelTop.Controls.Add(this._buttonPrint);
            this._flowLayoutPanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanelTop.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanelTop.Location = new System.Drawing.Point(8, 112);
            this._flowLayoutPanelTop.Margin = new System.Windows.Forms.Padding(0);
            this._flowLayoutPanelTop.Name = "_flowLayoutPanelTop";
            this._flowLayoutPanelTop.Size = new System.Drawing.Size(1248, 40);
            this._flowLayoutPanelTop.TabIndex = 7;
            // 
            // _buttonExecute
            // 
            this._buttonExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExecute.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExecute.Location = new System.Drawing.Point(1152, 8);
            this._buttonExecute.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
            this._buttonExecute.Name = "_buttonExecute";
            this._buttonExecute.Size = new System.Drawing.Size(96, 24);
            this._buttonExecute.TabIndex = 2;
            this._buttonExecute.Text = "A&uswerten";
            this._buttonExecute.Click += new System.EventHandler(this.ButtonExecute_Click);
            // 
            // _buttonExport
            // 
            this._buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExport.Enabled = false;
            this._buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExport.Location = new System.Drawing.Point(1048, 8);
            this._buttonExport.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Size = new System.Drawing.Size(96, 24);
            this._buttonExport.TabIndex = 1;
            this._buttonExport.Text = "Exportieren";
            this._buttonExport.Click += new System.EventHandler(this.ButtonExport_Click);
            // 
            // _buttonPrint
            // 
            this._buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonPrint.Enabled = false;
            this._buttonPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonPrint.Location = new System.Drawing.Point(944, 8);
            this._buttonPrint.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Size = new System.Drawing.Size(96, 24);
            this._buttonPrint.TabIndex = 0;
            this._buttonPrint.Text = "Drucken";
            this._buttonPrint.Click += new System.EventHandler(this.ButtonPrint_Click);
            // 
            // _comboBoxAssessment
            // 
            this._comboBoxAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAssessment.Location = new System.Drawing.Point(112, 16);
            this._comboBoxAssessment.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAssessment.MinDropDownWidth = 200;
            this._comboBoxAssessment.Name = "_comboBoxAssessment";
            this._comboBoxAssessment.SelectedIndex = -1;
            this._comboBoxAssessment.Size = new System.Drawing.Size(1144, 24);
            this._comboBoxAssessment.TabIndex = 5;
            // 
            // _labelAssessment
            // 
            this._labelAssessment.AutoEllipsis = true;
            this._labelAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAssessment.Location = new System.Drawing.Point(8, 16);
            this._labelAssessment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAssessment.Name = "_labelAssessment";
            this._labelAssessment.Size = new System.Drawing.Size(104, 20);
            this._labelAssessment.TabIndex = 4;
            this._labelAssessment.Text = "Bewertungs&schema:";
            this._labelAssessment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlNavigator
            // 
            this._controlNavigator.AccountDegree = BellaZo.Base.Lib.AccountDegree.Double;
            this._controlNavigator.AutoCreateMenuForContext = false;
            this._tableLayoutPanel.SetColumnSpan(this._controlNavigator, 2);
            this._controlNavigator.ContextMain = null;
            this._controlNavigator.DefaultContextMenuStrip = null;
            this._controlNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNavigator.Location = new System.Drawing.Point(8, 40);
            this._controlNavigator.Margin = new System.Windows.Forms.Padding(0);
            this._controlNavigator.Name = "_controlNavigator";
            this._tableLayoutPanel.SetRowSpan(this._controlNavigator, 3);
            this._controlNavigator.ShowAccountDegree = false;
            this._controlNavigator.ShowAccountDegree4 = false;
            this._controlNavigator.ShowAccountDegree5 = false;
            this._controlNavigator.Size = new System.Drawing.Size(1248, 72);
            this._controlNavigator.TabIndex = 6;
            this._controlNavigator.TextLabelAccountType = "Konten&art:";
            this._controlNavigator.AccountChanged += new System.EventHandler(this.ControlNavigator_AccountChanged);
            // 
            // _componentSearch
            // 
            this._componentSearch.FormDetail = null;
            this._componentSearch.FormStartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this._componentSearch.NotifyFailedSearch = false;
            this._componentSearch.SimpleSearch = this._controlOpenItemList;
            // 
            // FormClearOpenItems
            // 
            this.ClientSize = new System.Drawing.Size(1264, 681);
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "FormClearOpenItems";
            this.Text = "Offene Posten ausziffern";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormClearOpenItems_FormClosing);
            this.Controls.SetChildIndex(this._tableLayoutPanel, 0);
            this._tableLayoutPanel.ResumeLayout(false);
            this._flowLayoutPanelBottom.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this._flowLayoutPanelTop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanelTop;
        private System.Windows.Forms.Button _buttonExecute;
        private System.Windows.Forms.Button _buttonExport;
        private System.Windows.Forms.Button _buttonPrint;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanelBottom;
        private System.Windows.Forms.Button _buttonBook;
        private System.Windows.Forms.Label _labelAssessment;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAssessment;
    }
}
