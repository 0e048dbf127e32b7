/*
 * A dialog for entering a new report's number, name, description, row schema and column schema,
 * using a ControlReport bound to a ViewModelCreateReport through a BindingSource. Assigning
 * ViewModel passes the available schemas to the control. Each Changed event copies the control's
 * values back to the view model. The view model's CanAccept and Status drive the dialog's accept
 * state and status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.CreateReport
    {
    public class FormCreateReport : BellaZo.MelnoFen.Lib.FormDialog
        {
        public FormCreateReport()
            {
            InitializeComponent();
            }

        public ViewModelCreateReport ViewModel
            {
            get
                {
                // Returns null until a view model instance is assigned, because
                // InitializeComponent sets DataSource to the type object, not an instance.
                return _bindingSource.DataSource as ViewModelCreateReport;
                }
            set
                {
                _bindingSource.DataSource = value;

                if (value != null)
                    {
                    // Row and column schemas go to the control together, and only for a non-null
                    // view model.
                    _controlReport.AddRange(ViewModel.RowSchemas);
                    _controlReport.AddRange(ViewModel.ColumnSchemas);
                    }
                }
            }

        private void _controlReport_Changed(object sender, EventArgs e)
            {
            if (ViewModel != null)
                {
                // All five values are copied on every change, in addition to the OnPropertyChanged
                // bindings.
                ViewModel.Number = _controlReport.ReportNumber;
                ViewModel.Name = _controlReport.ReportName;
                ViewModel.Description = _controlReport.ReportDescription;
                ViewModel.RowSchema = _controlReport.ReportRowSchema;
                ViewModel.ColumnSchema = _controlReport.ReportColumnSchema;
                }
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
            this._controlReport = new BellaZo.Mapping.Lib.ControlReport();
            this._bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 144);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlReport);
            this._panelContent.Size = new System.Drawing.Size(434, 144);
            // 
            // _controlReport
            // 
            this._controlReport.AutoCreateMenuForContext = false;
            this._controlReport.ContextMain = null;
            this._controlReport.DataBindings.Add(new System.Windows.Forms.Binding("ReportColumnSchema", this._bindingSource, "ColumnSchema", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._controlReport.DataBindings.Add(new System.Windows.Forms.Binding("ReportDescription", this._bindingSource, "Description", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._controlReport.DataBindings.Add(new System.Windows.Forms.Binding("ReportName", this._bindingSource, "Name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._controlReport.DataBindings.Add(new System.Windows.Forms.Binding("ReportNumber", this._bindingSource, "Number", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._controlReport.DataBindings.Add(new System.Windows.Forms.Binding("ReportRowSchema", this._bindingSource, "RowSchema", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._controlReport.DefaultContextMenuStrip = null;
            this._controlReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlReport.Location = new System.Drawing.Point(8, 16);
            this._controlReport.Name = "_controlReport";
            this._controlReport.ReportNumber = " ";
            this._controlReport.Size = new System.Drawing.Size(418, 120);
            this._controlReport.TabIndex = 0;
            this._controlReport.Changed += new System.EventHandler(this._controlReport_Changed);
            // 
            // _bindingSource
            // 
            this._bindingSource.DataSource = typeof(BellaZo.Mapping.CreateReport.ViewModelCreateReport);
            // 
            // FormCreateReport
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(434, 206);
            this.DataBindings.Add(new System.Windows.Forms.Binding("CanAcceptDialog", this._bindingSource, "CanAccept", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.DataBindings.Add(new System.Windows.Forms.Binding("Status", this._bindingSource, "Status", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.Name = "FormCreateReport";
            this.Text = "Report anlegen";
            this._panelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
            this.ResumeLayout(false);
            }
        private ControlReport _controlReport;
        private BindingSource _bindingSource;
        private IContainer components;
        }
    }
