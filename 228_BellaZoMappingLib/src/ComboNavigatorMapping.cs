/*
 * Provides a WinForms user control with three labelled combo boxes, for picking a report, a row
 * schema and a column schema, stacked in a table layout. Callers fill each combo through the Add
 * overloads, which sort the items by number first. They read or set the current choice through
 * typed properties and subscribe to one change event per combo, which the control raises again
 * with itself as sender. The Show properties hide a label and combo pair and collapse its layout
 * row. InitializeComponent creates every control field, so it must run before any other member
 * touches them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    public class ComboNavigatorMapping : UserControl
    {
        #region Designer fields
        private System.ComponentModel.IContainer components;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxColumnSchema;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxReport;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxRowSchema;
        private System.Windows.Forms.Label _labelColumnSchema;
        private System.Windows.Forms.Label _labelReport;
        private System.Windows.Forms.Label _labelRowSchema;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        #endregion Designer fields


        #region Public events
        public event EventHandler ColumnSchemaChanged;
        public event EventHandler ReportChanged;
        public event EventHandler RowSchemaChanged;
        #endregion Public events


        #region Private fields
        /// <summary>
        /// All three flags start true, which matches the 24-pixel rows set in InitializeComponent,
        /// so the constructor does not need to call UpdateVisibility.
        /// </summary>
        private bool _showColumnSchema = true;
        private bool _showReport = true;
        private bool _showRowSchema = true;
        #endregion Private fields


        #region Constructor
        public ComboNavigatorMapping()
        {
            this.InitializeComponent();
        }
        #endregion Constructor


        #region Public properties
        public IColumnSchema ColumnSchema
        {
            // The explicit cast throws InvalidCastException if the combo holds a selection of
            // another type; a null selection passes through as null.
            get { return (IColumnSchema)this._comboBoxColumnSchema.Selected; }
            set { this._comboBoxColumnSchema.Selected = value; }
        }

        public IReport Report
        {
            get { return (IReport)this._comboBoxReport.Selected; }
            set { this._comboBoxReport.Selected = value; }
        }

        public IRowSchema RowSchema
        {
            get { return (IRowSchema)this._comboBoxRowSchema.Selected; }
            set { this._comboBoxRowSchema.Selected = value; }
        }

        public bool ShowColumnSchema
        {
            get { return this._showColumnSchema; }
            // Every Show setter calls UpdateVisibility, which rewrites all three rows rather than
            // only the one this flag controls.
            set
            {
                this._showColumnSchema = value;
                this.UpdateVisibility();
            }
        }

        public bool ShowReport
        {
            get { return this._showReport; }
            set
            {
                this._showReport = value;
                this.UpdateVisibility();
            }
        }

        public bool ShowRowSchema
        {
            get { return this._showRowSchema; }
            set
            {
                this._showRowSchema = value;
                this.UpdateVisibility();
            }
        }
        #endregion Public properties


        #region Private methods
        private void OnColumnSchemaChanged()
        {
            // The null-conditional call makes raising the event a no-op when nothing is
            // subscribed.
            this.ColumnSchemaChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void OnReportChanged()
        {
            this.ReportChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void OnRowSchemaChanged()
        {
            this.RowSchemaChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// InitializeComponent wires this to the combo's Changed event. It drops the combo's sender
        /// and arguments, so subscribers get this control as sender and EventArgs.Empty.
        /// </summary>
        private void _comboBoxColumnSchema_Changed(object sender, EventArgs e)
        {
            this.OnColumnSchemaChanged();
        }

        private void _comboBoxReport_Changed(object sender, EventArgs e)
        {
            this.OnReportChanged();
        }

        private void _comboBoxRowSchema_Changed(object sender, EventArgs e)
        {
            this.OnRowSchemaChanged();
        }
        #endregion Private methods


        #region Public methods
        /// <summary>
        /// A null argument is rejected before anything else runs, and the items reach the combo
        /// already ordered by OrderByNumber.
        /// </summary>
        public void Add(IEnumerable<IReport> reports)
        {
            MelnoFen.Lib.Condition.ArgumentIsNotNull(reports, nameof(reports));

            this._comboBoxReport.Add(reports.OrderByNumber());
        }

        public void Add(IEnumerable<IRowSchema> rowSchemas)
        {
            MelnoFen.Lib.Condition.ArgumentIsNotNull(rowSchemas, nameof(rowSchemas));

            this._comboBoxRowSchema.Add(rowSchemas.OrderByNumber());
        }

        public void Add(IEnumerable<IColumnSchema> columnSchemas)
        {
            MelnoFen.Lib.Condition.ArgumentIsNotNull(columnSchemas, nameof(columnSchemas));

            this._comboBoxColumnSchema.Add(columnSchemas.OrderByNumber());
        }

        /// <summary>
        /// Empties the report, row schema and column schema combos in that order.
        /// </summary>
        public void Clear()
        {
            this.ClearReports();
            this.ClearRowSchema();
            this.ClearColumnSchemas();
        }

        public void ClearColumnSchemas()
        {
            this._comboBoxColumnSchema.Clear();
        }

        public void ClearReports()
        {
            this._comboBoxReport.Clear();
        }

        public void ClearRowSchema()
        {
            this._comboBoxRowSchema.Clear();
        }

        /// <summary>
        /// Row indexes 0, 1 and 2 match the report, row schema and column schema cells placed in
        /// InitializeComponent. For example, with ShowRowSchema false, row 1 becomes AutoSize with
        /// height 0 and its controls are hidden, so the row collapses and the column schema row
        /// moves up under the report row. Setting it true again restores an Absolute 24-pixel row.
        /// </summary>
        private void UpdateVisibility()
        {
            this._labelReport.Visible = this._showReport;
            this._comboBoxReport.Visible = this._showReport;
            this._tableLayoutPanel.RowStyles[0].SizeType = this._showReport ? System.Windows.Forms.SizeType.Absolute : System.Windows.Forms.SizeType.AutoSize;
            this._tableLayoutPanel.RowStyles[0].Height = this._showReport ? 24 : 0;

            this._labelRowSchema.Visible = this._showRowSchema;
            this._comboBoxRowSchema.Visible = this._showRowSchema;
            this._tableLayoutPanel.RowStyles[1].SizeType = this._showRowSchema ? System.Windows.Forms.SizeType.Absolute : System.Windows.Forms.SizeType.AutoSize;
            this._tableLayoutPanel.RowStyles[1].Height = this._showRowSchema ? 24 : 0;

            this._labelColumnSchema.Visible = this._showColumnSchema;
            this._comboBoxColumnSchema.Visible = this._showColumnSchema;
            this._tableLayoutPanel.RowStyles[2].SizeType = this._showColumnSchema ? System.Windows.Forms.SizeType.Absolute : System.Windows.Forms.SizeType.AutoSize;
            this._tableLayoutPanel.RowStyles[2].Height = this._showColumnSchema ? 24 : 0;
        }
        #endregion Public methods


        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column table with a fixed 104-pixel label column and a combo column that
        /// takes the remaining width. Rows 0 to 2 are fixed at 24 pixels and a fourth percent row
        /// absorbs any extra height. SuspendLayout and ResumeLayout(false) group these settings
        /// into a single layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this._labelReport = new System.Windows.Forms.Label();
            this._comboBoxReport = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelColumnSchema = new System.Windows.Forms.Label();
            this._comboBoxColumnSchema = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelRowSchema = new System.Windows.Forms.Label();
            this._comboBoxRowSchema = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _labelReport
            // 
            this._labelReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelReport.Location = new System.Drawing.Point(0, 0);
            this._labelReport.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelReport.Name = "_labelReport";
            this._labelReport.Size = new System.Drawing.Size(104, 20);
            this._labelReport.TabIndex = 7;
            this._labelReport.Text = "Report:";
            this._labelReport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxReport
            // 
            this._comboBoxReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxReport.Location = new System.Drawing.Point(104, 0);
            this._comboBoxReport.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxReport.MinDropDownWidth = 200;
            this._comboBoxReport.Name = "_comboBoxReport";
            this._comboBoxReport.SelectedIndex = -1;
            this._comboBoxReport.Size = new System.Drawing.Size(296, 24);
            this._comboBoxReport.TabIndex = 6;
            this._comboBoxReport.Changed += new System.EventHandler(this._comboBoxReport_Changed);
            // 
            // _labelColumnSchema
            // 
            this._labelColumnSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelColumnSchema.Location = new System.Drawing.Point(0, 48);
            this._labelColumnSchema.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelColumnSchema.Name = "_labelColumnSchema";
            this._labelColumnSchema.Size = new System.Drawing.Size(104, 20);
            this._labelColumnSchema.TabIndex = 5;
            this._labelColumnSchema.Text = "Spalten-Schema:";
            this._labelColumnSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxColumnSchema
            // 
            this._comboBoxColumnSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxColumnSchema.Location = new System.Drawing.Point(104, 48);
            this._comboBoxColumnSchema.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxColumnSchema.MinDropDownWidth = 200;
            this._comboBoxColumnSchema.Name = "_comboBoxColumnSchema";
            this._comboBoxColumnSchema.SelectedIndex = -1;
            this._comboBoxColumnSchema.Size = new System.Drawing.Size(296, 24);
            this._comboBoxColumnSchema.TabIndex = 4;
            this._comboBoxColumnSchema.Changed += new System.EventHandler(this._comboBoxColumnSchema_Changed);
            // 
            // _labelRowSchema
            // 
            this._labelRowSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelRowSchema.Location = new System.Drawing.Point(0, 24);
            this._labelRowSchema.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelRowSchema.Name = "_labelRowSchema";
            this._labelRowSchema.Size = new System.Drawing.Size(104, 20);
            this._labelRowSchema.TabIndex = 3;
            this._labelRowSchema.Text = "Zeilen-Schema:";
            this._labelRowSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxRowSchema
            // 
            this._comboBoxRowSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxRowSchema.Location = new System.Drawing.Point(104, 24);
            this._comboBoxRowSchema.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxRowSchema.MinDropDownWidth = 200;
            this._comboBoxRowSchema.Name = "_comboBoxRowSchema";
            this._comboBoxRowSchema.SelectedIndex = -1;
            this._comboBoxRowSchema.Size = new System.Drawing.Size(296, 24);
            this._comboBoxRowSchema.TabIndex = 2;
            this._comboBoxRowSchema.Changed += new System.EventHandler(this._comboBoxRowSchema_Changed);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._comboBoxColumnSchema, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._comboBoxReport, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._comboBoxRowSchema, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelReport, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._labelColumnSchema, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._labelRowSchema, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 72);
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // ComboNavigatorMapping
            // 
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ComboNavigatorMapping";
            this.Size = new System.Drawing.Size(400, 72);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Designer
    }
}
