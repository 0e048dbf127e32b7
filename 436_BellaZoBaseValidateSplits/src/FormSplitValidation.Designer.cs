namespace BellaZo.Base.ValidateSplits
{
	partial class FormSplitValidation
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSplitValidation));
            this._panelTop = new System.Windows.Forms.Panel();
            this._panelLeft = new System.Windows.Forms.Panel();
            this._controlSelector = new BellaZo.Base.Lib.ControlAccountingCircleSelector();
            this._panelRight = new System.Windows.Forms.Panel();
            this._panelPeriod = new System.Windows.Forms.Panel();
            this._controlPeriodPicker = new BellaZo.MelnoFen.Lib.ControlPeriodPicker();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonExecute = new System.Windows.Forms.Button();
            this._buttonExport = new System.Windows.Forms.Button();
            this._buttonPrint = new System.Windows.Forms.Button();
            this._panelBottom = new System.Windows.Forms.Panel();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._grid = new BellaZo.Base.Lib.ControlSubtotalGrid();
            this._toolStripManagementFormUserSettings = new BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings(this.components);
            this._toolStripColumnVisibility = new BellaZo.Base.Lib.ToolStripColumnVisibility();
            this._toolStripExpandAndCollapseAll = new BellaZo.Base.Lib.ToolStripExpandAndCollapseAll();
            this._toolStripValueColors = new BellaZo.Base.Lib.ToolStripValueColors();
            this._toolStripNullValueVisibility = new BellaZo.Base.Lib.ToolStripNullValueVisibility();
            this._panelTop.SuspendLayout();
            this._panelLeft.SuspendLayout();
            this._panelRight.SuspendLayout();
            this._panelPeriod.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this._panelBottom.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._panelLeft);
            this._panelTop.Controls.Add(this._panelRight);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(1264, 133);
            this._panelTop.TabIndex = 10;
            // 
            // _panelLeft
            // 
            this._panelLeft.Controls.Add(this._controlSelector);
            this._panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelLeft.Location = new System.Drawing.Point(0, 0);
            this._panelLeft.Name = "_panelLeft";
            this._panelLeft.Padding = new System.Windows.Forms.Padding(8, 16, 0, 8);
            this._panelLeft.Size = new System.Drawing.Size(952, 133);
            this._panelLeft.TabIndex = 7;
            // 
            // _controlSelector
            // 
            this._controlSelector.Account = null;
            this._controlSelector.AccountDegree = BellaZo.Base.Lib.AccountDegree.Undefined;
            this._controlSelector.AccountingUnit = null;
            this._controlSelector.AccountType = null;
            this._controlSelector.Assessment = null;
            this._controlSelector.AutoCreateMenuForContext = false;
            this._controlSelector.ContextMain = null;
            this._controlSelector.DefaultContextMenuStrip = null;
            this._controlSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelector.DocumentType = null;
            this._controlSelector.LabelWidth = 108;
            this._controlSelector.Location = new System.Drawing.Point(8, 16);
            this._controlSelector.MandatoryClient = null;
            this._controlSelector.Name = "_controlSelector";
            this._controlSelector.ShowAccount = false;
            this._controlSelector.ShowAccountDegree = false;
            this._controlSelector.ShowAccountingUnit = false;
            this._controlSelector.ShowAccountType = false;
            this._controlSelector.ShowAssessment = false;
            this._controlSelector.ShowDocumentType = false;
            this._controlSelector.ShowUser = false;
            this._controlSelector.Size = new System.Drawing.Size(944, 109);
            this._controlSelector.TabIndex = 0;
            this._controlSelector.UserCreation = null;
            this._controlSelector.Changed += new System.EventHandler(this._controlSelector_Changed);
            // 
            // _panelRight
            // 
            this._panelRight.Controls.Add(this._panelPeriod);
            this._panelRight.Controls.Add(this._panelButtons);
            this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._panelRight.Location = new System.Drawing.Point(952, 0);
            this._panelRight.Name = "_panelRight";
            this._panelRight.Size = new System.Drawing.Size(312, 133);
            this._panelRight.TabIndex = 8;
            // 
            // _panelPeriod
            // 
            this._panelPeriod.Controls.Add(this._controlPeriodPicker);
            this._panelPeriod.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelPeriod.Location = new System.Drawing.Point(0, 0);
            this._panelPeriod.Name = "_panelPeriod";
            this._panelPeriod.Padding = new System.Windows.Forms.Padding(8, 16, 8, 0);
            this._panelPeriod.Size = new System.Drawing.Size(312, 93);
            this._panelPeriod.TabIndex = 11;
            // 
            // _controlPeriodPicker
            // 
            this._controlPeriodPicker.AutoScroll = true;
            this._controlPeriodPicker.AutoSelect = true;
            this._controlPeriodPicker.Begin = null;
            this._controlPeriodPicker.DatePeriod = null;
            this._controlPeriodPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlPeriodPicker.End = null;
            this._controlPeriodPicker.LabelWidth = 96;
            this._controlPeriodPicker.Location = new System.Drawing.Point(8, 16);
            this._controlPeriodPicker.Name = "_controlPeriodPicker";
            this._controlPeriodPicker.Size = new System.Drawing.Size(296, 77);
            this._controlPeriodPicker.TabIndex = 7;
            this._controlPeriodPicker.Changed += new System.EventHandler(this._controlPeriodPicker_Changed);
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 93);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Padding = new System.Windows.Forms.Padding(0, 4, 4, 4);
            this._panelButtons.Size = new System.Drawing.Size(312, 40);
            this._panelButtons.TabIndex = 10;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._buttonExecute);
            this._flowLayoutPanel.Controls.Add(this._buttonExport);
            this._flowLayoutPanel.Controls.Add(this._buttonPrint);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new System.Drawing.Point(0, 4);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(308, 32);
            this._flowLayoutPanel.TabIndex = 0;
            // 
            // _buttonExecute
            // 
            this._buttonExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExecute.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExecute.Location = new System.Drawing.Point(209, 3);
            this._buttonExecute.Name = "_buttonExecute";
            this._buttonExecute.Size = new System.Drawing.Size(96, 24);
            this._buttonExecute.TabIndex = 3;
            this._buttonExecute.Text = "A&uswerten";
            this._buttonExecute.Click += new System.EventHandler(this._buttonExecute_Click);
            // 
            // _buttonExport
            // 
            this._buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExport.Location = new System.Drawing.Point(107, 3);
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Size = new System.Drawing.Size(96, 24);
            this._buttonExport.TabIndex = 5;
            this._buttonExport.Text = "E&xportieren";
            this._buttonExport.Click += new System.EventHandler(this._buttonExport_Click);
            // 
            // _buttonPrint
            // 
            this._buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonPrint.Location = new System.Drawing.Point(5, 3);
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Size = new System.Drawing.Size(96, 24);
            this._buttonPrint.TabIndex = 6;
            this._buttonPrint.Text = "&Drucken";
            this._buttonPrint.Click += new System.EventHandler(this._buttonPrint_Click);
            // 
            // _panelBottom
            // 
            this._panelBottom.Controls.Add(this._toolStripContainer);
            this._panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelBottom.Location = new System.Drawing.Point(0, 133);
            this._panelBottom.Name = "_panelBottom";
            this._panelBottom.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this._panelBottom.Size = new System.Drawing.Size(1264, 526);
            this._panelBottom.TabIndex = 11;
            // 
            // _toolStripContainer
            // 
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._grid);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1248, 493);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.Location = new System.Drawing.Point(8, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.Size = new System.Drawing.Size(1248, 518);
            this._toolStripContainer.TabIndex = 2;
            this._toolStripContainer.Text = "toolStripContainer1";
            // 
            // _toolStripContainer.TopToolStripPanel
            // 
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripManagementFormUserSettings);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripColumnVisibility);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripExpandAndCollapseAll);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripValueColors);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripNullValueVisibility);
            // 
            // _grid
            // 
            this._grid.AutoHideEmptyColumns = false;
            this._grid.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("_grid.ColumnsWidth")));
            this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Report;
            this._grid.ContextMain = null;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.EnableRemarks = true;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.NullValueVisibility = BellaZo.Base.Lib.NullValueVisibility.All;
            this._grid.PreSetColumnsFixed = true;
            this._grid.RootSymbol = null;
            this._grid.Size = new System.Drawing.Size(1248, 493);
            this._grid.TabIndex = 1;
            this._grid.TextColorNegative = System.Drawing.SystemColors.ControlText;
            this._grid.TextColorPositive = System.Drawing.SystemColors.ControlText;
            this._grid.TextColorZero = System.Drawing.Color.Black;
            this._grid.VisibleColumns = new string[] {
        "ColumnNumber",
        "ColumnName",
        "ColumnRemarks"};
            this._grid.VisibleRemarks = true;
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
            this._toolStripColumnVisibility.ControlColumnVisibility = ((BellaZo.Base.Lib.ISettingColumns)(this._grid));
            this._toolStripColumnVisibility.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripColumnVisibility.Location = new System.Drawing.Point(88, 0);
            this._toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            this._toolStripColumnVisibility.Size = new System.Drawing.Size(71, 25);
            this._toolStripColumnVisibility.TabIndex = 0;
            // 
            // _toolStripExpandAndCollapseAll
            // 
            this._toolStripExpandAndCollapseAll.ControlExpandAndCollapseAll = ((BellaZo.Base.Lib.ISettingExpandAndCollapseAll)(this._grid));
            this._toolStripExpandAndCollapseAll.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripExpandAndCollapseAll.Location = new System.Drawing.Point(159, 0);
            this._toolStripExpandAndCollapseAll.Name = "_toolStripExpandAndCollapseAll";
            this._toolStripExpandAndCollapseAll.Size = new System.Drawing.Size(58, 25);
            this._toolStripExpandAndCollapseAll.TabIndex = 1;
            // 
            // _toolStripValueColors
            // 
            this._toolStripValueColors.Control = ((BellaZo.Base.Lib.ISettingValueColors)(this._grid));
            this._toolStripValueColors.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripValueColors.Location = new System.Drawing.Point(217, 0);
            this._toolStripValueColors.Name = "_toolStripValueColors";
            this._toolStripValueColors.Size = new System.Drawing.Size(145, 25);
            this._toolStripValueColors.TabIndex = 8;
            // 
            // _toolStripNullValueVisibility
            // 
            this._toolStripNullValueVisibility.Control = ((BellaZo.Base.Lib.ISettingNullValues)(this._grid));
            this._toolStripNullValueVisibility.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripNullValueVisibility.Location = new System.Drawing.Point(362, 0);
            this._toolStripNullValueVisibility.Name = "_toolStripNullValueVisibility";
            this._toolStripNullValueVisibility.Size = new System.Drawing.Size(297, 25);
            this._toolStripNullValueVisibility.TabIndex = 2;
            // 
            // FormSplitValidation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1264, 681);
            this.Controls.Add(this._panelBottom);
            this.Controls.Add(this._panelTop);
            this.Name = "FormSplitValidation";
            this.Text = "Verprobung";
            this.Controls.SetChildIndex(this._panelTop, 0);
            this.Controls.SetChildIndex(this._panelBottom, 0);
            this._panelTop.ResumeLayout(false);
            this._panelLeft.ResumeLayout(false);
            this._panelRight.ResumeLayout(false);
            this._panelPeriod.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this._panelBottom.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

        private System.Windows.Forms.Panel _panelTop;
        private System.Windows.Forms.Panel _panelLeft;
        private BellaZo.Base.Lib.ControlSubtotalGrid _grid;
        private System.Windows.Forms.Panel _panelRight;
        private System.Windows.Forms.Panel _panelPeriod;
        private MelnoFen.Lib.ControlPeriodPicker _controlPeriodPicker;
        private System.Windows.Forms.Panel _panelButtons;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private System.Windows.Forms.Button _buttonExecute;
        private System.Windows.Forms.Button _buttonExport;
        private System.Windows.Forms.Button _buttonPrint;
        private System.Windows.Forms.Panel _panelBottom;
        private System.Windows.Forms.ToolStripContainer _toolStripContainer;
        private Lib.ToolStripColumnVisibility _toolStripColumnVisibility;
        private Lib.ControlAccountingCircleSelector _controlSelector;
        private Lib.ToolStripExpandAndCollapseAll _toolStripExpandAndCollapseAll;
        private Lib.ToolStripNullValueVisibility _toolStripNullValueVisibility;
        private Lib.ToolStripValueColors _toolStripValueColors;
        private MelnoFen.Lib.ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;
		#endregion
	}
}
