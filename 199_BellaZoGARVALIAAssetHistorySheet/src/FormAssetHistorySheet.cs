using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.AssetHistorySheet.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using C1.Win.C1FlexGrid;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    /// <summary>
    /// The window of the asset history sheet: the user chooses the proceeding, the assessment, the
    /// row schema (none: all assets in one flat list), the data basis and the period, then asks
    /// for the report (DemandReportData); the plugin hands the filled ReportGenerator back (Set)
    /// and the grid shows per row and asset the eight columns of the sheet, with a total at the
    /// end. The view chooses which assets are listed; the sheet can be exported to Excel.
    /// </summary>
    public class FormAssetHistorySheet : FormStandard, ISettingAssessmentItemView
    {
        private const int _COLUMN_NUMBER = 0;
        private const int _COLUMN_NAME = 1;
        private const int _FIRST_BALANCE_COLUMN = 2;

        private readonly ControlSelector _controlSelector;
        private readonly ControlPeriodPicker _controlPeriodPicker;
        private readonly ToolStrip _toolStrip;
        private readonly ToolStripButton _toolStripButtonReport;
        private readonly ToolStripButton _toolStripButtonExcel;
        private readonly ToolStripAssessmentItemView _toolStripAssessmentItemView;
        private readonly C1FlexGrid _grid;
        private AssessmentItemView _currentView = AssessmentItemView.All;
        private ReportGenerator _generator;
        private int _updating;

        public FormAssetHistorySheet()
        {
            Text = Resources.Caption;
            Name = "FormAssetHistorySheet";
            Size = new System.Drawing.Size(1000, 600);

            _grid = new C1FlexGrid { Name = "_grid", Dock = DockStyle.Fill, AllowEditing = false };
            _grid.Cols.Fixed = 0;
            _grid.Rows.Fixed = 1;
            _grid.Rows.Count = 1;

            _toolStripButtonReport = new ToolStripButton(Resources.MenuCaptionBase) { Name = "_toolStripButtonReport" };
            _toolStripButtonReport.Click += (sender, e) => DemandReportData?.Invoke(this, EventArgs.Empty);
            _toolStripButtonExcel = new ToolStripButton("Excel") { Name = "_toolStripButtonExcel", Enabled = false };
            _toolStripButtonExcel.Click += ToolStripButtonExcel_Click;
            _toolStrip = new ToolStrip { Name = "_toolStrip", Dock = DockStyle.Top };
            _toolStrip.Items.AddRange(new ToolStripItem[] { _toolStripButtonReport, _toolStripButtonExcel });
            _toolStripAssessmentItemView = new ToolStripAssessmentItemView { Name = "_toolStripAssessmentItemView", Dock = DockStyle.Top };

            _controlPeriodPicker = new ControlPeriodPicker { Name = "_controlPeriodPicker", Dock = DockStyle.Top };
            _controlPeriodPicker.Changed += (sender, e) => OnChanged();

            _controlSelector = new ControlSelector { Name = "_controlSelector", Dock = DockStyle.Top };
            _controlSelector.Changed += (sender, e) => OnChanged();
            _controlSelector.SelectedProceedingChanged += (sender, e) => SelectedProceedingChanged?.Invoke(this, EventArgs.Empty);

            Controls.Add(_grid);
            Controls.Add(_toolStripAssessmentItemView);
            Controls.Add(_toolStrip);
            Controls.Add(_controlPeriodPicker);
            Controls.Add(_controlSelector);

            _toolStripAssessmentItemView.Control = this;
            UpdateStatus();
        }

        /// <summary>
        /// The user asks for the report of the chosen values.
        /// </summary>
        public event EventHandler DemandReportData;

        /// <summary>
        /// Another proceeding was chosen (its row schemata apply).
        /// </summary>
        public event EventHandler SelectedProceedingChanged;

        public DateTime? Begin => _controlPeriodPicker.Begin;

        public AssessmentItemView CurrentView
        {
            get { return _currentView; }
            set
            {
                if (_currentView != value)
                {
                    _currentView = value;
                    OnPropertyChanged(nameof(CurrentView));
                    OnChanged();
                }
            }
        }

        public DateTime? End => _controlPeriodPicker.End;

        public Assessment SelectedAssessmentSchema => _controlSelector.SelectedAssessmentSchema;

        public IProceeding SelectedProceeding => _controlSelector.SelectProceeding;

        public IRowSchema SelectedRowSchema => _controlSelector.SelectedRowSchema;

        public TransactionDataEnum TransactionData => _controlSelector.SelectedTransactionDataBasis;

        /// <summary>
        /// True between BeginUpdate and EndUpdate (while a report is made).
        /// </summary>
        public bool Updating => _updating > 0;

        public void Add(params DatePeriod[] datePeriods) => _controlPeriodPicker.AddDatePeriods(datePeriods);

        public void Add(IEnumerable<IRowSchema> rowSchemata) => _controlSelector.Add(rowSchemata);

        [AddData(AddDataEnum.Range)]
        public void Add(IEnumerable<IProceeding> proceedings)
        {
            _controlSelector.Add(proceedings.Where(p => !p.IsDeleted).OrderBy(p => p.Number));
            UpdateStatus();
        }

        [AddData(AddDataEnum.Range)]
        public void Add(IEnumerable<Assessment> assessmentSchemata)
        {
            _controlSelector.Add(assessmentSchemata.Where(a => !a.IsDeleted));
            UpdateStatus();
        }

        public override void BeginUpdate()
        {
            _updating++;
            UseWaitCursor = true;
            _toolStripButtonReport.Enabled = false;
            _toolStripButtonExcel.Enabled = false;
        }

        public override void EndUpdate()
        {
            _updating--;
            UseWaitCursor = false;
            UpdateStatus();
        }

        /// <summary>
        /// Empties the grid: the shown sheet no longer fits the chosen values.
        /// </summary>
        public void ResetGrid()
        {
            _generator = null;
            _grid.Rows.Count = _grid.Rows.Fixed;
            UpdateStatus();
        }

        /// <summary>
        /// Shows the sheet of the generator: per row of the report its assets with their eight
        /// columns, the row the totals of its assets and child rows, and the grand total.
        /// </summary>
        public void Set(ReportGenerator generator)
        {
            _generator = generator;
            var headers = new ColumnHeaderProvider(generator.ReportParameter.Begin, generator.ReportParameter.End)
                .GetColumnHeadersForC1FlexGrind(!generator.HasRowSchema && CurrentView.ShowAssessmentItemsSubordinate()).ToArray();

            _grid.BeginUpdate();
            try
            {
                _grid.Rows.Count = _grid.Rows.Fixed;
                _grid.Cols.Count = _FIRST_BALANCE_COLUMN + ReportGenerator.COUNT_BALANCES_COLUMNS;
                _grid.Cols[_COLUMN_NUMBER].Name = "ColumnNumber";
                _grid.Cols[_COLUMN_NUMBER].Caption = MelnoFen.Lib.Properties.Resources.DisplayNameNumber;
                _grid.Cols[_COLUMN_NAME].Name = "ColumnName";
                _grid.Cols[_COLUMN_NAME].Caption = MelnoFen.Lib.Properties.Resources.DisplayNameName;
                for (var i = 0; i < headers.Length; i++)
                {
                    var column = _grid.Cols[_FIRST_BALANCE_COLUMN + i];
                    column.Name = "ColumnBalance" + i;
                    column.Caption = string.Join(" ", headers[i].Titles.Select(t => t.Trim()).Where(t => t.Length > 0));
                    column.DataType = typeof(decimal);
                    column.Format = "N2";
                }

                var total = new decimal[ReportGenerator.COUNT_BALANCES_COLUMNS];
                foreach (var row in generator.GenerateRows().Where(r => r.IsRootRow))
                {
                    AddRow(row);
                    for (var i = 0; i < total.Length; i++)
                    {
                        total[i] += row.Balances[i];
                    }
                }
                var sumRow = _grid.Rows.Add();
                _grid[sumRow.Index, _COLUMN_NUMBER] = "Σ";
                WriteBalances(sumRow.Index, total);
                _grid.AutoSizeCols();
            }
            finally
            {
                _grid.EndUpdate();
            }
            Details = _controlPeriodPicker.ToShortPeriodString();
        }

        protected override void OnChanged()
        {
            UpdateStatus();
            base.OnChanged();
        }

        /// <summary>
        /// The row of a report row, then its child rows and its assets; the report row sums them.
        /// </summary>
        private void AddRow(IReportRow row)
        {
            var gridRow = _grid.Rows.Add();
            gridRow.UserData = row;
            _grid[gridRow.Index, _COLUMN_NUMBER] = row.Number;
            _grid[gridRow.Index, _COLUMN_NAME] = row.Name;

            foreach (var child in row.GetChildRows())
            {
                AddRow(child);
                for (var i = 0; i < ReportGenerator.COUNT_BALANCES_COLUMNS; i++)
                {
                    row.Balances[i] += child.Balances[i];
                }
            }
            foreach (var account in row.RowAccounts.OrderBy(a => a.Number))
            {
                var balances = _generator.GetBalances(account);
                var accountRow = _grid.Rows.Add();
                accountRow.UserData = account;
                _grid[accountRow.Index, _COLUMN_NUMBER] = account.Number;
                _grid[accountRow.Index, _COLUMN_NAME] = account.Name;
                WriteBalances(accountRow.Index, Enumerable.Range(0, ReportGenerator.COUNT_BALANCES_COLUMNS).Select(i => balances[i]).ToArray());
                for (var i = 0; i < ReportGenerator.COUNT_BALANCES_COLUMNS; i++)
                {
                    row.Balances[i] += balances[i];
                }
            }
            WriteBalances(gridRow.Index, Enumerable.Range(0, ReportGenerator.COUNT_BALANCES_COLUMNS).Select(i => row.Balances[i]).ToArray());
        }

        private void ToolStripButtonExcel_Click(object sender, EventArgs e)
        {
            if (_generator != null)
            {
                // The values are written in the text colour the sheet shows them in (without
                // colours the exporter writes empty ones, which the file can't be read back with).
                new ExcelExporterAssetHistorySheet(_generator)
                {
                    TextColorNegative = System.Drawing.SystemColors.ControlText,
                    TextColorPositive = System.Drawing.SystemColors.ControlText,
                    TextColorZero = System.Drawing.SystemColors.ControlText,
                }.StartExport(Text, Text, false);
            }
        }

        /// <summary>
        /// The report can be asked for once proceeding, assessment and period are chosen; the
        /// status names what is missing.
        /// </summary>
        private void UpdateStatus()
        {
            if (Updating)
            {
                return;
            }
            string missing = null;
            if (!_controlSelector.IsProceedingSelected)
            {
                missing = Resources.StatusMissingProceeding;
            }
            else if (!_controlSelector.IsAssessmentSchemaSelected)
            {
                missing = Resources.StatusMissingAssessmentSchema;
            }
            else if (!Begin.HasValue)
            {
                missing = Resources.StatusMissingBegin;
            }
            else if (!End.HasValue || End < Begin)
            {
                missing = Resources.StatusMissingEnd;
            }
            _toolStripButtonReport.Enabled = missing == null;
            _toolStripButtonExcel.Enabled = missing == null && _generator != null;
            Status = missing ?? Resources.StatusReady;
        }

        private void WriteBalances(int row, decimal[] balances)
        {
            for (var i = 0; i < balances.Length; i++)
            {
                _grid[row, _FIRST_BALANCE_COLUMN + i] = balances[i];
            }
        }
    }
}
