namespace BellaZo.Base.ReportDetails
{
  partial class FormDetails
  {
    private System.ComponentModel.IContainer components = null;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDetails));
      this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this._controlDetails = new BellaZo.Base.ReportDetails.ControlDetails();
      this._toolStripManagementFormUserSettings = new BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings(this.components);
      this._toolStripColumnVisibility = new BellaZo.Base.Lib.ToolStripColumnVisibility();
      this._toolStripCancelation = new BellaZo.Base.Lib.ToolStripCancelation(this.components);
      this._panelButtons = new System.Windows.Forms.Panel();
      this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this._buttonExport = new System.Windows.Forms.Button();
      this._buttonPrint = new System.Windows.Forms.Button();
      this._toolStripContainer.ContentPanel.SuspendLayout();
      this._toolStripContainer.TopToolStripPanel.SuspendLayout();
      this._toolStripContainer.SuspendLayout();
      this._panelButtons.SuspendLayout();
      this._flowLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _toolStripContainer
      // 
      this._toolStripContainer.ContentPanel.Controls.Add(this._controlDetails);
      this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(776, 463);
      this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this._toolStripContainer.Location = new System.Drawing.Point(0, 0);
      this._toolStripContainer.Name = "_toolStripContainer";
      this._toolStripContainer.Padding = new System.Windows.Forms.Padding(8);
      this._toolStripContainer.Size = new System.Drawing.Size(792, 504);
      this._toolStripContainer.TabIndex = 3;
      this._toolStripContainer.Text = "toolStripContainer1";
      this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripManagementFormUserSettings);
      this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripColumnVisibility);
      this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripCancelation);
      // 
      // _controlDetails
      // 
      this._controlDetails.ColumnProxiesCreated = false;
      this._controlDetails.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("_controlDetails.ColumnsWidth")));
      this._controlDetails.ContextMain = null;
      this._controlDetails.DefaultAccountingUnit = null;
      this._controlDetails.DefaultContextMenuStrip = null;
      this._controlDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlDetails.Location = new System.Drawing.Point(0, 0);
      this._controlDetails.Name = "_controlDetails";
      this._controlDetails.Size = new System.Drawing.Size(776, 463);
      this._controlDetails.TabIndex = 0;
      this._controlDetails.VisibleColumns = new string[] {
        "ColumnSource",
        "ColumnAccountingDate",
        "ColumnDocumentDate",
        "ColumnDocumentNumber",
        "ColumnText",
        "ColumnAmount",
        "ColumnMemo"};
      // 
      // _toolStripManagementFormUserSettings
      // 
      this._toolStripManagementFormUserSettings.Dock = System.Windows.Forms.DockStyle.None;
      this._toolStripManagementFormUserSettings.Location = new System.Drawing.Point(3, 0);
      this._toolStripManagementFormUserSettings.Name = "_toolStripManagementFormUserSettings";
      this._toolStripManagementFormUserSettings.Size = new System.Drawing.Size(85, 25);
      this._toolStripManagementFormUserSettings.TabIndex = 4;
      // 
      // _toolStripColumnVisibility
      // 
      this._toolStripColumnVisibility.ControlColumnVisibility = this._controlDetails;
      this._toolStripColumnVisibility.Dock = System.Windows.Forms.DockStyle.None;
      this._toolStripColumnVisibility.Location = new System.Drawing.Point(88, 0);
      this._toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
      this._toolStripColumnVisibility.Size = new System.Drawing.Size(71, 25);
      this._toolStripColumnVisibility.TabIndex = 3;
      // 
      // _toolStripCancelation
      // 
      this._toolStripCancelation.Control = this._controlDetails;
      this._toolStripCancelation.Dock = System.Windows.Forms.DockStyle.None;
      this._toolStripCancelation.Location = new System.Drawing.Point(159, 0);
      this._toolStripCancelation.Name = "_toolStripCancelation";
      this._toolStripCancelation.Size = new System.Drawing.Size(175, 25);
      this._toolStripCancelation.TabIndex = 2;
      // 
      // _panelButtons
      // 
      this._panelButtons.Controls.Add(this._flowLayoutPanel);
      this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._panelButtons.Location = new System.Drawing.Point(0, 504);
      this._panelButtons.Name = "_panelButtons";
      this._panelButtons.Padding = new System.Windows.Forms.Padding(0, 4, 4, 4);
      this._panelButtons.Size = new System.Drawing.Size(792, 40);
      this._panelButtons.TabIndex = 37;
      // 
      // _flowLayoutPanel
      // 
      this._flowLayoutPanel.Controls.Add(this._buttonExport);
      this._flowLayoutPanel.Controls.Add(this._buttonPrint);
      this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this._flowLayoutPanel.Location = new System.Drawing.Point(0, 4);
      this._flowLayoutPanel.Name = "_flowLayoutPanel";
      this._flowLayoutPanel.Size = new System.Drawing.Size(788, 32);
      this._flowLayoutPanel.TabIndex = 0;
      // 
      // _buttonExport
      // 
      this._buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this._buttonExport.Location = new System.Drawing.Point(689, 3);
      this._buttonExport.Name = "_buttonExport";
      this._buttonExport.Size = new System.Drawing.Size(96, 24);
      this._buttonExport.TabIndex = 24;
      this._buttonExport.Text = "&Exportieren";
      this._buttonExport.Click += new System.EventHandler(this._buttonExport_Click);
      // 
      // _buttonPrint
      // 
      this._buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this._buttonPrint.Location = new System.Drawing.Point(587, 3);
      this._buttonPrint.Name = "_buttonPrint";
      this._buttonPrint.Size = new System.Drawing.Size(96, 24);
      this._buttonPrint.TabIndex = 27;
      this._buttonPrint.Text = "&Drucken";
      this._buttonPrint.Click += new System.EventHandler(this._buttonPrint_Click);
      // 
      // FormDetails
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(792, 566);
      this.Controls.Add(this._toolStripContainer);
      this.Controls.Add(this._panelButtons);
      this.MinimumSize = new System.Drawing.Size(600, 200);
      this.Name = "FormDetails";
      this.Text = "Einzelbeträge";
      this.Controls.SetChildIndex(this._panelButtons, 0);
      this.Controls.SetChildIndex(this._toolStripContainer, 0);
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

    private System.Windows.Forms.ToolStripContainer _toolStripContainer;
    private BellaZo.Base.ReportDetails.ControlDetails _controlDetails;
    private BellaZo.Base.Lib.ToolStripCancelation _toolStripCancelation;
    private BellaZo.Base.Lib.ToolStripColumnVisibility _toolStripColumnVisibility;
    private System.Windows.Forms.Panel _panelButtons;
    private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
    private System.Windows.Forms.Button _buttonExport;
    private System.Windows.Forms.Button _buttonPrint;
    private BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;
  }
}
