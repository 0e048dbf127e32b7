/*
 * A dialog for moving the start of the first closed period: a disabled picker shows the current
 * start, and an editable picker holds the new one. Callers call Initialize before showing it and
 * then read FirstClosedPeriodBegin.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.Budget.Lib
{
    /// <exclude/>
    public class FromDialogAdjustPeriods : FormDialog
    {
        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _labelBeginNewFirstClosedPeriod;
        private Label _labelBeginCurrentFirstClosedPeriod;
        private DateTimePicker _dateTimePickerBeginCurrent;
        private DateTimePicker _dateTimePickerBeginNew;

        /// <exclude/>
        public FromDialogAdjustPeriods()
        {
            this.InitializeComponent();
        }

        /// <exclude/>
        public void Initialize(DateTime beginCurrentFirstClosedPeriod)
        {
            _dateTimePickerBeginCurrent.Value = beginCurrentFirstClosedPeriod;
            // AddYears(1) keeps month and day, and uses the 28th when a leap day has no match in
            // the next year.
            _dateTimePickerBeginNew.Value = beginCurrentFirstClosedPeriod.AddYears(1);
        }

        /// <exclude/>
        public DateTime FirstClosedPeriodBegin
        {
            // Date drops the time of day, so callers get midnight of the chosen day.
            get { return _dateTimePickerBeginNew.Value.Date; }
        }

        /// <exclude/>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so here only the base form's disposal
            // runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelBeginNewFirstClosedPeriod = new System.Windows.Forms.Label();
            this._labelBeginCurrentFirstClosedPeriod = new System.Windows.Forms.Label();
            this._dateTimePickerBeginCurrent = new System.Windows.Forms.DateTimePicker();
            this._dateTimePickerBeginNew = new System.Windows.Forms.DateTimePicker();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 142);
            this._panelButtons.Size = new System.Drawing.Size(429, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Size = new System.Drawing.Size(429, 142);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 216F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._dateTimePickerBeginNew, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._dateTimePickerBeginCurrent, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelBeginNewFirstClosedPeriod, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._labelBeginCurrentFirstClosedPeriod, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(413, 118);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _labelBeginNewFirstClosedPeriod
            // 
            this._labelBeginNewFirstClosedPeriod.AutoSize = true;
            this._labelBeginNewFirstClosedPeriod.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelBeginNewFirstClosedPeriod.Location = new System.Drawing.Point(3, 24);
            this._labelBeginNewFirstClosedPeriod.Margin = new System.Windows.Forms.Padding(3, 0, 4, 2);
            this._labelBeginNewFirstClosedPeriod.Name = "_labelBeginNewFirstClosedPeriod";
            this._labelBeginNewFirstClosedPeriod.Size = new System.Drawing.Size(209, 22);
            this._labelBeginNewFirstClosedPeriod.TabIndex = 1;
            this._labelBeginNewFirstClosedPeriod.Text = "Beginn erste geschlossene Periode neu:";
            this._labelBeginNewFirstClosedPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelBeginCurrentFirstClosedPeriod
            // 
            this._labelBeginCurrentFirstClosedPeriod.AutoSize = true;
            this._labelBeginCurrentFirstClosedPeriod.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelBeginCurrentFirstClosedPeriod.Location = new System.Drawing.Point(3, 0);
            this._labelBeginCurrentFirstClosedPeriod.Margin = new System.Windows.Forms.Padding(3, 0, 4, 2);
            this._labelBeginCurrentFirstClosedPeriod.Name = "_labelBeginCurrentFirstClosedPeriod";
            this._labelBeginCurrentFirstClosedPeriod.Size = new System.Drawing.Size(209, 22);
            this._labelBeginCurrentFirstClosedPeriod.TabIndex = 0;
            this._labelBeginCurrentFirstClosedPeriod.Text = "Beginn erste geschlossene Periode bisher:";
            this._labelBeginCurrentFirstClosedPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dateTimePickerBeginCurrent
            // 
            this._dateTimePickerBeginCurrent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dateTimePickerBeginCurrent.Enabled = false;
            this._dateTimePickerBeginCurrent.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dateTimePickerBeginCurrent.Location = new System.Drawing.Point(216, 0);
            this._dateTimePickerBeginCurrent.Margin = new System.Windows.Forms.Padding(0);
            this._dateTimePickerBeginCurrent.Name = "_dateTimePickerBeginCurrent";
            this._dateTimePickerBeginCurrent.Size = new System.Drawing.Size(104, 20);
            this._dateTimePickerBeginCurrent.TabIndex = 3;
            // 
            // _dateTimePickerBeginNew
            // 
            this._dateTimePickerBeginNew.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dateTimePickerBeginNew.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dateTimePickerBeginNew.Location = new System.Drawing.Point(216, 24);
            this._dateTimePickerBeginNew.Margin = new System.Windows.Forms.Padding(0);
            this._dateTimePickerBeginNew.Name = "_dateTimePickerBeginNew";
            this._dateTimePickerBeginNew.Size = new System.Drawing.Size(104, 20);
            this._dateTimePickerBeginNew.TabIndex = 4;
            // 
            // FromDialogAdjustPeriods
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(429, 204);
            this.Name = "FromDialogAdjustPeriods";
            this.Text = "Perioden anpassen";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
