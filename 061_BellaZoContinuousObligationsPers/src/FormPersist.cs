/*
 * Shows a preview of the accounting circles that a set of continuous obligations produces up to a
 * chosen end date, and lets the dialog be accepted only when that preview is usable. Obligations
 * go in through AddRange and are held in a PersistationPreview. Each change of the end date is
 * pushed into the preview and then drives three refreshes: accept state, the row grid, and whether
 * the accounting and document date pickers are enabled. The display-setting properties pass
 * straight through to the row grid, which the tool strips are also bound to.
 */
namespace BellaZo.ContinuousObligations.PersistAccountingCircles
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using BellaZo.Base.Lib;
    using BellaZo.ContinuousObligations.Lib;
    using BellaZo.MelnoFen.Lib;

    public class FormPersist : FormDialog, ISettingAccountDegrees, INotifyPropertyChanged, ISettingCancelation, ISettingColumnsBase, ISettingCompressed
    {
        /// <summary>
        /// Set only by the one-argument constructor, so it stays null after the parameterless one;
        /// it is handed to the grid when rows are shown.
        /// </summary>
        private readonly IAccountingUnit _defAccountingUnit;

        /// <summary>
        /// Holds the added obligations and the end date, and is the only source of the circle count
        /// and the circles shown.
        /// </summary>
        private readonly PersistationPreview _preview = new PersistationPreview();

        private IContainer components;

        private ControlAccountingRowGrid _controlAccountingRowGrid;

        private ToolStripContainer _toolStripContainer;

        private ToolStripColumnVisibility _toolStripColumnVisibility;

        private ToolStripAccountDegrees _toolStripAccountDegrees;

        private ToolStripCancelation _toolStripCancelation;

        private ToolStripCompressed _toolStripCompressed;

        private TableLayoutPanel _tableLayoutPanelTop;

        private Label _labelEnd;

        private ControlDatePicker _controlDatePickerEnd;

        private Label _labelAccountingCircles;

        private Label _labelDate;

        private TextBox _textBoxAccountingCircles;

        private ControlDatePicker _datePickerDocumentDate;

        private Label _labelDocumentDate;

        protected BellaZo.MelnoFen.Lib.ControlDatePicker _datePickerAccountingDate;

        public FormPersist()
        {
            this.InitializeComponent();
            // Every end-date change goes through one handler, so preview, accept state, grid and
            // picker states stay in step.
            this._controlDatePickerEnd.Changed += new EventHandler(this.ControlDatePickerEnd_Changed);
            // Enter in a date picker moves focus forward to the next tab stop, wrapping at the
            // end, instead of accepting the dialog.
            this._controlDatePickerEnd.EnterPressed += delegate (object s, EventArgs e)
            {
                base.SelectNextControl((Control)s, true, true, true, true);
            };
            this._datePickerAccountingDate.EnterPressed += delegate (object s, EventArgs e)
            {
                base.SelectNextControl((Control)s, true, true, true, true);
            };
            this._datePickerDocumentDate.EnterPressed += delegate (object s, EventArgs e)
            {
                base.SelectNextControl((Control)s, true, true, true, true);
            };
            // Entering the document date picker may prefill it from the accounting date.
            this._datePickerDocumentDate.Enter += new EventHandler(this.DatePickerDocumentDate_Enter);
        }

        public FormPersist(IAccountingUnit defAccountingUnit)
            : this()
        {
            // Precondition: the unit must be non-null and flagged as the default unit, or
            // construction fails.
            Condition.ArgumentIsNotNull<IAccountingUnit>(defAccountingUnit, "defAccountingUnit");
            Condition.ArgumentIs<IAccountingUnit>(defAccountingUnit, (IAccountingUnit au) => au.IsDefault, "! defAccountingUnit.isDefault", "");
            this._defAccountingUnit = defAccountingUnit;
        }

        /// <summary>
        /// The picker is optional, so an empty picker is reported as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime AccountingDate
        {
            get
            {
                if (!this._datePickerAccountingDate.Date.HasValue)
                {
                    return DateTime.MinValue;
                }
                return this._datePickerAccountingDate.Date.Value;
            }
        }

        public IAccountingUnit DefAccountingUnit { get; set; }

        public DateTime DocumentDate
        {
            get
            {
                if (!this._datePickerDocumentDate.Date.HasValue)
                {
                    return DateTime.MinValue;
                }
                return this._datePickerDocumentDate.Date.Value;
            }
        }

        /// <summary>
        /// Returns default(DateTime), which is DateTime.MinValue, while the preview has no end
        /// date.
        /// </summary>
        public DateTime End
        {
            get
            {
                return this._preview.End.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Only the circle count and accept state are refreshed here; the grid and picker states
        /// follow the next end-date change.
        /// </summary>
        public void AddRange(IEnumerable<ContinuousObligation> obligations)
        {
            this._preview.AddRange(obligations);
            this.UpdateCanAccept();
        }

        protected override void UpdateCanAccept()
        {
            // The count is written before the checks so it is visible even when accepting is
            // refused.
            this._textBoxAccountingCircles.Text = this._preview.AccountingCircleCount.ToString();
            // Accepting needs both an end date and at least one circle; for example an end date
            // that yields 0 circles still disables accept.
            if (!this._preview.End.HasValue)
            {
                base.CanNotAccept(string.Empty);
                return;
            }
            if (this._preview.AccountingCircleCount == 0)
            {
                base.CanNotAccept(string.Empty);
                return;
            }
            base.CanAccept(string.Empty);
        }

        private void ControlDatePickerEnd_Changed(object sender, EventArgs e)
        {
            // The preview gets the new date first because each of the three following calls reads
            // circles computed from it.
            this._preview.End = this._controlDatePickerEnd.Date;
            this.UpdateCanAccept();
            this.UpdateAccountingCirclePreview();
            this.SetupControlsAccountingDocumentDate();
        }

        private void DatePickerDocumentDate_Enter(object sender, EventArgs e)
        {
            // Copies the accounting date only into an empty document date, so a date the user has
            // typed is never overwritten.
            if (!this._datePickerDocumentDate.Date.HasValue && this._datePickerAccountingDate.Date.HasValue)
            {
                this._datePickerDocumentDate.Date = this._datePickerAccountingDate.Date;
            }
        }

        private void FormPersist_Load(object sender, EventArgs e)
        {
            this._controlDatePickerEnd.Date = new DateTime?(DateTime.Today);
        }

        private void SetupControlsAccountingDocumentDate()
        {
            // The pickers are enabled only when no source reference produces more than one circle.
            // For references 1, 1, 2 the group for 1 holds two circles, so both pickers are
            // disabled. An empty list makes All true, so they are enabled.
            var list = (from c in this._preview.GetAccountingCircles()
                        select c).ToList<AccountingCircle>();
            bool enabled = (from c in list
                            group c by c.Source.Reference into g
                            select g).All((IGrouping<int, AccountingCircle> g) => IEnumerableExtension.IsSingle<AccountingCircle>(g));
            this._datePickerAccountingDate.Enabled = enabled;
            // The document date picker always follows the accounting date picker's enabled state.
            this._datePickerDocumentDate.Enabled = this._datePickerAccountingDate.Enabled;
        }

        private void UpdateAccountingCirclePreview()
        {
            // Clearing first means the grid stays empty when there are no circles.
            this._controlAccountingRowGrid.Clear();
            List<AccountingCircle> list = this._preview.GetAccountingCircles().ToList<AccountingCircle>();
            if (list.Any<AccountingCircle>())
            {
                // Flattens the rows of all circles into one sequence for the grid.
                IEnumerable<AccountingCircleRow> rows = from c in list
                                                        from r in c.GetAccountingRows()
                                                        select r;
                this._controlAccountingRowGrid.Show(this._defAccountingUnit, rows);
            }
        }

        /// <summary>
        /// These setting properties keep no state of their own; reading and writing both go to the
        /// row grid.
        /// </summary>
        public bool ShowDegreeInternal
        {
            get
            {
                return this._controlAccountingRowGrid.ShowDegreeInternal;
            }
            set
            {
                this._controlAccountingRowGrid.ShowDegreeInternal = value;
            }
        }

        public bool ShowDegreeMain
        {
            get
            {
                return this._controlAccountingRowGrid.ShowDegreeMain;
            }
            set
            {
                this._controlAccountingRowGrid.ShowDegreeMain = value;
            }
        }

        public bool ShowDegreeOpenItem
        {
            get
            {
                return this._controlAccountingRowGrid.ShowDegreeOpenItem;
            }
            set
            {
                this._controlAccountingRowGrid.ShowDegreeOpenItem = value;
            }
        }

        public bool ShowCancelation
        {
            get
            {
                return this._controlAccountingRowGrid.ShowCancelation;
            }
            set
            {
                this._controlAccountingRowGrid.ShowCancelation = value;
            }
        }

        public bool StrikeoutCancelation
        {
            get
            {
                return this._controlAccountingRowGrid.StrikeoutCancelation;
            }
            set
            {
                this._controlAccountingRowGrid.StrikeoutCancelation = value;
            }
        }

        public string[] VisibleColumns
        {
            get
            {
                return this._controlAccountingRowGrid.VisibleColumns;
            }
            set
            {
                this._controlAccountingRowGrid.VisibleColumns = value;
            }
        }

        public bool ShowCompressed
        {
            get
            {
                return this._controlAccountingRowGrid.ShowCompressed;
            }
            set
            {
                this._controlAccountingRowGrid.ShowCompressed = value;
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the tool strips constructed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two rows of label and value pairs above a tool strip container holding the grid.
        /// The column, degree, cancelation and compressed tool strips all point at the same grid,
        /// so their toggles and this form's forwarding properties act on one shared state.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this._controlAccountingRowGrid = new ControlAccountingRowGrid();
            this._toolStripContainer = new ToolStripContainer();
            this._toolStripColumnVisibility = new ToolStripColumnVisibility();
            this._toolStripAccountDegrees = new ToolStripAccountDegrees(this.components);
            this._toolStripCancelation = new ToolStripCancelation(this.components);
            this._toolStripCompressed = new ToolStripCompressed(this.components);
            this._tableLayoutPanelTop = new TableLayoutPanel();
            this._datePickerDocumentDate = new ControlDatePicker();
            this._labelDocumentDate = new Label();
            this._datePickerAccountingDate = new ControlDatePicker();
            this._labelDate = new Label();
            this._textBoxAccountingCircles = new TextBox();
            this._labelAccountingCircles = new Label();
            this._controlDatePickerEnd = new ControlDatePicker();
            this._labelEnd = new Label();
            this._panelContent.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this._tableLayoutPanelTop.SuspendLayout();
            base.SuspendLayout();
            this._panelButtons.Location = new Point(0, 524);
            this._panelButtons.Size = new Size(975, 40);
            this._panelContent.Controls.Add(this._toolStripCancelation);
            this._panelContent.Controls.Add(this._tableLayoutPanelTop);
            this._panelContent.Controls.Add(this._toolStripContainer);
            this._panelContent.Size = new Size(975, 524);
            this._controlAccountingRowGrid.AccountingCircleOrdering = AccountingCircleOrdering.CreatedDocumentDateDocumentNumber;
            this._controlAccountingRowGrid.AutoCreateMenuForContext = false;
            this._controlAccountingRowGrid.ContextCategory = ContextFunctionCategory.Edit;
            this._controlAccountingRowGrid.ContextMain = null;
            this._controlAccountingRowGrid.DefaultContextMenuStrip = null;
            this._controlAccountingRowGrid.Dock = DockStyle.Fill;
            this._controlAccountingRowGrid.Location = new Point(0, 0);
            this._controlAccountingRowGrid.Name = "_controlAccountingRowGrid";
            this._controlAccountingRowGrid.ShowColumnBalance = false;
            this._controlAccountingRowGrid.ShowCompressed = false;
            this._controlAccountingRowGrid.ShowDegreeMain = false;
            this._controlAccountingRowGrid.ShowQuantified = false;
            this._controlAccountingRowGrid.Size = new Size(959, 430);
            this._controlAccountingRowGrid.TabIndex = 7;
            this._controlAccountingRowGrid.TextColorDegreeDouble = Color.Black;
            this._controlAccountingRowGrid.TextColorDegreeInternal = Color.DarkBlue;
            this._controlAccountingRowGrid.TextColorDegreeOpenItem = Color.DarkGreen;
            this._controlAccountingRowGrid.VisibleColumns = new string[] {
                "ColumnAccountingDate",
                "ColumnDocumentDate",
                "ColumnDocumentNumber",
                "ColumnAccountingCircleText",
                "ColumnAccountTypeNumber",
                "ColumnAccountNumber",
                "ColumnAccountName",
                "ColumnDebit",
                "ColumnCredit",
                "ColumnAccountingText",
                "ColumnMemo"};
            this._toolStripContainer.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom);
            this._toolStripContainer.BottomToolStripPanelVisible = false;
            this._toolStripContainer.ContentPanel.Controls.Add(this._controlAccountingRowGrid);
            this._toolStripContainer.ContentPanel.Size = new Size(959, 430);
            this._toolStripContainer.LeftToolStripPanelVisible = false;
            this._toolStripContainer.Location = new Point(8, 69);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.RightToolStripPanelVisible = false;
            this._toolStripContainer.Size = new Size(959, 455);
            this._toolStripContainer.TabIndex = 9;
            this._toolStripContainer.Text = "toolStripContainer1";
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripCompressed);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripColumnVisibility);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripAccountDegrees);
            this._toolStripColumnVisibility.ControlColumnVisibility = this._controlAccountingRowGrid;
            this._toolStripColumnVisibility.Dock = DockStyle.None;
            this._toolStripColumnVisibility.Location = new Point(3, 0);
            this._toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            this._toolStripColumnVisibility.Size = new Size(71, 25);
            this._toolStripColumnVisibility.TabIndex = 0;
            this._toolStripAccountDegrees.Control = this._controlAccountingRowGrid;
            this._toolStripAccountDegrees.Dock = DockStyle.None;
            this._toolStripAccountDegrees.Location = new Point(74, 0);
            this._toolStripAccountDegrees.Name = "_toolStripAccountDegrees";
            this._toolStripAccountDegrees.Size = new Size(260, 25);
            this._toolStripAccountDegrees.TabIndex = 1;
            this._toolStripCancelation.Control = this._controlAccountingRowGrid;
            this._toolStripCancelation.Dock = DockStyle.None;
            this._toolStripCancelation.Location = new Point(345, 69);
            this._toolStripCancelation.Name = "_toolStripCancelation";
            this._toolStripCancelation.Size = new Size(144, 25);
            this._toolStripCancelation.TabIndex = 2;
            this._toolStripCompressed.Control = this._controlAccountingRowGrid;
            this._toolStripCompressed.Dock = DockStyle.None;
            this._toolStripCompressed.Location = new Point(484, 0);
            this._toolStripCompressed.Name = "_toolStripCompressed";
            this._toolStripCompressed.Size = new Size(71, 25);
            this._toolStripCompressed.TabIndex = 3;
            this._tableLayoutPanelTop.ColumnCount = 5;
            this._tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104f));
            this._tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104f));
            this._tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104f));
            this._tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104f));
            this._tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this._tableLayoutPanelTop.Controls.Add(this._datePickerDocumentDate, 3, 1);
            this._tableLayoutPanelTop.Controls.Add(this._labelDocumentDate, 2, 1);
            this._tableLayoutPanelTop.Controls.Add(this._datePickerAccountingDate, 1, 1);
            this._tableLayoutPanelTop.Controls.Add(this._labelDate, 0, 1);
            this._tableLayoutPanelTop.Controls.Add(this._textBoxAccountingCircles, 3, 0);
            this._tableLayoutPanelTop.Controls.Add(this._labelAccountingCircles, 2, 0);
            this._tableLayoutPanelTop.Controls.Add(this._controlDatePickerEnd, 1, 0);
            this._tableLayoutPanelTop.Controls.Add(this._labelEnd, 0, 0);
            this._tableLayoutPanelTop.Dock = DockStyle.Top;
            this._tableLayoutPanelTop.Location = new Point(8, 16);
            this._tableLayoutPanelTop.Name = "_tableLayoutPanelTop";
            this._tableLayoutPanelTop.RowCount = 3;
            this._tableLayoutPanelTop.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanelTop.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            this._tableLayoutPanelTop.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this._tableLayoutPanelTop.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this._tableLayoutPanelTop.Size = new Size(959, 47);
            this._tableLayoutPanelTop.TabIndex = 10;
            this._datePickerDocumentDate.Dock = DockStyle.Fill;
            this._datePickerDocumentDate.Location = new Point(312, 24);
            this._datePickerDocumentDate.Margin = new Padding(0);
            this._datePickerDocumentDate.Name = "_datePickerDocumentDate";
            this._datePickerDocumentDate.Size = new Size(104, 24);
            this._datePickerDocumentDate.TabIndex = 7;
            this._datePickerDocumentDate.TextNotAssigned = "-- optional --";
            this._labelDocumentDate.Dock = DockStyle.Fill;
            this._labelDocumentDate.ImeMode = ImeMode.NoControl;
            this._labelDocumentDate.Location = new Point(208, 24);
            this._labelDocumentDate.Margin = new Padding(0);
            this._labelDocumentDate.Name = "_labelDocumentDate";
            this._labelDocumentDate.Size = new Size(104, 24);
            this._labelDocumentDate.TabIndex = 6;
            this._labelDocumentDate.Text = "Belegd&atum:";
            this._labelDocumentDate.TextAlign = ContentAlignment.MiddleLeft;
            this._datePickerAccountingDate.Dock = DockStyle.Fill;
            this._datePickerAccountingDate.Location = new Point(104, 24);
            this._datePickerAccountingDate.Margin = new Padding(0);
            this._datePickerAccountingDate.Name = "_datePickerAccountingDate";
            this._datePickerAccountingDate.Padding = new Padding(0, 0, 8, 0);
            this._datePickerAccountingDate.Size = new Size(104, 24);
            this._datePickerAccountingDate.TabIndex = 5;
            this._datePickerAccountingDate.TextNotAssigned = "-- optional --";
            this._labelDate.AutoEllipsis = true;
            this._labelDate.Dock = DockStyle.Fill;
            this._labelDate.ImeMode = ImeMode.NoControl;
            this._labelDate.Location = new Point(0, 24);
            this._labelDate.Margin = new Padding(0);
            this._labelDate.Name = "_labelDate";
            this._labelDate.Size = new Size(104, 24);
            this._labelDate.TabIndex = 4;
            this._labelDate.Text = "Buchungs&datum:";
            this._labelDate.TextAlign = ContentAlignment.MiddleLeft;
            this._textBoxAccountingCircles.Dock = DockStyle.Fill;
            this._textBoxAccountingCircles.Location = new Point(312, 0);
            this._textBoxAccountingCircles.Margin = new Padding(0);
            this._textBoxAccountingCircles.Name = "_textBoxAccountingCircles";
            this._textBoxAccountingCircles.ReadOnly = true;
            this._textBoxAccountingCircles.Size = new Size(104, 20);
            this._textBoxAccountingCircles.TabIndex = 3;
            this._textBoxAccountingCircles.TabStop = false;
            this._labelAccountingCircles.Dock = DockStyle.Fill;
            this._labelAccountingCircles.Location = new Point(208, 0);
            this._labelAccountingCircles.Margin = new Padding(0);
            this._labelAccountingCircles.Name = "_labelAccountingCircles";
            this._labelAccountingCircles.Size = new Size(104, 24);
            this._labelAccountingCircles.TabIndex = 2;
            this._labelAccountingCircles.Text = "Buchungskreise:";
            this._labelAccountingCircles.TextAlign = ContentAlignment.MiddleLeft;
            this._controlDatePickerEnd.Dock = DockStyle.Fill;
            this._controlDatePickerEnd.Location = new Point(104, 0);
            this._controlDatePickerEnd.Margin = new Padding(0);
            this._controlDatePickerEnd.Name = "_controlDatePickerEnd";
            this._controlDatePickerEnd.Padding = new Padding(0, 0, 8, 0);
            this._controlDatePickerEnd.Size = new Size(104, 24);
            this._controlDatePickerEnd.TabIndex = 1;
            this._controlDatePickerEnd.TextNotAssigned = "-- fehlt --";
            this._labelEnd.Dock = DockStyle.Fill;
            this._labelEnd.Location = new Point(0, 0);
            this._labelEnd.Margin = new Padding(0);
            this._labelEnd.Name = "_labelEnd";
            this._labelEnd.Size = new Size(104, 24);
            this._labelEnd.TabIndex = 0;
            this._labelEnd.Text = "Bis:";
            this._labelEnd.TextAlign = ContentAlignment.MiddleLeft;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CanAcceptDialog = true;
            base.ClientSize = new Size(975, 586);
            base.FormBorderStyle = FormBorderStyle.Sizable;
            this.MinimumSize = new Size(640, 480);
            base.Name = "FormPersist";
            this.Text = "Dauerschuldverhältnisse buchen";
            base.Load += new EventHandler(this.FormPersist_Load);
            this._panelContent.ResumeLayout(false);
            this._panelContent.PerformLayout();
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this._tableLayoutPanelTop.ResumeLayout(false);
            this._tableLayoutPanelTop.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
