/*
 * Shows account balances as a subtotal grid, with one parent row per account type and one child
 * row per account. The selector and period picker collect the inputs, and any change from them
 * clears the grid, refreshes the title details and re-checks whether the execute button may be
 * enabled. The execute button only raises DemandSubtotals; balances arrive through Set, which
 * stores them and rebuilds the grid via UpdateGrid. The expand and collapse state of account-type
 * rows is tracked in _storage and reapplied after each rebuild. Export and print both build an
 * Excel exporter from the current parameters and visible accounts.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BalanceResources = BellaZo.Base.ReportBalanceList.Properties.Resources;
using LibResources = BellaZo.Base.Lib.Properties.Resources;

namespace BellaZo.Base.ReportBalanceList
{
	public partial class FormBalanceList : FormStandard,
		ISettingBeginEnd,
		ISettingTransactionData,
		INotifyPropertyChanged,
		ISettingValueColors,
		ISettingNullValues,
		ISettingMandatoryClient,
		IControlDefaultAccountingUnit,
		ISettingsColumnsBase,
		ISettingsFormUserViewsBase,
		ISettingsFormUserViews
	{
		/// <summary>
		/// Progress is split so 20 of 100 is reserved for loading subtotals and 80 for filling the
		/// grid. AddRowForAccount reports 20 + 80 * done / _count, so with _count 50 and 25
		/// accounts done it shows 20 + 2000 / 50 = 60.
		/// </summary>
		private const int _PROGRESS_GRID_UPDATE = 80;
		private const int _PROGRESS_SUBTOTAL_LOAD = 20;

		private readonly ReportFormKeyEventHandler _formKeyEvenHandler;
		/// <summary>
		/// Records the grid index of each account-type row under its number, and tracks expand and
		/// collapse events, so the tree state can be reapplied after a rebuild.
		/// </summary>
		private readonly NodesStateStorage _storage = new NodesStateStorage(Properties.Settings.Default.ExpandedRows);

		private AccountDegree _accountDegree;
		private IAccountingUnit _accountingUnit;
		private bool _allowExecute;
		/// <summary>
		/// Balances from the last Set call, empty until then. Clear does not reset them, so export,
		/// the context and the quantified toggle still see them.
		/// </summary>
		private List<FullBalance> _balances = [];
		/// <summary>
		/// Number of available accounts for the current degree, used as the progress divisor while
		/// rows are added.
		/// </summary>
		private int _count;
		/// <summary>
		/// Column ids returned by CreateColumn, used as keys of the value dictionaries passed to
		/// the grid rows.
		/// </summary>
		private int _idAggregate;
		private int _idPostBalance;
		private int _idPostBalanceCredit;
		private int _idPostBalanceDebit;
		private int _idPreBalance;
		private int _idProgression;
		private int _idProgressionCredit;
		private int _idProgressionDebit;
		private IMandatoryClient _mandatoryClient;
		private int _progress;
		/// <summary>
		/// True only between a completed UpdateGrid and the next Clear, and so decides whether
		/// toggling the quantified view redraws.
		/// </summary>
		private bool _resultLoaded;

		/// <summary>
		/// InitializeComponent must run first because every later step touches designer controls.
		/// Columns are created before any row can be added, and ColumnsWidth is replaced with an
		/// empty dictionary over the designer value. Clear, UpdateDetails and UpdateButton then set
		/// the initial disabled state and status text.
		/// </summary>
		public FormBalanceList()
		{
			InitializeComponent();
			_formKeyEvenHandler = new ReportFormKeyEventHandler(this);
			KeyDown += (sender, args) => _formKeyEvenHandler.HandleKeyDown(args);
			_grid.AfterCollapse += Grid_AfterCollapse;
			_grid.AfterExpand += Grid_AfterExpand;
			_grid.Context.RankDefaultFunction = "base-10_report_10_account";
			CreateColumns();
			_toolStripManagementFormUserSettings.Form = this;
			ColumnsWidth = [];
			Clear();
			UpdateDetails();
			UpdateButton();
		}

		/// <summary>
		/// Raised by the execute button; the form computes no balances itself and only displays
		/// what is passed to Set.
		/// </summary>
		public event EventHandler DemandSubtotals;

		public AccountDegree AccountDegree
		{
			get { return _controlSelector.AccountDegree; }
		}

		public IAccountingUnit AccountingUnit
		{
			get { return _controlSelector.AccountingUnit; }
			set { _controlSelector.AccountingUnit = value; }
		}

		public bool AllDynamicTransactionDataSelected
		{
			get { return _controlSelector.AllDynamicTransactionDataSelected; }
		}

		/// <summary>
		/// The setter re-runs UpdateButton, so the execute button and the status text follow the
		/// new permission immediately.
		/// </summary>
		public bool AllowExecute
		{
			get { return _allowExecute; }
			set
			{
				_allowExecute = value;
				UpdateButton();
			}
		}

		public bool AllowExport
		{
			get { return _buttonExport.Enabled; }
			set { _buttonExport.Enabled = value; }
		}

		public bool AllowPrint
		{
			get { return _buttonPrint.Enabled; }
			set { _buttonPrint.Enabled = value; }
		}

		public Assessment Assessment
		{
			get { return _controlSelector.Assessment; }
			set { _controlSelector.Assessment = value; }
		}

		public DateTime? Begin
		{
			get { return _controlPeriodPicker.Begin; }
			set { _controlPeriodPicker.Begin = value; }
		}

		/// <summary>
		/// True only when UpdateButton found every input valid and enabled the execute button.
		/// </summary>
		public bool CanDemandBalances
		{
			get { return _buttonExecute.Enabled; }
		}

		public Dictionary<string, int> ColumnsWidth
		{
			get { return _grid.ColumnsWidth; }
			set { _grid.ColumnsWidth = value; }
		}

		public Dictionary<string, int> ColumnsOrder { get; set; } = [];

		public IAccountingUnit DefaultAccountingUnit { get; set; }

		public IEnumerable<TransactionDataSourceInformation> DynamicTransactionDataSourcesToSkip
		{
			get { return _controlSelector.DynamicTransactionDataSourcesToSkip; }
		}

		public DateTime? End
		{
			get { return _controlPeriodPicker.End; }
			set { _controlPeriodPicker.End = value; }
		}

		public IMandatoryClient MandatoryClient
		{
			get { return _controlSelector.MandatoryClient; }
			set { _controlSelector.MandatoryClient = value; }
		}

		public NullValueVisibility NullValueVisibility
		{
			get { return _grid.NullValueVisibility; }
			set { _grid.NullValueVisibility = value; }
		}

		public Color TextColorNegative
		{
			get { return _grid.TextColorNegative; }
			set { _grid.TextColorNegative = value; }
		}

		public Color TextColorPositive
		{
			get { return _grid.TextColorPositive; }
			set { _grid.TextColorPositive = value; }
		}

		public Color TextColorZero
		{
			get { return _grid.TextColorZero; }
			set { _grid.TextColorZero = value; }
		}

		public ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings
		{
			get { return _toolStripManagementFormUserSettings; }
		}

		[DefaultValue(TransactionDataEnum.Both)]
		public TransactionDataEnum TransactionData
		{
			get { return _controlSelector.TransactionData; }
			set { _controlSelector.TransactionData = value; }
		}

		public string[] VisibleColumns
		{
			get { return _grid.VisibleColumns; }
			set { _grid.VisibleColumns = value; }
		}

		public bool VisibleMandatoryClient
		{
			get { return _controlSelector.ShowMandatoryClient; }
			set { _controlSelector.ShowMandatoryClient = value; }
		}

		/// <summary>
		/// Rejects a null list, null items or an empty list, then adds only the available units.
		/// The unit selector and the quantified toolbar are shown only when the selector holds
		/// multiple available units.
		/// </summary>
		[AddData(AddDataEnum.ClearAndAdd)]
		public void Add(IEnumerable<IAccountingUnit> accountingUnits)
		{
			Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));
			Condition.ArgumentsAreNotNull(accountingUnits, nameof(accountingUnits));
			Condition.ArgumentsAreNotEmpty(accountingUnits, nameof(accountingUnits));
			_controlSelector.AddRange(accountingUnits.Available().ToList());
			var showAccountingUnit = _controlSelector.GetAccountingUnits().Available().AreMultiple();
			_controlSelector.ShowAccountingUnit = showAccountingUnit;
			_toolStripQuantified.Visible = showAccountingUnit;
		}

		/// <summary>
		/// The assessment selector is shown only for multiple assessments; if none is selected yet,
		/// the first one is chosen so a single assessment needs no user choice.
		/// </summary>
		[AddData(AddDataEnum.ClearAndAdd)]
		public void Add(IEnumerable<Assessment> assessments)
		{
			Condition.ArgumentIsNotNull(assessments, nameof(assessments));
			Condition.ArgumentsAreNotNull(assessments, nameof(assessments));
			Condition.ArgumentsAreNotEmpty(assessments, nameof(assessments));
			_controlSelector.AddRange(assessments.Available());
			_controlSelector.ShowAssessment = _controlSelector.GetAssessments().AreMultiple();
			if (_controlSelector.Assessment is null)
			{
				_controlSelector.Assessment = _controlSelector.GetAssessments().FirstOrDefault();
			}
		}

		public void AddDatePeriods(params DatePeriod[] datePeriods)
		{
			_controlPeriodPicker.AddDatePeriods(datePeriods);
		}

		public void AddRange(TransactionDataSourceInformation[] transactionDataSources)
		{
			Condition.ArgumentIsNotNull(transactionDataSources, nameof(transactionDataSources));
			_controlSelector.AddRange(transactionDataSources);
		}

		[AddData(AddDataEnum.ClearAndAdd)]
		public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
		{
			Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
			Condition.ArgumentsAreNotNull(mandatoryClients, nameof(mandatoryClients));
			Condition.ArgumentsAreNotEmpty(mandatoryClients, nameof(mandatoryClients));
			_controlSelector.AddRange(mandatoryClients.Available());
		}

		/// <summary>
		/// Locks all three panels while work runs; progress starts at 1 of 100 so the bar is
		/// visible before rows are counted.
		/// </summary>
		public override void BeginUpdate()
		{
			Cursor = Cursors.WaitCursor;
			_panelTop.Enabled = false;
			_panelButtons.Enabled = false;
			_panelBottom.Enabled = false;
			ProgressMax = 100;
			Progress = 1;
		}

		/// <summary>
		/// Resetting Progress to 0 clears the bar that UpdateGrid also resets.
		/// </summary>
		public override void EndUpdate()
		{
			_panelTop.Enabled = true;
			_panelButtons.Enabled = true;
			_panelBottom.Enabled = true;
			Cursor = Cursors.Default;
			Progress = 0;
		}

		/// <summary>
		/// Stores the inputs that produced the balances rather than reading the live selector
		/// values, so later redraws use the values the result was computed for. With no accounting
		/// unit the quantified view is forced off and locked; otherwise it can be toggled only for
		/// a non-default unit.
		/// </summary>
		public void Set(
			IMandatoryClient mandatoryClient,
			AccountDegree degree,
			IAccountingUnit accountingUnit,
			List<FullBalance> balances)
		{
			Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));
			Condition.ArgumentIsNotNull(balances, nameof(balances));
			Condition.ArgumentsAreNotNull(balances, nameof(balances));
			_mandatoryClient = mandatoryClient;
			_accountDegree = degree;
			_accountingUnit = accountingUnit;
			_balances = balances;
			if (_accountingUnit is null)
			{
				_toolStripQuantified.ShowQuantified = false;
				_toolStripQuantified.Enabled = false;
			}
			else
			{
				_toolStripQuantified.Enabled = !_accountingUnit.IsDefault;
			}

			UpdateGrid();
		}

		protected override bool SelectControl(int index)
		{
			return _formKeyEvenHandler.SelectNextControl(index);
		}

		/// <summary>
		/// Maps each column id to its value from the balance. Without a balance the row gets no
		/// values and an empty last-change date; a null account gets placeholder number and name
		/// texts instead of the account.
		/// </summary>
		private void AddBalanceRow(int indexAccountType, IAccount account, FullBalance balance)
		{
			var itemsWithSubtotals = new Dictionary<int, decimal>();
			var lastChange = string.Empty;
			if (balance is not null)
			{
				itemsWithSubtotals[_idPreBalance] = balance.CategorizedPreBalance;
				itemsWithSubtotals[_idPostBalanceDebit] = balance.DebitPostBalance;
				itemsWithSubtotals[_idPostBalanceCredit] = balance.CreditPostBalance;
				itemsWithSubtotals[_idPostBalance] = balance.PostBalance;
				itemsWithSubtotals[_idProgressionDebit] = balance.DebitProgression;
				itemsWithSubtotals[_idProgressionCredit] = balance.CreditProgression;
				itemsWithSubtotals[_idProgression] = balance.Progression;
				itemsWithSubtotals[_idAggregate] = balance.CategorizedAggregate;
				lastChange = balance.LastChange.ToShortDateString();
			}

			if (account is not null)
			{
				_grid.AddNode(indexAccountType, account, lastChange, itemsWithSubtotals);
			}
			else
			{
				_grid.AddNode(
					indexAccountType,
					null,
					Resources.NotNamedNumber,
					Resources.NotNamedName,
					string.Empty,
					itemsWithSubtotals);
			}
		}

		/// <summary>
		/// SingleOrDefault throws if two balances share the account and yields null if none does,
		/// in which case the row is added without values. Each call advances the progress count
		/// once.
		/// </summary>
		private void AddRowForAccount(IAccount account, IEnumerable<FullBalance> balances, int indexAccountType)
		{
			var balance = balances.SingleOrDefault(b => Equals(b.Account, account));
			AddBalanceRow(indexAccountType, account, balance);
			Progress = _PROGRESS_SUBTOTAL_LOAD + _PROGRESS_GRID_UPDATE * _progress++ / _count;
		}

		/// <summary>
		/// At most one balance per account type may lack an account, and a row for it is added only
		/// when such a balance exists.
		/// </summary>
		private void AddRowForMissingAccount(int indexType, IEnumerable<FullBalance> balances)
		{
			var missingAccountBalance = balances.SingleOrDefault(b => b.Account is null);
			if (missingAccountBalance is not null)
			{
				AddBalanceRow(indexType, null, missingAccountBalance);
			}
		}

		/// <summary>
		/// Balances are grouped by the account type of their first account filter, and types are
		/// added in number order. For a defined degree a closing Σ row puts the summed ignored
		/// pre-balances of all balances into both the pre-balance and aggregate columns.
		/// </summary>
		private void AddRows(IEnumerable<IAccountType> accountTypes)
		{
			foreach (var accountType in accountTypes.OrderByNumber())
			{
				var accountBalanceForAccountType = _balances.Where(
					b => b.GetAccountFilter().First().AccountType == accountType).ToList();
				AddRowsForAccountType(accountType, accountBalanceForAccountType);
			}

			if (_accountDegree != AccountDegree.Undefined)
			{
				var itemsWithSubtotals = new Dictionary<int, decimal>();
				var total = _balances.Sum(b => b.CategorizedIgnoredPreBalance);
				itemsWithSubtotals[_idPreBalance] = total;
				itemsWithSubtotals[_idAggregate] = total;
				_grid.AddNode(null, "Σ", LibResources.DisplayNameSumNominal, string.Empty, itemsWithSubtotals);
			}
		}

		/// <summary>
		/// The type row is added first so its index can parent the account rows and be recorded in
		/// _storage under the type number.
		/// </summary>
		private void AddRowsForAccountType(IAccountType accountType, List<FullBalance> balances)
		{
			var index = _grid.AddNode(accountType, string.Empty);
			_storage.Add(accountType.Number, index);
			// add a row for every account
			foreach (var account in accountType.GetAvailableAccounts().OrderByNumber())
			{
				AddRowForAccount(account, balances, index);
			}

			AddRowForMissingAccount(index, balances);
		}

		private void ButtonExecute_Click(object sender, EventArgs e)
		{
			this.OnDemandSubtotals();
		}

		private void ButtonExport_Click(object sender, EventArgs e)
		{
			this.ExportToExcel();
		}

		private void ButtonPrint_Click(object sender, EventArgs e)
		{
			this.PrintPreview();
		}

		/// <summary>
		/// Also disables print and export, since there is no result to output until UpdateGrid runs
		/// again.
		/// </summary>
		private void Clear()
		{
			_grid.ClearNodes();
			_storage.Clear();
			_resultLoaded = false;
			_buttonPrint.Enabled = false;
			_buttonExport.Enabled = false;
		}

		private void ControlPeriodPicker_Changed(object sender, EventArgs e)
		{
			ResetGridDetailsAndButtons();
		}

		private void ControlSelector_Changed(object sender, EventArgs e)
		{
			ResetGridDetailsAndButtons();
		}

		/// <summary>
		/// Replaces the balance-period entries with those of the new client, in reverse of the
		/// order the client returns them.
		/// </summary>
		private void ControlSelector_MandatoryClientChanged(object sender, EventArgs e)
		{
			_controlPeriodPicker.RemoveDatePeriods(LibResources.DisplayNameBalancePeriod);
			_controlPeriodPicker.AddDatePeriods(MandatoryClient.GetBalancePeriods().Reverse().ToArray());
		}

		private void ControlSelector_PreferredHeightChanged(object sender, EventArgs e)
		{
			ResizeTopPanelToFitPreferredHeightOfSelector();
		}

		/// <summary>
		/// Each caption becomes one header line, matching the designer's single extra header row;
		/// the returned id is the key the rows use for this column.
		/// </summary>
		private int CreateColumn(string name, params string[] captions)
		{
			return _grid.AddColumn(name, null, true, captions);
		}

		private void CreateColumns()
		{
			_idPreBalance = CreateColumn(
				"ColumnPreBalance",
				BalanceResources.CaptionPreBalance,
				BalanceResources.CaptionPreBalance);
			_idPostBalanceDebit = CreateColumn(
				"ColumnPostBalanceDebit",
				BalanceResources.CaptionPostBalance,
				BalanceResources.CaptionDebit);
			_idPostBalanceCredit = CreateColumn(
				"ColumnPostBalanceCredit",
				BalanceResources.CaptionPostBalance,
				BalanceResources.CaptionCredit);
			_idPostBalance = CreateColumn(
				"ColumnPostBalance",
				BalanceResources.CaptionPostBalance,
				BalanceResources.CaptionSubtotal);
			_idProgressionDebit = CreateColumn(
				"ColumnProgressionDebit",
				BalanceResources.CaptionProgression,
				BalanceResources.CaptionDebit);
			_idProgressionCredit = CreateColumn(
				"ColumnProgressionCredit",
				BalanceResources.CaptionProgression,
				BalanceResources.CaptionCredit);
			_idProgression = CreateColumn(
				"ColumnProgression",
				BalanceResources.CaptionProgression,
				BalanceResources.CaptionSubtotal);
			_idAggregate = CreateColumn(
				"ColumnAggregate",
				BalanceResources.CaptionSubtotal,
				BalanceResources.CaptionSubtotal);
		}

		private void ExportToExcel()
		{
			GetExcelExporter().StartExport(
				Text,
				$"{BalanceResources.AccessCaption} {Details}", false);
		}

		/// <summary>
		/// OfType drops null objects, so the balance without an account is not exported even though
		/// it has a grid row.
		/// </summary>
		private IEnumerable<FullBalance> GetBalancesToExport()
		{
			var accounts = GetVisibleAccountsIgnoreStateCollapsed();
			return _balances.Where(
				b => accounts.Contains(b.GetAccountOptions().First().Account));
		}

		/// <summary>
		/// Missing dates become DateTime.MinValue through GetValueOrDefault. The collapsed grid
		/// rows are passed as their objects so the exporter can mirror the grid's tree state.
		/// </summary>
		private ExcelExporterBalanceList GetExcelExporter()
		{
			var reportParameter = new ReportParameterBalanceList
			{
				ExplicitAccountingUnit = AccountingUnit,
				Assessment = Assessment,
				AccountDegree = AccountDegree,
				MandatoryClient = MandatoryClient,
				Begin = Begin.GetValueOrDefault(),
				End = End.GetValueOrDefault(),
				TransactionData = TransactionData,
				Quantified = _toolStripQuantified.ShowQuantified,
			};
			var excelExporter = new ExcelExporterBalanceList(DefaultAccountingUnit, reportParameter, GetBalancesToExport().ToList())
			{
				Nominal = _balances.Sum(b => b.CategorizedIgnoredPreBalance),
				TextColorZero = TextColorZero,
				TextColorNegative = TextColorNegative,
				TextColorPositive = TextColorPositive,
				OptionExcelAddInEnabled = true,
				OptionWithDetailsEnabled = false,
				VisibleColumns = _grid.VisibleColumns,
				VisibleAccountsIgnoreStateCollapsed = GetVisibleAccountsIgnoreStateCollapsed().ToList(),
			};
			excelExporter.SetCollapsed(_grid.GetCollapsedRows().Select(r => _grid.GetObject(r)).ToList());
			return excelExporter;
		}

		private IEnumerable<IAccount> GetVisibleAccountsIgnoreStateCollapsed()
		{
			return _grid.GetVisibleObjectsIgnoreStateCollapsed().OfType<IAccount>();
		}

		/// <summary>
		/// Keeps _storage in step with user collapse and expand actions; UpdateGrid detaches both
		/// handlers while it rebuilds.
		/// </summary>
		private void Grid_AfterCollapse(object sender, TypedEventArgs<int> e)
		{
			_storage.Collapse(e.Argument);
		}

		private void Grid_AfterExpand(object sender, TypedEventArgs<int> e)
		{
			_storage.Expand(e.Argument);
		}

		private void Grid_SelectedChanged(object sender, EventArgs e)
		{
			UpdateContext();
		}

		private void OnDemandSubtotals()
		{
			DemandSubtotals?.Invoke(this, EventArgs.Empty);
		}

		private void PrintPreview()
		{
			GetExcelExporter().PrintPreview(
				$"{BalanceResources.AccessCaption} {Details}", false);
		}

		/// <summary>
		/// Any change to client, period or selection invalidates the shown result, so the grid is
		/// emptied, details and button state are refreshed and Changed is raised.
		/// </summary>
		private void ResetGridDetailsAndButtons()
		{
			Clear();
			UpdateDetails();
			UpdateButton();
			OnChanged();
		}

		/// <summary>
		/// Height is the selector's preferred height plus the panel's top and bottom padding, but
		/// never below 78. Preferred 100 gives 100 + 16 + 8 = 124; the designer's minimum of 102
		/// and maximum of 178 still bound the panel.
		/// </summary>
		private void ResizeTopPanelToFitPreferredHeightOfSelector()
		{
			_panelTop.Height = Math.Max(
				78,
				_controlSelector.PreferredHeight + _panelTop.Padding.Top + _panelTop.Padding.Bottom);
		}

		/// <summary>
		/// Collapsing everything first means only the indices _storage reports as expanded end up
		/// open.
		/// </summary>
		private void RestoreSettings()
		{
			_grid.CollapseAll();
			foreach (var index in _storage.GetExpanded())
			{
				_grid.SetCollapsed(index, false);
			}
		}

		private void ToolStripQuantified_ShowQuantifiedChanged(object sender, EventArgs e)
		{
			if (_resultLoaded)
			{
				UpdateGrid();
			}
		}

		/// <summary>
		/// The button is disabled first, so only passing every check in this order enables it, and
		/// the first failing check sets the status. A missing assessment counts only when
		/// assessments exist, and Begin &gt; End is checked only after both dates are known to be
		/// set.
		/// </summary>
		private void UpdateButton()
		{
			_buttonExecute.Enabled = false;
			if (!_allowExecute)
			{
				Status = Resources.StatusMissingExecutionAuthorization;
			}
			else if (Assessment is null && _controlSelector.GetAssessments().Any())
			{
				Status = Resources.StatusMissingAssessment;
			}
			else if (MandatoryClient is null)
			{
				Status = Resources.StatusMissingMandatoryClient;
			}
			else if (MandatoryClient.GetAvailableAccounts().None())
			{
				Status = Resources.StatusMissingAnyAccount;
			}
			else if (AccountDegree == AccountDegree.Undefined)
			{
				Status = Resources.StatusMissingAccountDegree;
			}
			else if (_controlPeriodPicker.Begin is null)
			{
				Status = Resources.StatusMissingBegin;
			}
			else if (_controlPeriodPicker.End is null)
			{
				Status = Resources.StatusMissingEnd;
			}
			else if (Begin > End)
			{
				Status = Properties.Resources.BeginAfterEnd;
			}
			else
			{
				Status = Resources.StatusReady;
				_buttonExecute.Enabled = true;
			}
		}

		/// <summary>
		/// Uses reference equality between each balance's account and the selected grid object;
		/// selecting a type row or the Σ row leaves the context without a balance.
		/// </summary>
		private void UpdateContext()
		{
			var updateContext = _grid.Context.BeginUpdate();
			_grid.Context.Clear<FullBalance>();
			var balance = _balances.FirstOrDefault(b => b.Account == _grid.Selected);
			if (balance is not null)
			{
				_grid.Context.Set(balance);
			}

			_grid.Context.EndUpdate(updateContext);
		}

		/// <summary>
		/// With no client selected the previous details text is kept.
		/// </summary>
		private void UpdateDetails()
		{
			if (this.MandatoryClient is not null)
			{
				Details = $"{this.MandatoryClient} {this._controlPeriodPicker.ToShortPeriodString()}";
			}
		}

		/// <summary>
		/// Collapse and expand handlers are detached so CollapseAll and the rebuild do not write
		/// into _storage, and they are reattached only after RestoreSettings. Numbers use the
		/// stored unit's format when quantified, otherwise the default unit's format.
		/// </summary>
		private void UpdateGrid()
		{
			_grid.AfterCollapse -= Grid_AfterCollapse;
			_grid.AfterExpand -= Grid_AfterExpand;
			_grid.BeginUpdate();
			var accountingUnit = _toolStripQuantified.ShowQuantified ? _accountingUnit : DefaultAccountingUnit;
			_grid.SetFormatInfo(accountingUnit.NumberFormatInfo);
			// Clear sets _resultLoaded to false and disables print and export; the end of this
			// method sets them again.
			Clear();
			var accountTypes = _mandatoryClient.GetAvailableAccountTypesByDegree(_accountDegree);

			_count = _mandatoryClient.GetAvailableAccountsByDegree(_accountDegree).Count();
			_progress = 0;

			// Filters by the selector's current accounting unit and the quantified flag before
			// rows are built from the balances.
			_balances.SetFilter(AccountingUnit, _toolStripQuantified.ShowQuantified);
			AddRows(accountTypes);
			Progress = 0;
			_grid.EndUpdate();
			RestoreSettings();
			_grid.AfterCollapse += Grid_AfterCollapse;
			_grid.AfterExpand += Grid_AfterExpand;
			// Print stays disabled unless the exporter supports direct print preview. A quantified
			// toggle redraws the grid whenever a result is loaded.
			_buttonPrint.Enabled = ExcelExporterBase.IsDirectPrintPreviewSupported();
			_buttonExport.Enabled = true;
			_resultLoaded = true;
		}
	}
}
