using System.Drawing;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib.Components;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportCrossTable
{
    partial class FormCrossTable
    {
        private System.ComponentModel.IContainer components;
        private Button _buttonExport;
        private Button _buttonExecute;
        private Button _buttonPrint;
        private ToolStripMenuItem _toolStripMenuItemTranspose;
        private FlowLayoutPanel _flowLayoutPanel;
        private ControlCrossTable _controlCrossTable;
        private ContextMenuStrip _contextMenuStrip;
        private ControlPeriodPicker _controlPeriodPicker;
        private ControlSettingsCrossTable _controlSettings;
        private ToolStripColumnVisibility _toolStripColumnVisibility;
        private ToolStripValueColors _toolStripValueColors;
        private ToolStripNullValueVisibility _toolStripNullValueVisibility;
        private ToolStripContainer _toolStripContainer;
        private ToolStripQuantified _toolStripQuantified;
        private Panel _panelTop;
        private Panel _panelTopLeft;
        private Panel _panelTopRight;
        private Panel _panelBottom;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _flowLayoutPanel = new FlowLayoutPanel();
            _buttonExecute = new Button();
            _buttonExport = new Button();
            _buttonPrint = new Button();
            _toolStripMenuItemTranspose = new ToolStripMenuItem();
            _controlPeriodPicker = new ControlPeriodPicker();
            _toolStripContainer = new ToolStripContainer();
            _controlCrossTable = new ControlCrossTable();
            _toolStripNullValueVisibility = new ToolStripNullValueVisibility();
            _toolStripQuantified = new ToolStripQuantified(components);
            _toolStripColumnVisibility = new ToolStripColumnVisibility();
            _toolStripValueColors = new ToolStripValueColors();
            _contextMenuStrip = new ContextMenuStrip(components);
            _panelTop = new Panel();
            _panelTopLeft = new Panel();
            _controlSettings = new ControlSettingsCrossTable();
            _panelTopRight = new Panel();
            _panelBottom = new Panel();
            _flowLayoutPanel.SuspendLayout();
            _toolStripContainer.ContentPanel.SuspendLayout();
            _toolStripContainer.TopToolStripPanel.SuspendLayout();
            _toolStripContainer.SuspendLayout();
            _panelTop.SuspendLayout();
            _panelTopLeft.SuspendLayout();
            _panelTopRight.SuspendLayout();
            _panelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // _flowLayoutPanel
            // 
            _flowLayoutPanel.Controls.Add(_buttonExecute);
            _flowLayoutPanel.Controls.Add(_buttonExport);
            _flowLayoutPanel.Controls.Add(_buttonPrint);
            _flowLayoutPanel.Dock = DockStyle.Bottom;
            _flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            _flowLayoutPanel.Location = new Point(0, 136);
            _flowLayoutPanel.Name = "_flowLayoutPanel";
            _flowLayoutPanel.Size = new Size(304, 24);
            _flowLayoutPanel.TabIndex = 2;
            // 
            // _buttonExecute
            // 
            _buttonExecute.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttonExecute.DialogResult = DialogResult.OK;
            _buttonExecute.Enabled = false;
            _buttonExecute.FlatStyle = FlatStyle.System;
            _buttonExecute.Location = new Point(208, 0);
            _buttonExecute.Margin = new Padding(8, 0, 0, 0);
            _buttonExecute.Name = "_buttonExecute";
            _buttonExecute.Size = new Size(96, 24);
            _buttonExecute.TabIndex = 2;
            _buttonExecute.Text = "Auswerten";
            _buttonExecute.Click += _buttonExecute_Click;
            // 
            // _buttonExport
            // 
            _buttonExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttonExport.Enabled = false;
            _buttonExport.FlatStyle = FlatStyle.System;
            _buttonExport.Location = new Point(104, 0);
            _buttonExport.Margin = new Padding(8, 0, 0, 0);
            _buttonExport.Name = "_buttonExport";
            _buttonExport.Size = new Size(96, 24);
            _buttonExport.TabIndex = 1;
            _buttonExport.Text = "Exportieren";
            _buttonExport.Click += _buttonExport_Click;
            // 
            // _buttonPrint
            // 
            _buttonPrint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttonPrint.Enabled = false;
            _buttonPrint.FlatStyle = FlatStyle.System;
            _buttonPrint.Location = new Point(0, 0);
            _buttonPrint.Margin = new Padding(0);
            _buttonPrint.Name = "_buttonPrint";
            _buttonPrint.Size = new Size(96, 24);
            _buttonPrint.TabIndex = 0;
            _buttonPrint.Text = "Drucken";
            _buttonPrint.Click += _buttonPrint_Click;
            // 
            // _toolStripMenuItemTranspose
            // 
            _toolStripMenuItemTranspose.Name = "_toolStripMenuItemTranspose";
            _toolStripMenuItemTranspose.Size = new Size(170, 22);
            _toolStripMenuItemTranspose.Text = "Transponieren";
            // 
            // _controlPeriodPicker
            // 
            _controlPeriodPicker.AutoScroll = true;
            _controlPeriodPicker.AutoSelect = true;
            _controlPeriodPicker.Begin = null;
            _controlPeriodPicker.DatePeriod = null;
            _controlPeriodPicker.Dock = DockStyle.Fill;
            _controlPeriodPicker.End = null;
            _controlPeriodPicker.Location = new Point(0, 0);
            _controlPeriodPicker.Name = "_controlPeriodPicker";
            _controlPeriodPicker.Size = new Size(304, 136);
            _controlPeriodPicker.TabIndex = 1;
            _controlPeriodPicker.Changed += _controlPeriodPicker_Changed;
            // 
            // _toolStripContainer
            // 
            _toolStripContainer.BottomToolStripPanelVisible = false;
            _toolStripContainer.ContentPanel.Controls.Add(_controlCrossTable);
            _toolStripContainer.ContentPanel.Size = new Size(1248, 442);
            _toolStripContainer.Dock = DockStyle.Fill;
            _toolStripContainer.LeftToolStripPanelVisible = false;
            _toolStripContainer.Location = new Point(8, 8);
            _toolStripContainer.Name = "_toolStripContainer";
            _toolStripContainer.RightToolStripPanelVisible = false;
            _toolStripContainer.Size = new Size(1248, 467);
            _toolStripContainer.TabIndex = 13;
            _toolStripContainer.Text = "toolStripContainer1";
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripColumnVisibility);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripValueColors);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripNullValueVisibility);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripQuantified);
            // 
            // _controlCrossTable
            // 
            _controlCrossTable.ContextCategory = ContextFunctionCategory.Report;
            _controlCrossTable.ContextMain = null;
            _controlCrossTable.DefaultContextMenuStrip = null;
            _controlCrossTable.Dock = DockStyle.Fill;
            _controlCrossTable.Location = new Point(0, 0);
            _controlCrossTable.Margin = new Padding(5);
            _controlCrossTable.Name = "_controlCrossTable";
            _controlCrossTable.NullValueVisibility = default(NullValueVisibility);
            _controlCrossTable.ShowQuantified = false;
            _controlCrossTable.Size = new Size(1248, 442);
            _controlCrossTable.TabIndex = 4;
            _controlCrossTable.TextColorNegative = SystemColors.ControlText;
            _controlCrossTable.TextColorPositive = SystemColors.ControlText;
            _controlCrossTable.TextColorZero = Color.Black;
            _controlCrossTable.VisibleColumns = new[] { "ColumnNumber", "ColumnName" };
            // 
            // _toolStripNullValueVisibility
            // 
            _toolStripNullValueVisibility.Control = _controlCrossTable;
            _toolStripNullValueVisibility.Dock = DockStyle.None;
            _toolStripNullValueVisibility.ImageScalingSize = new Size(20, 20);
            _toolStripNullValueVisibility.Location = new Point(219, 0);
            _toolStripNullValueVisibility.Name = "_toolStripNullValueVisibility";
            _toolStripNullValueVisibility.Size = new Size(297, 25);
            _toolStripNullValueVisibility.TabIndex = 12;
            // 
            // _toolStripQuantified
            // 
            _toolStripQuantified.Control = _controlCrossTable;
            _toolStripQuantified.Dock = DockStyle.None;
            _toolStripQuantified.ImageScalingSize = new Size(20, 20);
            _toolStripQuantified.Location = new Point(516, 0);
            _toolStripQuantified.Name = "_toolStripQuantified";
            _toolStripQuantified.ShowQuantified = false;
            _toolStripQuantified.Size = new Size(88, 25);
            _toolStripQuantified.TabIndex = 13;
            _toolStripQuantified.Visible = false;
            _toolStripQuantified.ShowQuantifiedChanged += _toolStripQuantified_ShowQuantifiedChanged;
            // 
            // _toolStripColumnVisibility
            // 
            _toolStripColumnVisibility.ControlColumnVisibility = _controlCrossTable;
            _toolStripColumnVisibility.Dock = DockStyle.None;
            _toolStripColumnVisibility.ImageScalingSize = new Size(20, 20);
            _toolStripColumnVisibility.Location = new Point(3, 0);
            _toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            _toolStripColumnVisibility.Size = new Size(71, 25);
            _toolStripColumnVisibility.TabIndex = 9;
            // 
            // _toolStripValueColors
            // 
            _toolStripValueColors.Control = _controlCrossTable;
            _toolStripValueColors.Dock = DockStyle.None;
            _toolStripValueColors.ImageScalingSize = new Size(20, 20);
            _toolStripValueColors.Location = new Point(74, 0);
            _toolStripValueColors.Name = "_toolStripValueColors";
            _toolStripValueColors.Size = new Size(145, 25);
            _toolStripValueColors.TabIndex = 10;
            // 
            // _contextMenuStrip
            // 
            _contextMenuStrip.ImageScalingSize = new Size(20, 20);
            _contextMenuStrip.Name = "_contextMenuStrip";
            _contextMenuStrip.Size = new Size(61, 4);
            // 
            // _panelTop
            // 
            _panelTop.Controls.Add(_panelTopLeft);
            _panelTop.Controls.Add(_panelTopRight);
            _panelTop.Dock = DockStyle.Top;
            _panelTop.Location = new Point(0, 0);
            _panelTop.Name = "_panelTop";
            _panelTop.Padding = new Padding(8, 16, 8, 0);
            _panelTop.Size = new Size(1264, 176);
            _panelTop.TabIndex = 6;
            // 
            // _panelTopLeft
            // 
            _panelTopLeft.Controls.Add(_controlSettings);
            _panelTopLeft.Dock = DockStyle.Fill;
            _panelTopLeft.Location = new Point(8, 16);
            _panelTopLeft.Name = "_panelTopLeft";
            _panelTopLeft.Padding = new Padding(0, 0, 8, 0);
            _panelTopLeft.Size = new Size(944, 160);
            _panelTopLeft.TabIndex = 1;
            // 
            // _controlSettings
            // 
            _controlSettings.AccountingUnit = null;
            _controlSettings.Assessment = null;
            _controlSettings.ColumnAccountType = null;
            _controlSettings.ContextMain = null;
            _controlSettings.DefaultContextMenuStrip = null;
            _controlSettings.Dock = DockStyle.Fill;
            _controlSettings.FilterExclusiveAccountType = null;
            _controlSettings.FilterInclusiveAccountType = null;
            _controlSettings.LabelWidth = 108;
            _controlSettings.Location = new Point(0, 0);
            _controlSettings.MandatoryClient = null;
            _controlSettings.Margin = new Padding(5);
            _controlSettings.Name = "_controlSettings";
            _controlSettings.RowAccountType = null;
            _controlSettings.ShowAccountingUnit = false;
            _controlSettings.ShowAssessment = false;
            _controlSettings.ShowMandatoryClient = false;
            _controlSettings.Size = new Size(936, 160);
            _controlSettings.TabIndex = 0;
            _controlSettings.PreferredHeightChanged += _controlSettings_PreferredHeightChanged;
            _controlSettings.Changed += _controlSettings_Changed;
            // 
            // _panelTopRight
            // 
            _panelTopRight.Controls.Add(_controlPeriodPicker);
            _panelTopRight.Controls.Add(_flowLayoutPanel);
            _panelTopRight.Dock = DockStyle.Right;
            _panelTopRight.Location = new Point(952, 16);
            _panelTopRight.Name = "_panelTopRight";
            _panelTopRight.Size = new Size(304, 160);
            _panelTopRight.TabIndex = 2;
            // 
            // _panelBottom
            // 
            _panelBottom.Controls.Add(_toolStripContainer);
            _panelBottom.Dock = DockStyle.Fill;
            _panelBottom.Location = new Point(0, 176);
            _panelBottom.Name = "_panelBottom";
            _panelBottom.Padding = new Padding(8);
            _panelBottom.Size = new Size(1264, 483);
            _panelBottom.TabIndex = 14;
            // 
            // FormCrossTable
            // 
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(1264, 681);
            Controls.Add(_panelBottom);
            Controls.Add(_panelTop);
            Name = "FormCrossTable";
            Text = "Kreuztabelle";
            Controls.SetChildIndex(_panelTop, 0);
            Controls.SetChildIndex(_panelBottom, 0);
            _flowLayoutPanel.ResumeLayout(false);
            _toolStripContainer.ContentPanel.ResumeLayout(false);
            _toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            _toolStripContainer.TopToolStripPanel.PerformLayout();
            _toolStripContainer.ResumeLayout(false);
            _toolStripContainer.PerformLayout();
            _panelTop.ResumeLayout(false);
            _panelTopLeft.ResumeLayout(false);
            _panelTopRight.ResumeLayout(false);
            _panelBottom.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
