/*
 * Shows two optional dates, an "ausfertigen bis" date and a document date, in a two-by-two grid of
 * labels and date pickers. Each date is reported through an Is…Assigned flag and a Selected… value
 * that falls back to DateTime.MinValue when no date is set. A change in either picker is passed on
 * as the control's own Changed notification through OnChanged. The layout is built in
 * InitializeComponent, and the handlers are attached only after it has run.
 */
namespace BellaZo.GARVALIA.Lib
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;

    /// <summary>
    /// Contains a complex for the configuration of a date-persistence.
    /// </summary>
    /// <remarks>
    /// Inherits from <see cref="MelnoFen.Lib.ControlStandard"/>.
    /// </remarks>
    public class ControlDatePersistence : ControlStandard
    {
        #region Fields
        /// <summary>
        /// Holds the designer-created components. It is disposed in Dispose only when disposing is
        /// true, and only if it was created.
        /// </summary>
        private IContainer components;

        private TableLayoutPanel _tableLayoutPanel;
        private Label _labelDocumentDate;
        private Label _labelPersistenceDate;
        private ControlDatePicker _controlDatePickerAccountingDate;
        private ControlDatePicker _controlDatePickerDocumentDate;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="ControlDatePersistence"/>.
        /// </summary>
        public ControlDatePersistence()
        {
            InitializeComponent();

            // The subscriptions must come after InitializeComponent, because the pickers are
            // created there. Before that call these fields are null.
            _controlDatePickerAccountingDate.Changed += ControlDatePicker_Changed;
            _controlDatePickerDocumentDate.Changed += ControlDatePicker_Changed;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Both date pickers share this handler, so any date edit raises one Changed event for the
        /// whole panel.
        /// </summary>
        private void ControlDatePicker_Changed(Object sender, EventArgs e)
        {
            OnChanged();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Is date-persistence-to assigned?
        /// </summary>
        public Boolean IsDatePersistenceToAssigned
        {
            get
            {
                // The "issue until" date is held by the picker named AccountingDate, which sits in
                // row 0 beneath the label "ausfertigen bis:".
                return _controlDatePickerAccountingDate.Date.HasValue;
            }
        }

        /// <summary>
        /// Is document date assigned?
        /// </summary>
        public Boolean IsDocumentDateAssigned
        {
            get
            {
                // The document date picker sits in row 1 of the grid, next to the "Belegdatum:"
                // label.
                return _controlDatePickerDocumentDate.Date.HasValue;
            }
        }

        /// <summary>
        /// Gets the assigned date-persistence-to or <see cref="DateTime.MinValue"/>, if not assigned.
        /// </summary>
        public DateTime SelectedDatePersistenceTo
        {
            get
            {
                // DateTime.MinValue marks an unassigned date. Callers should test
                // IsDatePersistenceToAssigned rather than compare against the value.
                return IsDatePersistenceToAssigned ? _controlDatePickerAccountingDate.Date.Value : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the assigned document date or <see cref="DateTime.MinValue"/>, if not assigned.
        /// </summary>
        public DateTime SelectedDocumentDate
        {
            get
            {
                // DateTime.MinValue here likewise means no document date. Use
                // IsDocumentDateAssigned to tell it apart.
                return IsDocumentDateAssigned ? _controlDatePickerDocumentDate.Date.Value : DateTime.MinValue;
            }
        }
        #endregion

        #region Construction
        protected override void Dispose(Boolean disposing)
        {
            // Managed components are released only on an explicit dispose, not during
            // finalization. The base dispose always runs afterwards.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a grid with a fixed 104-pixel label column and a second column that takes the
        /// remaining width. Row 0 is 25 pixels high and row 1 fills the rest. The tab order runs:
        /// date-persistence label, its picker, document-date label, document-date picker. Both
        /// pickers show "-- fehlt --" while no date is set.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _tableLayoutPanel = new TableLayoutPanel();
            _labelDocumentDate = new Label();
            _labelPersistenceDate = new Label();
            _controlDatePickerAccountingDate = new ControlDatePicker();
            _controlDatePickerDocumentDate = new ControlDatePicker();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_labelDocumentDate, 0, 1);
            _tableLayoutPanel.Controls.Add(_labelPersistenceDate, 0, 0);
            _tableLayoutPanel.Controls.Add(_controlDatePickerAccountingDate, 1, 0);
            _tableLayoutPanel.Controls.Add(_controlDatePickerDocumentDate, 1, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new Size(209, 50);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _labelDocumentDate
            // 
            _labelDocumentDate.Dock = DockStyle.Fill;
            _labelDocumentDate.ImeMode = ImeMode.NoControl;
            _labelDocumentDate.Location = new Point(0, 25);
            _labelDocumentDate.Margin = new Padding(0, 0, 0, 4);
            _labelDocumentDate.Name = "_labelDocumentDate";
            _labelDocumentDate.Size = new Size(104, 21);
            _labelDocumentDate.TabIndex = 2;
            _labelDocumentDate.Text = "Belegdatum:";
            _labelDocumentDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelPersistenceDate
            // 
            _labelPersistenceDate.Dock = DockStyle.Fill;
            _labelPersistenceDate.ImeMode = ImeMode.NoControl;
            _labelPersistenceDate.Location = new Point(0, 0);
            _labelPersistenceDate.Margin = new Padding(0, 0, 0, 4);
            _labelPersistenceDate.Name = "_labelPersistenceDate";
            _labelPersistenceDate.Size = new Size(104, 21);
            _labelPersistenceDate.TabIndex = 0;
            _labelPersistenceDate.Text = "ausfertigen bis:";
            _labelPersistenceDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _controlDatePickerAccountingDate
            // 
            _controlDatePickerAccountingDate.Location = new Point(104, 0);
            _controlDatePickerAccountingDate.Margin = new Padding(0);
            _controlDatePickerAccountingDate.Name = "_controlDatePickerAccountingDate";
            _controlDatePickerAccountingDate.Size = new Size(96, 19);
            _controlDatePickerAccountingDate.TabIndex = 1;
            _controlDatePickerAccountingDate.TextNotAssigned = "-- fehlt --";
            // 
            // _controlDatePickerDocumentDate
            // 
            _controlDatePickerDocumentDate.Location = new Point(104, 25);
            _controlDatePickerDocumentDate.Margin = new Padding(0);
            _controlDatePickerDocumentDate.Name = "_controlDatePickerDocumentDate";
            _controlDatePickerDocumentDate.Size = new Size(96, 19);
            _controlDatePickerDocumentDate.TabIndex = 3;
            _controlDatePickerDocumentDate.TextNotAssigned = "-- fehlt --";
            // 
            // ControlDatePersistence
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "ControlDatePersistence";
            Size = new Size(209, 50);
            _tableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
