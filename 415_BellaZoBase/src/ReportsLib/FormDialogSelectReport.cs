/*
 * A dialog for picking a report. Callers fill the picker through AddRange, each picker change
 * re-runs UpdateCanAccept, and SelectedReport reads back the chosen index.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.ReportsLib.Properties;

namespace BellaZo.Base.ReportsLib
{
    public class FormDialogSelectReport : MelnoFen.Lib.FormDialog
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _tableLayoutPanelContent;
        private Lib.ControlReport _controlReport;
        public FormDialogSelectReport()
        {
            InitializeComponent();
            // Keeps the dialog's accept state in step with the picker on every change.
            _controlReport.Changed += (a, b) => UpdateCanAccept();
        }
        public int SelectedReport => _controlReport.SelectedReport;

        /// <summary>
        /// Passes the report names straight to the picker, in the given order.
        /// </summary>
        public void AddRange(params string[] items) => _controlReport.AddRange(items);
        protected override void UpdateCanAccept()
        {
            // Any non-negative index, 0 included, counts as a choice and allows accepting. A
            // negative index shows the missing-selection status instead.
            if (SelectedReport >= 0) CanAccept(Properties.Resources.StatusReadyToPrint);
            else CanNotAccept(Properties.Resources.StatusMissingReportSelection);
        }
        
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
            this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
            this._controlReport = new BellaZo.Base.Lib.ControlReport();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Size = new System.Drawing.Size(488, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanelContent);
            this._panelContent.Size = new System.Drawing.Size(488, 124);
            // 
            // _tableLayoutPanelContent
            // 
            this._tableLayoutPanelContent.ColumnCount = 2;
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelContent.Controls.Add(this._controlReport, 0, 0);
            this._tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelContent.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
            this._tableLayoutPanelContent.RowCount = 2;
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelContent.Size = new System.Drawing.Size(472, 100);
            this._tableLayoutPanelContent.TabIndex = 0;
            // 
            // _controlReport
            // 
            this._tableLayoutPanelContent.SetColumnSpan(_controlReport, 2);
            this._controlReport.ContextMain = null;
            this._controlReport.DefaultContextMenuStrip = null;
            this._controlReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlReport.Location = new System.Drawing.Point(0, 0);
            this._controlReport.Margin = new System.Windows.Forms.Padding(0);
            this._controlReport.Name = "_controlReport";
            this._controlReport.Size = new System.Drawing.Size(472, 24);
            this._controlReport.TabIndex = 0;
            // 
            // FormDialogSelectReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(488, 186);
            this.Name = "FormDialogSelectReport";
            this.Text = "Auswahl Druckvariante";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
