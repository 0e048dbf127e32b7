/*
 * Windows Forms dialog where the user picks the selection for an account report and sees the
 * resulting booking rows in a grid. The selection covers mandatory client, accounting unit,
 * assessment, account type, account, degree and period. The form loads no data itself. It raises
 * Demand events, and the host answers by calling Set with the rows and a subtotal. Any change to
 * the selector, period or consolidation runs ResetGridDetailsAndButtons, which empties the grid,
 * disables Print and Export, and recomputes whether Update may run. Column visibility switches
 * between contra and parent account columns as the account degree changes, and _lostVisibleColumns
 * keeps the visible columns that are currently withheld from the grid. GetExcelExporter turns the
 * current selection and grid contents into an exporter.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportAccount.Properties;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.ReportAccount
{
	/// <summary>
	/// Dialog for choosing a read record containing data for an account report
	/// </summary>
	public class FormAccount : MelnoFen.Lib.FormStandard, ISettingCancelation, INotifyPropertyChanged, ISettingCompressed, ISettingBeginEnd, ISettingTransactionData, ISettingMandatoryClient, IControlDefaultAccountingUnit, MelnoFen.Lib.ISettingsColumnsBase, MelnoFen.Lib.ISettingsFormUserViewsBase, MelnoFen.Lib.ISettingsFormUserViews
	{
		#region Fields

		/// <summary>
		/// The key event handler for the report form
		/// </summary>
		private readonly ReportFormKeyEventHandler _formKeyEvenHandler;

		/// <summary>
		/// Flag whether the direct print preview of Excel exports is supported
		/// </summary>
		private readonly bool _isExcelPrintPreviewSupported;

		/// <summary>
		/// Authorization status for executing the "Update" command
		/// </summary>
		private bool _allowExecute;

		private Button _buttonExport;

		private Button _buttonPrint;

		/// <summary>
		/// Container handed to the tool strips that take it in their constructors; Dispose releases
		/// it together with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private SaveFileDialog _saveFileDialog;

		/// <summary>
		/// Its Enabled state is the single gate for running the report: UpdateButtonExecute sets
		/// it, CanDemandAccountingCircles exposes it, and Select and
		/// ToolStripConsolidated_ConsolidatedChanged check it before requesting data.
		/// </summary>
		private Button _buttonUpdate;

		private Panel _panelBottom;

		private Panel _panelTop;

		private Panel _panelTopLeft;

		private Panel _panelTopRight;

		private Panel _panelTopRightTop;

		private MelnoFen.Lib.ControlPeriodPicker _controlPeriodPicker;

		private Panel _panelButtons;

		private FlowLayoutPanel _flowLayoutPanel;

		private Panel _panelTopRightBottom;

		private ControlAccountingRowGrid _grid;

		private ControlAccountingCircleSelector _controlSelector;

		private ToolStrip _toolStripMassExport;

		private ToolStripButton _toolStripButtonPrint;

		/// <summary>
		/// Consolidated reports true only while this strip is both checked and visible;
		/// UpdateToolStripConsolidated enables it only for open item main account types.
		/// </summary>
		private ToolStripConsolidated _toolStripConsolidated;

		private ToolStripContainer _toolStripContainer;

		private ToolStripColumnVisibility _toolStripColumnVisibility;

		private ToolStripCompressed _toolStripCompressed;

		private ToolStripCancelation _toolStripCancelation;

		private ReportsLib.Components.ToolStripQuantified _toolStripQuantified;

		private MelnoFen.Lib.ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;

		/// <summary>
		/// Contra account columns only make sense for double-entry bookings; they are hidden and
		/// untoggleable while the account degree is anything other than Double (see SetToggleableColumns).
		/// </summary>
		private readonly string[] _columnsExclusiveAccountDegreeDouble = new[] { Constants.COLUMN_CONTRA_ACCOUNT_TYPE_NUMBER, Constants.COLUMN_CONTRA_ACCOUNT_TYPE_NAME, Constants.COLUMN_CONTRA_ACCOUNT_NUMBER, Constants.COLUMN_CONTRA_ACCOUNT_NAME };

		/// <summary>
		/// Parent account columns are hidden and untoggleable while the account degree is
		/// Double; the two arrays are mutually exclusive and never both active.
		/// </summary>
		private readonly string[] _columnsExclusiveAccountDegreeInternal = new[] { Constants.COLUMN_MAIN_ACCOUNT_TYPE_NUMBER, Constants.COLUMN_MAIN_ACCOUNT_TYPE_NAME, Constants.COLUMN_MAIN_ACCOUNT_NUMBER, Constants.COLUMN_MAIN_ACCOUNT_NAME };

		/// <summary>
		/// Visible columns that belong to the current degree's excluded set and so are kept out of
		/// the grid; the VisibleColumns getter appends them, so stored settings keep them.
		/// </summary>
		private List<string> _lostVisibleColumns = new();

		#endregion
		#region Constructors and destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public FormAccount()
		{
			// Must run first, because the following lines dereference _grid and
			// _toolStripManagementFormUserSettings, which it creates.
			InitializeComponent();
			_formKeyEvenHandler = new ReportFormKeyEventHandler(this);
			KeyDown += (sender, args) => _formKeyEvenHandler.HandleKeyDown(args);
			// Picks out of the designer's visible set the degree-dependent columns, so
			// SetToggleableColumns on Load can merge them back or withhold them.
			_lostVisibleColumns = _grid.VisibleColumns.Where(col => _columnsExclusiveAccountDegreeDouble.Contains(col) || _columnsExclusiveAccountDegreeInternal.Contains(col)).ToList();
			// Evaluated once per form; Set uses it so Print is enabled only where the direct print
			// preview exists.
			_isExcelPrintPreviewSupported = ExcelExporterBase.IsDirectPrintPreviewSupported();
			_toolStripManagementFormUserSettings.Form = this;
			// Replaces the widths loaded from the designer resources with an empty dictionary.
			ColumnsWidth = new();
		}

		#endregion

		#region Events

		/// <summary>
		/// Event for the data request for the account circles
		/// </summary>
		public event EventHandler DemandAccountingCircles;

		/// <summary>
		/// Event for the data request for the exort to Excel
		/// </summary>
		public event EventHandler DemandExportToExcel;

		/// <summary>
		/// Event for the data request for the mass export printing
		/// </summary>
		public event EventHandler DemandMassExportPrint;

		/// <summary>
		/// Event for the data request for the export to Excel to print
		/// </summary>
		public event EventHandler DemandPrint;
		#endregion

		#region Properties
		/// <summary>
		/// The selected account
		/// </summary>
		public IAccount Account
		{
			get => _controlSelector.Account;
			set => _controlSelector.Account = value;
		}

		/// <summary>
		/// The selected account degree
		/// </summary>
		public AccountDegree AccountDegree
		{
			get => _controlSelector.AccountDegree;
			set => _controlSelector.AccountDegree = value;
		}

		/// <summary>
		/// The selected accounting unit
		/// </summary>
		public IAccountingUnit AccountingUnit
		{
			get => _controlSelector.AccountingUnit;
			set => _controlSelector.AccountingUnit = value;
		}

		/// <summary>
		/// The selected account type
		/// </summary>
		public IAccountType AccountType
		{
			get => _controlSelector.AccountType;
			set => _controlSelector.AccountType = value;
		}

		/// <summary>
		/// Flag, whether all dynamic transaction data of all transactions has been selected
		/// </summary>
		public bool AllDynamicTransactionDataSelected => _controlSelector.AllDynamicTransactionDataSelected;

		/// <summary>
		/// Flag whether the "Update" command of the form may be executed
		/// </summary>
		public bool AllowExecute
		{
			get => _allowExecute;
			set
			{
				// The setter reruns UpdateButtonExecute, so the status text and the Update button
				// follow an authorization change at once.
				_allowExecute = value;
				UpdateButtonExecute();
			}
		}

		/// <summary>
		/// Flag whether the "Exprt" button is visible or not
		/// </summary>
		public bool AllowExport
		{
			get => _buttonExport.Visible;
			set => _buttonExport.Visible = value;
		}

		/// <summary>
		/// Flag whether the "Print" button is visible or not
		/// </summary>
		public bool AllowPrint
		{
			get => _buttonPrint.Visible;
			set => _buttonPrint.Visible = value;
		}

		/// <summary>
		/// The selected assessment
		/// </summary>
		public Assessment Assessment
		{
			get => _controlSelector.Assessment;
			set => _controlSelector.Assessment = value;
		}

		/// <summary>
		/// The selected assessment range
		/// </summary>
		public AssessmentRange AssessmentRange => _controlSelector.AssessmentRange;

		/// <summary>
		/// The begin of the period
		/// </summary>
		public DateTime? Begin
		{
			get => _controlPeriodPicker.Begin;
			set => _controlPeriodPicker.Begin = value;
		}

		/// <summary>
		/// Flag whether the <see cref="OnDemandAccountingCircles"/> event could be handled.
		/// </summary>
		public bool CanDemandAccountingCircles => _buttonUpdate.Enabled;

		/// <summary>
		/// The order of the columns
		/// </summary>
		public Dictionary<string, int> ColumnsOrder { get; set; } = new();

		/// <inheritdoc cref="ControlAccountingRowGrid.ColumnsWidth"/>
		public Dictionary<string, int> ColumnsWidth
		{
			get => _grid.ColumnsWidth;
			set => _grid.ColumnsWidth = value;
		}

		/// <summary>
		/// Flag whether consolidated data are to be considered
		/// </summary>
		public bool Consolidated => _toolStripConsolidated.Consolidated && _toolStripConsolidated.Visible;

		/// <inheritdoc/>
		public IAccountingUnit DefaultAccountingUnit { get; set; }

		/// <summary>
		/// The collection of transaction data source information to skip
		/// </summary>
		public IEnumerable<TransactionDataSourceInformation> DynamicTransactionDataSourcesToSkip => _controlSelector.DynamicTransactionDataSourcesToSkip;

		/// <summary>
		/// The end of the period
		/// </summary>
		public DateTime? End
		{
			get => _controlPeriodPicker.End;
			set => _controlPeriodPicker.End = value;
		}

		/// <summary>
		/// The selected mandatory client
		/// </summary>
		public IMandatoryClient MandatoryClient
		{
			get => _controlSelector.MandatoryClient;
			set => _controlSelector.MandatoryClient = value;
		}

		/// <summary>
		/// Flag whether an assessment must be chosen
		/// </summary>
		private bool MustChooseAssessment => _controlSelector.AnyAssessment;

		/// <inheritdoc cref="ISettingQuantified.Quantified"/>
		public bool Quantified => _toolStripQuantified.ShowQuantified;

		/// <inheritdoc cref="ISettingCancelation.ShowCancelation"/>
		public bool ShowCancelation
		{
			get => _grid.ShowCancelation;
			set => _grid.ShowCancelation = value;
		}

		/// <inheritdoc/>
		public bool ShowCompressed
		{
			get => _grid.ShowCompressed;
			set => _grid.ShowCompressed = value;
		}

		/// <inheritdoc/>
		public bool ShowConsolidated
		{
			get => _toolStripConsolidated.Visible;
			set => _toolStripConsolidated.Visible = value;
		}

		/// <inheritdoc/>
		public bool StrikeoutCancelation
		{
			get => _grid.StrikeoutCancelation;
			set => _grid.StrikeoutCancelation = value;
		}

		/// <summary>
		/// The tool strip for stored user settings
		/// </summary>
		public MelnoFen.Lib.ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings => _toolStripManagementFormUserSettings;

		/// <summary>
		/// The scope of the transaction data to be evaluated
		/// </summary>
		[DefaultValue(TransactionDataEnum.RealData)]
		public TransactionDataEnum TransactionData
		{
			get => _controlSelector.TransactionData;
			set => _controlSelector.TransactionData = value;
		}

		/// <inheritdoc cref="ISettingColumns.VisibleColumns"/>
		public string[] VisibleColumns
        {
			get
			{
				// Concatenates rather than unions, so callers get the grid's columns followed by
				// the withheld degree-dependent ones.
				return _grid.VisibleColumns.Concat(_lostVisibleColumns).ToArray();
			}
			set
			{
				_grid.VisibleColumns = value; 
				// Reads back from the grid rather than from value, then recaptures which
				// degree-dependent columns are now visible.
				_lostVisibleColumns = _grid.VisibleColumns.Where(col => _columnsExclusiveAccountDegreeDouble.Contains(col) || _columnsExclusiveAccountDegreeInternal.Contains(col)).ToList();
			}
		}
		
		/// <inheritdoc cref="ControlAccountingCircleSelector.ShowMandatoryClient"/>
		public bool VisibleMandatoryClient
		{
			get => _controlSelector.ShowMandatoryClient;
			set => _controlSelector.ShowMandatoryClient = value;
		}

		#endregion
		#region Methods

		/// <inheritdoc/>
		public void AddDatePeriods(params MelnoFen.Lib.DatePeriod[] datePeriods) => _controlPeriodPicker.AddDatePeriods(datePeriods);

		/// <inheritdoc/>
		[MelnoFen.Lib.AddData(MelnoFen.Lib.AddDataEnum.ResetData)]
		public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
		{
			Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
			// Only the entries that Available yields reach the selector.
			_controlSelector.AddRange(mandatoryClients.Available());
		}

		/// <inheritdoc/>
		[MelnoFen.Lib.AddData(MelnoFen.Lib.AddDataEnum.ResetData)]
		public void AddRange(IEnumerable<IAccountingUnit> accountingUnits)
		{
			Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));
			Condition.ArgumentsAreNotNull(accountingUnits, nameof(accountingUnits));
			_controlSelector.AddRange(accountingUnits.Available());
			// The unit chooser and the quantified strip follow the same flag, so both are hidden
			// when AreMultiple reports false.
			var multiple = _controlSelector.GetAccountingUnits().AreMultiple();
			_controlSelector.ShowAccountingUnit = multiple;
			_toolStripQuantified.Visible = multiple;
		}

		/// <inheritdoc/>
		[MelnoFen.Lib.AddData(MelnoFen.Lib.AddDataEnum.ResetData)]
		public void AddRange(IEnumerable<Assessment> assessments)
		{
			Condition.ArgumentIsNotNull(assessments, nameof(assessments));
			_controlSelector.AddRange(assessments.Available().ToList());
			// The assessment chooser is shown only when the selector reports any assessment.
			_controlSelector.ShowAssessment = MustChooseAssessment;
			// Picks the first assessment when none is chosen; with an empty list it stays null,
			// and UpdateButtonExecute then does not require one.
			if (_controlSelector.Assessment is null)
				_controlSelector.Assessment = _controlSelector.GetAssessments().FirstOrDefault();
		}

		/// <inheritdoc/>
		public void AddRange(TransactionDataSourceInformation[] transactionDataSources)
		{
			Condition.ArgumentIsNotNull(transactionDataSources, nameof(transactionDataSources));
			_controlSelector.AddRange(transactionDataSources);
		}
		/// <summary>
		/// Builds an Excel exporter for the single selected account from the current selection,
		/// toggles and grid contents.
		/// </summary>
		public ExcelExporterAccount GetExcelExporter()
		{
			// Null period ends become default(DateTime), and the header add-on is empty when no
			// account is selected.
			var reportParameter = new ReportParameterAccount(_grid.Columns, _grid.HiddenColumns, _grid.DynamicColumns)
			{
				MandatoryClient = MandatoryClient,
				AccountType = AccountType,
				AccountDegree = AccountDegree,
				ExplicitAccountingUnit = AccountingUnit,
				Assessment = Assessment,
				AssessmentRange = AssessmentRange,
				Begin = Begin ?? default,
				End = End ?? default,
				TransactionData = TransactionData,
				Header = Resources.CaptionAccount,
				HeaderAddOn = Account.IsNotNull() ? Account.ToStringRpicLong() : string.Empty,
				StrikeoutCancelation = StrikeoutCancelation,
				ShowCompressed = ShowCompressed,
				ShowConsolidated = Consolidated,
				ShowColumnBalance = true,
				Quantified = _toolStripQuantified.ShowQuantified
			};
			// The partial balance for the chosen unit is set only when both a subtotal and an
			// explicit accounting unit exist.
			FullBalance subtotal = _grid.Subtotal;
			if (subtotal is not null && AccountingUnit is not null)
				subtotal.SetPartial(AccountingUnit, Quantified);
			// A single tuple of account, subtotal and the rows the grid shows, with headings taken
			// from the grid.
			var exporter = new ExcelExporterAccount(DefaultAccountingUnit, reportParameter)
			{
				TuplesAccountFullBalanceAccountingRowAccounts = new[]
				{
					new Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>>(Account, subtotal, _grid.GetRowAccountsToShow().ToArray())
				},
				ColumnHeadings = _grid.Headers.ToArray()
			};
			exporter.PublishReportPresets(1);
			exporter.PublishReportPresetAuditing();
			return exporter;
		}

		/// <summary>
		/// Selects the specified account
		/// </summary>
		/// <param name="account">The account to select</param>
		public void Select(IAccount account)
		{
			// A null account is rejected before any state changes.
			Condition.ArgumentIsNotNull(account, nameof(account));
			_controlSelector.Account = account;
			// Resets before the consolidated strip is updated, so stale rows never stay next to a
			// changed selection.
			ResetGridDetailsAndButtons();
			UpdateToolStripConsolidated();
			// With authorization, account type, account and a valid period present, selecting an
			// account requests data at once, without a click on Update.
			if (_buttonUpdate.Enabled)
				OnDemandAccountingCircles();
		}

		/// <summary>
		/// Sets the specified data
		/// </summary>
		/// <param name="rowAccounts">The account data</param>
		/// <param name="subtotal">The subtotal</param>
		public void Set(AccountingRowAccount[] rowAccounts, FullBalance subtotal)
		{
			Condition.ArgumentIsNotNull(rowAccounts, nameof(rowAccounts));
			Condition.ArgumentIsNotNull(subtotal, nameof(subtotal));
			// Clears first, so rows from an earlier request never mix with the new ones.
			_grid.Clear();
			_grid.Show(AccountingUnit, rowAccounts, subtotal);
			// Print needs both AllowPrint and preview support; Export is always enabled here, and
			// its visibility stays under AllowExport.
			_buttonPrint.Enabled = AllowPrint && _isExcelPrintPreviewSupported;
			_buttonExport.Enabled = true;
		}

		/// <inheritdoc/>
		public void UpdateStatus()
		{
			// Details first, then the Update button and status, the same order
			// ResetGridDetailsAndButtons uses.
			UpdateDetails();
			UpdateButtonExecute();
		}
		/// <inheritdoc/>
		#endregion
		#region Methods implementing interfaces
		protected override bool SelectControl(int index) => _formKeyEvenHandler.SelectNextControl(index);

		#endregion

		#region Handlers for own events

		/// <summary>
		/// Handler for the button "Export"
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Empty event data</param>
		private void ButtonExport_Click(object sender, EventArgs e) => OnDemandExportToExcel();

		/// <summary>
		/// Handler for the button "Print"
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Empty event data</param>
		private void ButtonPrint_Click(object sender, EventArgs e) => OnDemandPrint();

		/// <summary>
		/// Handler for the button "Update"
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Empty event data</param>
		private void ButtonUpdate_Click(object sender, EventArgs e) => OnDemandAccountingCircles();

		/// <summary>
		/// Print and Export act on the grid's contents, so they are disabled together with the
		/// clearing, and only Set enables them again.
		/// </summary>
		private void ClearGrid()
		{
			_grid.Clear();
			_buttonPrint.Enabled = false;
			_buttonExport.Enabled = false;
		}

		/// <summary>
		/// Handler for the <see cref="MelnoFen.Lib.ControlPeriodPicker.Changed"/> event of the PeriodPicker
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Empty event data</param>
		private void ControlPeriodPicker_Changed(object sender, EventArgs e) => ResetGridDetailsAndButtons();

		/// <summary>
		/// The handler for the event <see cref="ControlAccountingCircleSelector.AccountDegreeChanged"/>
		/// </summary>
		/// <param name="sender">The selector</param>
		/// <param name="e">Empty event arguments</param>
		private void ControlSelector_AccountDegreeChanged(object sender, EventArgs e) => SetToggleableColumns();

		/// <summary>
		/// The handler for the event <see cref="ControlAccountingCircleSelector.AccountTypeChanged"/>
		/// </summary>
		/// <param name="sender">The selector</param>
		/// <param name="e">Empty event arguments</param>
		private void ControlSelector_AccountTypeChanged(object sender, EventArgs e) => UpdateToolStripConsolidated();

		/// <summary>
		/// Handler for the <see cref="ControlAccountingCircleSelector.Changed"/> event of the Selector
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Empty event data</param>
		private void ControlSelector_Changed(object sender, EventArgs e) => ResetGridDetailsAndButtons();

		/// <inheritdoc cref="ControlAccountingCircleSelector.MandatoryClientChanged"/>
		private void ControlSelector_MandatoryClientChanged(object sender, EventArgs e)
		{
			// Removes the balance periods of the previous client, identified by their display
			// name, before adding the new client's periods in reversed order.
			_controlPeriodPicker.RemoveDatePeriods(Lib.Properties.Resources.DisplayNameBalancePeriod);
			_controlPeriodPicker.AddDatePeriods(MandatoryClient.GetBalancePeriods().Reverse().ToArray());
		}

		/// <inheritdoc cref="ControlAccountingCircleSelector.PreferredHeightChanged"/>
		private void ControlSelector_PreferredHeightChanged(object sender, EventArgs e) => ResizeTopPanelToFitPreferredHeightOfSelector();

		/// <summary>
		/// Runs every time the form is activated.
		/// </summary>
		private void FormAccount_Activated(object sender, EventArgs e) => _grid.EnsureVisibility(28);

		/// <summary>
		/// Handler for the <see cref="Form.Load"/> event of the base form
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Empty event data</param>
		private void FormAccount_Load(object sender, EventArgs e)
		{
			// Starts from an empty grid and a fresh status, then arranges the columns for the
			// initial degree, which the designer sets to Double.
			ResetGridDetailsAndButtons();
			SetToggleableColumns();
		}

		/// <summary>
		/// Handler for the <see cref="ControlAccountingRowGrid.ProgressChanged"/> event of the grid
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Empty event data</param>
		private void Grid_ProgressChanged(object sender, EventArgs e) => Progress = 30 + ((_grid.Progress * 70) / 100);

		/// <inheritdoc cref="DemandAccountingCircles"/>
		private void OnDemandAccountingCircles() => DemandAccountingCircles?.Invoke(this, EventArgs.Empty);

		/// <inheritdoc cref="DemandExportToExcel"/>
		private void OnDemandExportToExcel() => DemandExportToExcel?.Invoke(this, EventArgs.Empty);

		/// <inheritdoc cref="DemandMassExportPrint"/>
		private void OnDemandMassExportPrint() => DemandMassExportPrint?.Invoke(this, EventArgs.Empty);

		/// <inheritdoc cref="DemandPrint"/>
		private void OnDemandPrint() => DemandPrint?.Invoke(this, EventArgs.Empty);

		/// <summary>
		/// Common reaction to any change of selection, period or consolidation.
		/// </summary>
		private void ResetGridDetailsAndButtons()
		{
			ClearGrid();
			UpdateDetails();
			UpdateButtonExecute();
			// Called last, so listeners of the base Changed notification see the cleared grid and
			// the updated status.
			base.OnChanged();
		}

		/// <summary>
		/// Resizes the top panel if the selector suggests a larger preferred height
		/// </summary>
		private void ResizeTopPanelToFitPreferredHeightOfSelector()
        {
			// The panel only grows. For example, preferred height 130 and current height 96 give h
			// = 34, so the top panel goes from 120 to 154. A smaller preferred height leaves it
			// unchanged.
			var h = _controlSelector.PreferredHeight - _controlSelector.Height;
			if (h > 0)
				_panelTop.Height += h;
		}

		/// <summary>
		/// Swaps which degree-dependent column group the grid may show, and moves the group's
		/// visible columns into or out of _lostVisibleColumns.
		/// </summary>
		private void SetToggleableColumns()
        {
			// Any degree other than Double withholds the contra columns; Double withholds the
			// parent columns.
			if (_controlSelector.AccountDegree != AccountDegree.Double)
            {
				// Example: with any degree other than Double, the four contra columns drop out of
				// the toggle list, so the column-visibility strip cannot show them.
				var exlclusiveInternal = _grid.Columns.Except(_columnsExclusiveAccountDegreeDouble).ToArray();
				// Captures the contra columns still visible now, so they come back when the degree
				// switches to Double.
				var visibleInternal = _grid.VisibleColumns.Where(col => _columnsExclusiveAccountDegreeDouble.Contains(col)).ToList();
				var visible = _grid.VisibleColumns.Union(_lostVisibleColumns).Except(_columnsExclusiveAccountDegreeDouble).ToArray();
				_grid.VisibleColumns = visible;
				_grid.ToggableColumns = exlclusiveInternal;
	            // Reassigns the same set after the toggle list has changed, so the grid ends with
	            // exactly this visibility.
	            _grid.VisibleColumns = visible;
				// Replaces rather than adds, so withheld parent columns that were just restored
				// leave the list.
				_lostVisibleColumns = visibleInternal;
			}
			else
            {
				// Mirror of the branch above: degree Double hides the parent columns and keeps
				// the contra columns toggleable.
				var exlclusiveDouble = _grid.Columns.Except(_columnsExclusiveAccountDegreeInternal).ToArray();
				var visibleDouble = _grid.VisibleColumns.Where(col => _columnsExclusiveAccountDegreeInternal.Contains(col)).ToList();
				var visible = _grid.VisibleColumns.Union(_lostVisibleColumns).Except(_columnsExclusiveAccountDegreeInternal).ToArray();
				_grid.VisibleColumns = visible;
				_grid.ToggableColumns = exlclusiveDouble;
				_grid.VisibleColumns = visible;
				// Parent columns still visible before the switch are remembered for the return to
				// a non-Double degree.
				_lostVisibleColumns = visibleDouble;
			}
		}

		/// <summary>
		/// Handler for the <see cref="ToolStrip.Click"/> event of the <see cref="_toolStripButtonPrint"/>
		/// </summary>
		/// <param name="sender">he source of the event</param>
		/// <param name="e">Empty event data</param>
		private void ToolStripButtonPrint_Click(object sender, EventArgs e) => OnDemandMassExportPrint();

		/// <summary>
		/// Handler for the event <see cref="ToolStripConsolidated.ConsolidatedChanged"/> of the tool strip
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Empty event data</param>
		private void ToolStripConsolidated_ConsolidatedChanged(object sender, EventArgs e)
		{
			// Captured before the reset, because the reset disables Print. Enabled Print means
			// rows were on screen.
			var startDirectly = _buttonPrint.Enabled;
			ResetGridDetailsAndButtons();
			// If rows had been shown and the selection is still complete, the report reruns with
			// the new consolidation setting. Otherwise the grid stays empty.
			if (startDirectly && _buttonUpdate.Enabled)
				_buttonUpdate.PerformClick();
		}

		#endregion

		#region Other private methods

		/// <summary>
		/// Sets status and availability of the "Update" button
		/// </summary>
		private void UpdateButtonExecute()
		{
			// Disabled by default; only the final branch enables it. The first check that fails
			// decides the status. Example: authorized, no assessments available and no account
			// type gives StatusMissingAccountType.
			_buttonUpdate.Enabled = false;
			if (!_allowExecute)
				Status = ReportsLib.Properties.Resources.StatusMissingExecutionAuthorization;
			else if (Assessment is null && _controlSelector.GetAssessments().Any())
				Status = ReportsLib.Properties.Resources.StatusMissingAssessment;
			else if (AccountType is null)
				Status = ReportsLib.Properties.Resources.StatusMissingAccountType;
			else if (Account is null)
				Status = ReportsLib.Properties.Resources.StatusMissingAccount;
			else if (_controlPeriodPicker.Begin is null)
				Status = ReportsLib.Properties.Resources.StatusMissingBegin;
			else if (_controlPeriodPicker.End is null)
				Status = ReportsLib.Properties.Resources.StatusMissingEnd;
			else if (Begin > End)
				Status = Resources.BeginAfterEnd;
			else
			{
				// Reached only with both period ends set and Begin not after End.
				Status = ReportsLib.Properties.Resources.StatusReady;
				_buttonUpdate.Enabled = true;
			}
		}

		/// <summary>
		/// Sets the selected values in the output field details
		/// </summary>
		private void UpdateDetails()
		{
			// Without an account the previous Details text is left unchanged.
			if (Account is not null)
				Details = _controlSelector.ToStringSelection(_controlPeriodPicker.ToShortPeriodString());
		}

		private void UpdateToolStripConsolidated()
		{
			var accountType = AccountType;
			// Only a main account type with OpenItem set allows consolidation; other types and
			// null disable it.
			var enabled = accountType is IMainAccountType mainAccountType && mainAccountType.OpenItem;
			_toolStripConsolidated.Enabled = enabled;
			// The &= can only clear the check, never set it, so disabling also unticks the strip.
			_toolStripConsolidated.Consolidated &= enabled;
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// Disposes the components container when managed cleanup is requested and the
				// container exists; base.Dispose runs in every case.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new Container();
            var resources = new ComponentResourceManager(typeof(FormAccount));
            this._buttonExport = new Button();
            this._buttonPrint = new Button();
            this._saveFileDialog = new SaveFileDialog();
            this._buttonUpdate = new Button();
            this._panelBottom = new Panel();
            this._toolStripContainer = new ToolStripContainer();
            this._grid = new ControlAccountingRowGrid();
            this._toolStripManagementFormUserSettings = new MelnoFen.Lib.ToolStripManagementFormUserSettings(this.components);
            this._toolStripColumnVisibility = new ToolStripColumnVisibility();
            this._toolStripCancelation = new ToolStripCancelation(this.components);
            this._toolStripCompressed = new ToolStripCompressed(this.components);
            this._toolStripConsolidated = new ToolStripConsolidated(this.components);
            this._toolStripQuantified = new ReportsLib.Components.ToolStripQuantified(this.components);
            this._toolStripMassExport = new System.Windows.Forms.ToolStrip();
            this._toolStripButtonPrint = new System.Windows.Forms.ToolStripButton();
            this._panelTop = new Panel();
            this._panelTopLeft = new Panel();
            this._controlSelector = new ControlAccountingCircleSelector();
            this._panelTopRight = new Panel();
            this._panelTopRightTop = new Panel();
            this._controlPeriodPicker = new MelnoFen.Lib.ControlPeriodPicker();
            this._panelTopRightBottom = new Panel();
            this._panelButtons = new Panel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._panelBottom.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this._toolStripMassExport.SuspendLayout();
            this._panelTop.SuspendLayout();
            this._panelTopLeft.SuspendLayout();
            this._panelTopRight.SuspendLayout();
            this._panelTopRightTop.SuspendLayout();
            this._panelTopRightBottom.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonExport
            // 
            this._buttonExport.Anchor = (AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right));
            this._buttonExport.FlatStyle = FlatStyle.System;
            this._buttonExport.Location = new Point(115, 3);
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Size = new Size(96, 24);
            this._buttonExport.TabIndex = 1;
            this._buttonExport.Text = "Exportieren";
            this._buttonExport.Click += new EventHandler(this.ButtonExport_Click);
            // 
            // _buttonPrint
            // 
            this._buttonPrint.Anchor = (AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right));
            this._buttonPrint.FlatStyle = FlatStyle.System;
            this._buttonPrint.Location = new Point(13, 3);
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Size = new Size(96, 24);
            this._buttonPrint.TabIndex = 0;
            this._buttonPrint.Text = "Drucken";
            this._buttonPrint.Click += new EventHandler(this.ButtonPrint_Click);
            // 
            // _saveFileDialog
            // 
            this._saveFileDialog.AddExtension = false;
            this._saveFileDialog.Filter = "Tabelle|*.xls";
            // 
            // _buttonUpdate
            // 
            this._buttonUpdate.Anchor = (AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right));
            this._buttonUpdate.DialogResult = DialogResult.OK;
            this._buttonUpdate.Enabled = false;
            this._buttonUpdate.FlatStyle = FlatStyle.System;
            this._buttonUpdate.Location = new Point(217, 3);
            this._buttonUpdate.Name = "_buttonUpdate";
            this._buttonUpdate.Size = new Size(96, 24);
            this._buttonUpdate.TabIndex = 2;
            this._buttonUpdate.Text = "Auswerten";
            this._buttonUpdate.Click += new EventHandler(this.ButtonUpdate_Click);
            // 
            // _panelBottom
            // 
            this._panelBottom.Controls.Add(this._toolStripContainer);
            this._panelBottom.Dock = DockStyle.Fill;
            this._panelBottom.Location = new Point(0, 120);
            this._panelBottom.Name = "_panelBottom";
            this._panelBottom.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this._panelBottom.Size = new Size(1264, 539);
            this._panelBottom.TabIndex = 0;
            // 
            // _toolStripContainer
            // 
            // 
            // _toolStripContainer.BottomToolStripPanel
            // 
            this._toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._grid);
            this._toolStripContainer.ContentPanel.Size = new Size(1248, 506);
            this._toolStripContainer.Dock = DockStyle.Fill;
            // 
            // _toolStripContainer.LeftToolStripPanel
            // 
            this._toolStripContainer.LeftToolStripPanelVisible = false;
            this._toolStripContainer.Location = new Point(8, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            // 
            // _toolStripContainer.RightToolStripPanel
            // 
            this._toolStripContainer.RightToolStripPanelVisible = false;
            this._toolStripContainer.Size = new Size(1248, 531);
            this._toolStripContainer.TabIndex = 0;
            this._toolStripContainer.Text = "toolStripContainer1";
            // 
            // _toolStripContainer.TopToolStripPanel
            // 
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripManagementFormUserSettings);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripColumnVisibility);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripCancelation);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripCompressed);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripConsolidated);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripQuantified);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripMassExport);
            // 
            // _grid
            // 
            this._grid.AccountingCircleOrdering = AccountingCircleOrdering.OrderByAccountingDate;
            this._grid.AutoCreateMenuForContext = false;
            this._grid.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("_grid.ColumnsWidth")));
            this._grid.ContextCategory = MelnoFen.Lib.ContextFunctionCategory.Plugin;
            this._grid.ContextMain = null;
            this._grid.DefaultContextMenuStrip = null;
            this._grid.Dock = DockStyle.Fill;
            this._grid.Location = new Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.ShowColumnBalance = true;
            this._grid.ShowDegreeInternal = true;
            this._grid.ShowDegreeOpenItem = true;
            this._grid.ShowQuantified = false;
            this._grid.Size = new Size(1248, 506);
            this._grid.StrikeoutCancelation = true;
            this._grid.TabIndex = 0;
            this._grid.TextColorDegreeDouble = Color.Black;
            this._grid.TextColorDegreeInternal = Color.DarkBlue;
            this._grid.TextColorDegreeOpenItem = Color.DarkGreen;
            this._grid.VisibleColumns = new string[] {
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
            this._grid.ProgressChanged += new EventHandler(this.Grid_ProgressChanged);
            // 
            // _toolStripManagementFormUserSettings
            // 
            this._toolStripManagementFormUserSettings.Dock = DockStyle.None;
            this._toolStripManagementFormUserSettings.Location = new Point(3, 0);
            this._toolStripManagementFormUserSettings.Name = "_toolStripManagementFormUserSettings";
            this._toolStripManagementFormUserSettings.Size = new Size(85, 25);
            this._toolStripManagementFormUserSettings.TabIndex = 6;
            // 
            // _toolStripColumnVisibility
            // 
            this._toolStripColumnVisibility.ControlColumnVisibility = this._grid;
            this._toolStripColumnVisibility.Dock = DockStyle.None;
            this._toolStripColumnVisibility.Location = new Point(88, 0);
            this._toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            this._toolStripColumnVisibility.Size = new Size(71, 25);
            this._toolStripColumnVisibility.TabIndex = 0;
            // 
            // _toolStripCancelation
            // 
            this._toolStripCancelation.Control = this._grid;
            this._toolStripCancelation.Dock = DockStyle.None;
            this._toolStripCancelation.Location = new Point(159, 0);
            this._toolStripCancelation.Name = "_toolStripCancelation";
            this._toolStripCancelation.Size = new Size(144, 25);
            this._toolStripCancelation.TabIndex = 1;
            // 
            // _toolStripCompressed
            // 
            this._toolStripCompressed.Control = this._grid;
            this._toolStripCompressed.Dock = DockStyle.None;
            this._toolStripCompressed.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this._toolStripCompressed.Location = new Point(303, 0);
            this._toolStripCompressed.Name = "_toolStripCompressed";
            this._toolStripCompressed.Size = new Size(71, 25);
            this._toolStripCompressed.TabIndex = 2;
            // 
            // _toolStripConsolidated
            // 
            this._toolStripConsolidated.Consolidated = false;
            this._toolStripConsolidated.Control = null;
            this._toolStripConsolidated.Dock = DockStyle.None;
            this._toolStripConsolidated.Location = new Point(374, 0);
            this._toolStripConsolidated.Name = "_toolStripConsolidated";
            this._toolStripConsolidated.Size = new Size(102, 25);
            this._toolStripConsolidated.TabIndex = 3;
            this._toolStripConsolidated.Text = "toolStripConsolidated1";
            this._toolStripConsolidated.ConsolidatedChanged += new EventHandler(this.ToolStripConsolidated_ConsolidatedChanged);
            // 
            // _toolStripQuantified
            // 
            this._toolStripQuantified.Control = this._grid;
            this._toolStripQuantified.Dock = DockStyle.None;
            this._toolStripQuantified.Location = new Point(476, 0);
            this._toolStripQuantified.Name = "_toolStripQuantified";
            this._toolStripQuantified.ShowQuantified = false;
            this._toolStripQuantified.Size = new Size(88, 25);
            this._toolStripQuantified.TabIndex = 5;
            // 
            // _toolStripMassExport
            // 
            this._toolStripMassExport.Dock = DockStyle.None;
            this._toolStripMassExport.Items.AddRange(new ToolStripItem[] {
            this._toolStripButtonPrint});
            this._toolStripMassExport.Location = new Point(564, 0);
            this._toolStripMassExport.Name = "_toolStripMassExport";
            this._toolStripMassExport.Size = new Size(132, 25);
            this._toolStripMassExport.TabIndex = 4;
            // 
            // _toolstripButtonPrint
            // 
            this._toolStripButtonPrint.Image = ((Image)(resources.GetObject("_toolStripButtonPrint.Image")));
            this._toolStripButtonPrint.ImageTransparentColor = Color.Magenta;
            this._toolStripButtonPrint.Name = "_toolStripButtonPrint";
            this._toolStripButtonPrint.Size = new Size(89, 22);
            this._toolStripButtonPrint.Text = "Seriendruck";
            this._toolStripButtonPrint.Click += new EventHandler(this.ToolStripButtonPrint_Click);
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._panelTopLeft);
            this._panelTop.Controls.Add(this._panelTopRight);
            this._panelTop.Dock = DockStyle.Top;
            this._panelTop.Location = new Point(0, 0);
            this._panelTop.MinimumSize = new Size(0, 120);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new Size(1264, 120);
            this._panelTop.TabIndex = 0;
            // 
            // _panelTopLeft
            // 
            this._panelTopLeft.Controls.Add(this._controlSelector);
            this._panelTopLeft.Dock = DockStyle.Fill;
            this._panelTopLeft.Location = new Point(0, 0);
            this._panelTopLeft.Name = "_panelTopLeft";
            this._panelTopLeft.Padding = new System.Windows.Forms.Padding(8, 16, 0, 8);
            this._panelTopLeft.Size = new Size(944, 120);
            this._panelTopLeft.TabIndex = 0;
            // 
            // _controlSelector
            // 
            this._controlSelector.Account = null;
            this._controlSelector.AccountDegree = AccountDegree.Double;
            this._controlSelector.AccountingUnit = null;
            this._controlSelector.AccountType = null;
            this._controlSelector.AllowAssessmentRange = true;
            this._controlSelector.Assessment = null;
            this._controlSelector.AutoCreateMenuForContext = false;
            this._controlSelector.ContextMain = null;
            this._controlSelector.DefaultContextMenuStrip = null;
            this._controlSelector.Dock = DockStyle.Fill;
            this._controlSelector.DocumentType = null;
            this._controlSelector.LabelWidth = 108;
            this._controlSelector.Location = new Point(8, 16);
            this._controlSelector.MandatoryClient = null;
            this._controlSelector.Name = "_controlSelector";
            this._controlSelector.ShowAccountingUnit = false;
            this._controlSelector.ShowAssessment = false;
            this._controlSelector.ShowDocumentType = false;
            this._controlSelector.ShowMandatoryClient = false;
            this._controlSelector.ShowUser = false;
            this._controlSelector.Size = new Size(936, 96);
            this._controlSelector.TabIndex = 0;
            this._controlSelector.UserCreation = null;
            this._controlSelector.AccountDegreeChanged += new EventHandler(this.ControlSelector_AccountDegreeChanged);
            this._controlSelector.PreferredHeightChanged += new EventHandler(this.ControlSelector_PreferredHeightChanged);
            this._controlSelector.AccountTypeChanged += new EventHandler(this.ControlSelector_AccountTypeChanged);
            this._controlSelector.MandatoryClientChanged += new EventHandler(this.ControlSelector_MandatoryClientChanged);
            this._controlSelector.Changed += new EventHandler(this.ControlSelector_Changed);
            // 
            // _panelTopRight
            // 
            this._panelTopRight.Controls.Add(this._panelTopRightTop);
            this._panelTopRight.Controls.Add(this._panelTopRightBottom);
            this._panelTopRight.Dock = DockStyle.Right;
            this._panelTopRight.Location = new Point(944, 0);
            this._panelTopRight.Name = "_panelTopRight";
            this._panelTopRight.Size = new Size(320, 120);
            this._panelTopRight.TabIndex = 0;
            // 
            // _panelTopRightTop
            // 
            this._panelTopRightTop.Controls.Add(this._controlPeriodPicker);
            this._panelTopRightTop.Dock = DockStyle.Fill;
            this._panelTopRightTop.Location = new Point(0, 0);
            this._panelTopRightTop.Name = "_panelTopRightTop";
            this._panelTopRightTop.Padding = new System.Windows.Forms.Padding(8, 16, 8, 8);
            this._panelTopRightTop.Size = new Size(320, 80);
            this._panelTopRightTop.TabIndex = 0;
            // 
            // _controlPeriodPicker
            // 
            this._controlPeriodPicker.AutoScroll = true;
            this._controlPeriodPicker.AutoSelect = true;
            this._controlPeriodPicker.Begin = null;
            this._controlPeriodPicker.DatePeriod = null;
            this._controlPeriodPicker.Dock = DockStyle.Fill;
            this._controlPeriodPicker.End = null;
            this._controlPeriodPicker.LabelWidth = 96;
            this._controlPeriodPicker.Location = new Point(8, 16);
            this._controlPeriodPicker.Name = "_controlPeriodPicker";
            this._controlPeriodPicker.Size = new Size(304, 56);
            this._controlPeriodPicker.TabIndex = 0;
            this._controlPeriodPicker.Changed += new EventHandler(this.ControlPeriodPicker_Changed);
            // 
            // _panelTopRightBottom
            // 
            this._panelTopRightBottom.Controls.Add(this._panelButtons);
            this._panelTopRightBottom.Dock = DockStyle.Bottom;
            this._panelTopRightBottom.Location = new Point(0, 80);
            this._panelTopRightBottom.Name = "_panelTopRightBottom";
            this._panelTopRightBottom.Size = new Size(320, 40);
            this._panelTopRightBottom.TabIndex = 1;
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = DockStyle.Bottom;
            this._panelButtons.Location = new Point(0, 0);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Padding = new System.Windows.Forms.Padding(0, 4, 4, 4);
            this._panelButtons.Size = new Size(320, 40);
            this._panelButtons.TabIndex = 0;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._buttonUpdate);
            this._flowLayoutPanel.Controls.Add(this._buttonExport);
            this._flowLayoutPanel.Controls.Add(this._buttonPrint);
            this._flowLayoutPanel.Dock = DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new Point(0, 4);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new Size(316, 32);
            this._flowLayoutPanel.TabIndex = 0;
            // 
            // FormAccount
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(1264, 681);
            this.Controls.Add(this._panelBottom);
            this.Controls.Add(this._panelTop);
            this.Location = new Point(50, 50);
            this.Name = "FormAccount";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Konto";
            this.Activated += new EventHandler(this.FormAccount_Activated);
            this.Load += new EventHandler(this.FormAccount_Load);
            this.Controls.SetChildIndex(this._panelTop, 0);
            this.Controls.SetChildIndex(this._panelBottom, 0);
            this._panelBottom.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this._toolStripMassExport.ResumeLayout(false);
            this._toolStripMassExport.PerformLayout();
            this._panelTop.ResumeLayout(false);
            this._panelTopLeft.ResumeLayout(false);
            this._panelTopRight.ResumeLayout(false);
            this._panelTopRightTop.ResumeLayout(false);
            this._panelTopRightBottom.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
