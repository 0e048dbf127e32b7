/*
 * Gathers the settings for a cross-table report: mandatory client, assessment, accounting units,
 * row, column and filter account types, and a date period. Every change to the settings or the
 * period clears the grid and re-runs the status checks. The execute button is enabled only when
 * all of those checks pass. Clicking it raises DemandBalances, and the balances given back through
 * Set fill the grid and enable print and export. Print and export both build an Excel exporter
 * from the current settings and the balances stored by the last Set call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportCrossTable.Properties;
using BellaZo.MelnoFen.Lib;
using ReportsLibResources = BellaZo.Base.ReportsLib.Properties.Resources;

namespace BellaZo.Base.ReportCrossTable
{
    public sealed partial class FormCrossTable : FormStandard, ISettingBeginEnd, ISettingTransactionData, INotifyPropertyChanged, ISettingValueColors, ISettingNullValues, ISettingMandatoryClient, IControlDefaultAccountingUnit
    {

        /// <summary>
        /// Routes form key presses and control selection to shared report keyboard handling;
        /// SelectControl delegates to it.
        /// </summary>
        private readonly ReportFormKeyEventHandler _formKeyEvenHandler;
        /// <summary>
        /// Authorization flag checked first by UpdateStatus; while it is false the execute button
        /// stays disabled whatever else is selected.
        /// </summary>
        private bool _allowExecute;
        /// <summary>
        /// Snapshot of the balances from the last Set call; GetExcelExporter hands it to the
        /// exporter, and it is null until Set has run.
        /// </summary>
        private List<SimpleBalance> _balances;

        public FormCrossTable()
        {
            InitializeComponent();
            _formKeyEvenHandler = new ReportFormKeyEventHandler(this);
            KeyDown += (sender, args) => _formKeyEvenHandler.HandleKeyDown(args);
        }

        #region Public events

        /// <summary>
        /// Raised with empty arguments when execute is clicked; a handler reads the selection
        /// through this form's properties and Get*Accounts methods.
        /// </summary>
        public event EventHandler DemandBalances;

        #endregion

        #region Public Properties

        public IAccountingUnit AccountingUnit
        {
            get { return _controlSettings.AccountingUnit; }
            set { _controlSettings.AccountingUnit = value; }
        }

        public bool AllDynamicTransactionDataSelected
        {
            get { return _controlSettings.AllDynamicTransactionDataSelected; }
        }

        /// <summary>
        /// The setter re-runs UpdateStatus so the execute button and status text reflect the new
        /// authorization immediately.
        /// </summary>
        public bool AllowExecute
        {
            get { return _allowExecute; }
            set
            {
                _allowExecute = value;
                UpdateStatus();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether export is allowed.
        /// Is not allowed if no data is available.
        /// </summary>
        public bool AllowExport
        {
            get { return _buttonExport.Enabled; }
            set { _buttonExport.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether printing is allowed.
        /// Is not allowed if no data is available.
        /// </summary>
        public bool AllowPrint
        {
            get { return _buttonPrint.Enabled; }
            set { _buttonPrint.Enabled = value; }
        }

        public Assessment Assessment
        {
            get { return _controlSettings.Assessment; }
            set { _controlSettings.Assessment = value; }
        }

        public DateTime? Begin
        {
            get { return _controlPeriodPicker.Begin; }
            set { _controlPeriodPicker.Begin = value; }
        }

        /// <summary>
        /// Mirrors the execute button, which only UpdateStatus enables, and only after every
        /// validation step has passed.
        /// </summary>
        public bool CanDemandBalances
        {
            get { return _buttonExecute.Enabled; }
        }

        public IAccountType ColumnAccountType
        {
            get { return _controlSettings.ColumnAccountType; }
            set { _controlSettings.ColumnAccountType = value; }
        }

        /// <summary>
        /// Kept only on this form; its one use here is as the first argument to the Excel exporter.
        /// </summary>
        public IAccountingUnit DefaultAccountingUnit
        {
            get; set;
        }

        public IEnumerable<TransactionDataSourceInformation> DynamicTransactionDataSourcesToSkip
        {
            get { return _controlSettings.DynamicTransactionDataSourcesToSkip; }
        }

        public DateTime? End
        {
            get { return _controlPeriodPicker.End; }
            set { _controlPeriodPicker.End = value; }
        }

        public IAccountType FilterExclusiveAccountType
        {
            get { return _controlSettings.FilterExclusiveAccountType; }
            set { _controlSettings.FilterExclusiveAccountType = value; }
        }

        public IAccountType FilterInclusiveAccountType
        {
            get { return _controlSettings.FilterInclusiveAccountType; }
            set { _controlSettings.FilterInclusiveAccountType = value; }
        }

        public IMandatoryClient MandatoryClient
        {
            get { return _controlSettings.MandatoryClient; }
            set { _controlSettings.MandatoryClient = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the user must select an assessment.
        /// This is only true when there is more than one assessment available.
        /// </summary>
        private bool MustChooseAssessment
        {
            get { return _controlSettings.GetAssessments().AreMultiple(); }
        }

        public NullValueVisibility NullValueVisibility
        {
            get { return _controlCrossTable.NullValueVisibility; }
            set { _controlCrossTable.NullValueVisibility = value; }
        }

        /// <summary>
        /// Read from the quantified toolstrip, which Add(accountingUnits) shows only when more than
        /// one available accounting unit exists.
        /// </summary>
        public bool Quantified
        {
            get { return _toolStripQuantified.ShowQuantified; }
        }

        public IAccountType RowAccountType
        {
            get { return _controlSettings.RowAccountType; }
            set { _controlSettings.RowAccountType = value; }
        }

        /// <summary>
        /// Backed by the same settings property as MandatoryClient, so both names read and write
        /// one value.
        /// </summary>
        public IMandatoryClient SelectedClient
        {
            get { return _controlSettings.MandatoryClient; }
            set
            {
                _controlSettings.MandatoryClient = value;
            }
        }

        public Color TextColorNegative
        {
            get { return _controlCrossTable.TextColorNegative; }
            set { _controlCrossTable.TextColorNegative = value; }
        }

        public Color TextColorPositive
        {
            get { return _controlCrossTable.TextColorPositive; }
            set { _controlCrossTable.TextColorPositive = value; }
        }

        public Color TextColorZero
        {
            get { return _controlCrossTable.TextColorZero; }
            set { _controlCrossTable.TextColorZero = value; }
        }

        [DefaultValue(TransactionDataEnum.RealData)]
        public TransactionDataEnum TransactionData
        {
            get { return _controlSettings.TransactionData; }
            set { _controlSettings.TransactionData = value; }
        }

        public bool VisibleMandatoryClient
        {
            get { return _controlSettings.ShowMandatoryClient; }
            set { _controlSettings.ShowMandatoryClient = value; }
        }

        #endregion

        #region Public Methods

        [AddData(AddDataEnum.Add)]
        public void Add(IEnumerable<IAccountingUnit> accountingUnits)
        {
            // Only available units are added, and the visibility test runs over all units the
            // settings control now holds. With one unit the selector and quantified toolstrip stay
            // hidden; after adding a second they both appear.
            Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));
            _controlSettings.AddRange(accountingUnits.Available().ToList());
            var showAccountingUnit = _controlSettings.GetAccountingUnits().Available().AreMultiple();
            _controlSettings.ShowAccountingUnit = showAccountingUnit;
            _toolStripQuantified.Visible = showAccountingUnit;
        }

        [AddData(AddDataEnum.Add)]
        public void Add(IEnumerable<Assessment> assessments)
        {
            Condition.ArgumentIsNotNull(assessments, nameof(assessments));
            // The selector is shown only when several assessments exist. If none is selected, the
            // first one is picked; with an empty list FirstOrDefault yields null and Assessment
            // stays unset.
            _controlSettings.AddRange(assessments.Available());
            _controlSettings.ShowAssessment = MustChooseAssessment;
            if (_controlSettings.Assessment == null)
            {
                _controlSettings.Assessment = _controlSettings.GetAssessments().FirstOrDefault();
            }
        }

        [AddData(AddDataEnum.Add)]
        public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
            _controlSettings.AddRange(mandatoryClients.Available());
        }

        /// <summary>
        /// Forwarded to the period picker as given, without a null check.
        /// </summary>
        public void AddDatePeriods(params DatePeriod[] datePeriods)
        {
            _controlPeriodPicker.AddDatePeriods(datePeriods);
        }

        public void AddRange(TransactionDataSourceInformation[] transactionDataSources)
        {
            Condition.ArgumentIsNotNull(transactionDataSources, nameof(transactionDataSources));
            _controlSettings.AddRange(transactionDataSources);
        }

        public IEnumerable<IAccount> GetColumnAccounts()
        {
            return _controlSettings.GetColumnAccounts();
        }

        public IEnumerable<IAccount> GetFilterAccountsExclusive()
        {
            return _controlSettings.GetFilterAccountsExclusive();
        }

        public IEnumerable<IAccount> GetFilterAccountsInclusive()
        {
            return _controlSettings.GetFilterAccountsInclusive();
        }

        public IEnumerable<IAccount> GetRowAccounts()
        {
            return _controlSettings.GetRowAccounts();
        }

        public void Set(IEnumerable<SimpleBalance> balances)
        {
            // Balances are copied into a list so a later export uses the same data the grid shows,
            // even if the source sequence changes. Row and column accounts are materialized the
            // same way before the grid is filled, and only then are print and export enabled.
            Condition.ArgumentIsNotNull(balances, nameof(balances));
            _balances = balances.ToList();
            _controlCrossTable.Set(GetRowAccounts().ToList(), GetColumnAccounts().ToList(), _balances, AccountingUnit);
            _buttonPrint.Enabled = true;
            _buttonExport.Enabled = true;
        }

        #endregion

        #region Protected Methods

        protected override bool SelectControl(int index)
        {
            return _formKeyEvenHandler.SelectNextControl(index);
        }

        #endregion

        #region Private Methods

        private void _buttonExecute_Click(object sender, EventArgs e)
        {
            OnDemandBalances(EventArgs.Empty);
        }

        private void _buttonExport_Click(object sender, EventArgs e)
        {
            ExportToExcel();
        }

        private void _buttonPrint_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }

        private void _controlPeriodPicker_Changed(object sender, EventArgs e)
        {
            // Settings changes make shown data stale, so the grid is cleared first, which also
            // disables print and export. UpdateStatus must run before UpdateDetails, because
            // UpdateDetails reads the execute button state that UpdateStatus sets.
            ClearGrid();
            UpdateStatus();
            UpdateDetails();
        }

        private void _controlSettings_Changed(object sender, EventArgs e)
        {
            // Same sequence as for a period change: clear, re-validate, then rebuild the details
            // text from the new execute state.
            ClearGrid();
            UpdateStatus();
            UpdateDetails();
        }

        private void _controlSettings_PreferredHeightChanged(object sender, EventArgs e)
        {
            // The top panel grows with the settings control's preferred height plus its own
            // padding, with a floor of 112. With top padding 16 and bottom 0, a preferred height
            // of 150 gives 166, while 80 gives 96 and is raised to 112.
            _panelTop.Height = Math.Max(112, _controlSettings.PreferredHeight + _panelTop.Padding.Top + _panelTop.Padding.Bottom);
        }

        private void _toolStripQuantified_ShowQuantifiedChanged(object sender, EventArgs e)
        {
        }

        private void ClearGrid()
        {
            // Besides emptying the grid, this turns off export and print so no stale balances can
            // be exported.
            _controlCrossTable.Clear();
            _buttonExport.Enabled = false;
            _buttonPrint.Enabled = false;
        }

        private void ExportToExcel()
        {
            // Uses the form text as title and the caption plus Details as subtitle, with the short
            // "versus" marker in Details replaced by its full wording.
            GetExcelExporter().StartExport(Text, $@"{Resources.AccessCrosstableCaption} {Details.Replace(Resources.DetailVersusAbbreviation, Resources.DetailVersusText)}", false);
        }

        /// <summary>
        /// Counts how many of the four slots (row, column, inclusive filter, exclusive filter) hold
        /// a main account type, so the result is between 0 and 4.
        /// </summary>
        private int GetAssignedMainAccountTypes()
        {
            var result = 0;
            if (RowAccountType.GetIfNotNull(at => at.IsMainType()))
            {
                result++;
            }
            if (ColumnAccountType.GetIfNotNull(at => at.IsMainType()))
            {
                result++;
            }
            if (FilterInclusiveAccountType.GetIfNotNull(at => at.IsMainType()))
            {
                result++;
            }
            if (FilterExclusiveAccountType.GetIfNotNull(at => at.IsMainType()))
            {
                result++;
            }
            return result;
        }

        private ExcelExporterCrossTable GetExcelExporter()
        {
            // Row and column accounts are sorted by number, then by name. Unset Begin or End dates
            // become the default DateTime value.
            var reportParameter = new ReportParameterCrossTable
            {
                ExplicitAccountingUnit = AccountingUnit,
                Assessment = Assessment,
                MandatoryClient = MandatoryClient,
                Begin = Begin.GetValueOrDefault(),
                End = End.GetValueOrDefault(),
                TransactionData = TransactionData,
                RowAccountType = RowAccountType,
                SortedRowAccounts = GetRowAccounts().OrderByNumber().ThenBy(a => a.Name).ToList(),
                ColumnAccountType = ColumnAccountType,
                SortedColumnAccounts = GetColumnAccounts().OrderByNumber().ThenBy(a => a.Name).ToList(),
                FilterAccountType = FilterInclusiveAccountType,
                Quantified = _toolStripQuantified.ShowQuantified
            };
            var exporter = new ExcelExporterCrossTable(DefaultAccountingUnit, reportParameter, _balances)
            {
                NullValueVisibility = NullValueVisibility,
                TextColorZero = TextColorZero,
                TextColorNegative = TextColorNegative,
                TextColorPositive = TextColorPositive,
                OptionExcelAddInEnabled = true,
                OptionWithDetailsEnabled = false
            };
            // Column accounts hidden in the grid are hidden in the export too, and the sum column
            // is hidden when the grid does not show it.
            exporter.SetHiddenColumns(reportParameter.SortedColumnAccounts.Where(a => !_controlCrossTable.IsVisibleColumn(a)), !_controlCrossTable.VisibleColumnSum);
            return exporter;
        }

        /// <summary>
        /// Returns true when either filter type is the same instance as the row or column type.
        /// Comparison is by reference, so two distinct but equal objects do not count as a match.
        /// </summary>
        private bool IsRowColumnFilterMismatch()
        {
            if (RowAccountType != null)
            {
                if (ReferenceEquals(FilterInclusiveAccountType, RowAccountType) || ReferenceEquals(FilterExclusiveAccountType, RowAccountType))
                {
                    return true;
                }
            }
            if (ColumnAccountType != null)
            {
                if (ReferenceEquals(FilterInclusiveAccountType, ColumnAccountType) || ReferenceEquals(FilterExclusiveAccountType, ColumnAccountType))
                {
                    return true;
                }
            }
            return false;
        }

        private void OnDemandBalances(EventArgs e)
        {
            DemandBalances?.Invoke(this, e);
        }

        private void PrintPreview()
        {
            // Builds a fresh exporter from the current settings, exactly as export does, but opens
            // a print preview instead.
            GetExcelExporter().PrintPreview(Resources.AccessCrosstableCaption, false);
        }

        private void UpdateDetails()
        {
            // Execution is enabled only after UpdateStatus passed, which guarantees a mandatory
            // client. The text joins client, row type and column type numbers; for example, client
            // 10, row 2 and column 5 give "10 - 2 <abbreviation> 5".
            if (_buttonExecute.Enabled)
            {
                Details = $@"{_controlSettings.MandatoryClient.Number} - {_controlSettings.RowAccountType.Number} {Resources.DetailVersusAbbreviation} {_controlSettings.ColumnAccountType.Number}";
            }
            else
            {
                Details = string.Empty;
            }
        }

        private void UpdateStatus()
        {
            // Checks run in a fixed order and only the first failing one sets Status, so the user
            // sees the earliest missing or conflicting setting. Execution is allowed only when
            // none fails.
            var allowExecute = false;
            var assignedMainAccountTypes = GetAssignedMainAccountTypes();
            if (!_allowExecute)
            {
                Status = ReportsLibResources.StatusMissingExecutionAuthorization;
            }
            else if (_controlSettings.MandatoryClient == null)
            {
                Status = ReportsLibResources.StatusMissingMandatoryClient;
            }
            else if (_controlSettings.Assessment == null && _controlSettings.GetAssessments().Any())
            {
                Status = ReportsLibResources.StatusMissingAssessment;
            }
            else if (!_controlSettings.GetRowAccounts().Any())
            {
                Status = Resources.StatusSelectRow;
            }
            else if (!_controlSettings.GetColumnAccounts().Any())
            {
                Status = Resources.StatusSelectColumn;
            }
            else if (RowAccountType != null && ReferenceEquals(RowAccountType, ColumnAccountType))
            {
                Status = Resources.StatusRowColumnMismatch;
            }
            else if (assignedMainAccountTypes > 2)
            {
                Status = string.Format(Resources.StatusIncorrectAccountTypeSettings, assignedMainAccountTypes);
            }
            else if (IsRowColumnFilterMismatch())
            {
                Status = Resources.StatusRowColumnFilterMismatch;
            }
            else if (FilterInclusiveAccountType != null && ReferenceEquals(FilterInclusiveAccountType, FilterExclusiveAccountType))
            {
                Status = Resources.StatusFilterMismatch;
            }
            else if (!_controlPeriodPicker.Begin.HasValue)
            {
                Status = ReportsLibResources.StatusMissingBegin;
            }
            else if (!_controlPeriodPicker.End.HasValue)
            {
                Status = ReportsLibResources.StatusMissingEnd;
            }
            else if (_controlPeriodPicker.Begin > _controlPeriodPicker.End)
            {
                Status = Resources.StatusBeginAfterEnd;
            }
            else
            {
                allowExecute = true;
                Status = ReportsLibResources.StatusReady;
            }
            // Written on every call, so a later failing check disables a button that an earlier
            // call enabled.
            _buttonExecute.Enabled = allowExecute;
        }
        #endregion
    }
}
