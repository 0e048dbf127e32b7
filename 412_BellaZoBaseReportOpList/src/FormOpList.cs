/*
 * Shows open items as a collapsible grid for a set of selection criteria: mandatory client,
 * accounting unit, assessment, account type, period, extra grouping, open or balanced, and
 * details. The host fills the pickers through the Add overloads. Any change to a criterion clears
 * the grid and rechecks whether execution is possible. The execute button raises DemandBalances,
 * and results appear only when Set is called with an OpListData. Set rebuilds the grid as
 * sections, then accounts, optional grouping nodes, items and detail rows, and restores expanded
 * rows from Settings by the keys kept in _rows. Export and print build an Excel exporter from the
 * same data and the grid's collapse state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BellaZo.Base.ReportOpList.Properties;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.Base.ReportsLib.Components;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportOpList
{
	public class FormOpList : FormStandard, ISettingBeginEnd, ISettingTransactionData, ISettingValueColors,
		ISettingMandatoryClient, IControlDefaultAccountingUnit
	{
		#region Fields

		/// <summary>
		/// Handles key presses on the form and moves focus for SelectControl.
		/// </summary>
		readonly ReportFormKeyEventHandler _formKeyEvenHandler;
		/// <summary>
		/// Id of the aggregate column created in the constructor; each item node stores its amount
		/// under this id.
		/// </summary>
		readonly int _idAggregate;
		/// <summary>
		/// Maps each grid node's row index to the key persisted in Settings.Default.ExpandedRows:
		/// "0", "D" or "C" for the sections, otherwise an account, grouping or open-item Id. It is
		/// emptied whenever the nodes are cleared.
		/// </summary>
		readonly Dictionary<int, string> _rows = new Dictionary<int, string>();
		/// <summary>
		/// First condition checked by UpdateButtonEnabled; while false, execution stays disabled.
		/// </summary>
		bool _allowExecute;
		/// <summary>
		/// Last data passed to Set; null until then. Grid rebuilding, export and context updates
		/// read it.
		/// </summary>
		OpListData _opListData;
		/// <summary>
		/// Row indexes of the three section nodes; AddRows sets each one only when that section
		/// exists, and the exporter compares them with the collapsed rows.
		/// </summary>
		private int _rowIndexCredit;
		private int _rowIndexDebit;
		private int _rowIndexZero;
		private Button _buttonExecute;
		private ControlSubtotalGrid _grid;
		private System.ComponentModel.IContainer components = null;
		private Button _buttonExport;
		private Button _buttonPrint;
		private Panel _panelBottom;
		private Panel _panelRight;
		private ControlPeriodPicker _controlPeriodPicker;
		private Panel _panelButtons;
		private FlowLayoutPanel _flowLayoutPanel;
		private Panel _panelTop;
		private Panel _panelPeriod;
		private ToolStripContainer _toolStripContainer;
		private ToolStripExpandAndCollapseAll _toolStripExpandAndCollapseAll;
		private ToolStripValueColors _toolStripValueColors;
		private ToolStripQuantified _toolStripQuantified;
		private TableLayoutPanel _tableLayoutPanelTop;
		private ControlAccountingCircleSelector _controlSelector;
		private Label _labelGrouping;
		private ComboBoxVisibleUniqueObjectExtended _comboBoxGrouping;
		private RadioButton _radioButtonEqualized;
		private Label _labelCompensation;
		private RadioButton _radioButtonNotBalanced;
		private CheckBox _checkBoxDetails;
		#endregion

		#region Constructors

		/// <summary>
		/// The order matters: controls must exist before handlers are attached. Clear and
		/// UpdateStatus leave print and export disabled and show the missing-authorization status,
		/// because _allowExecute starts false.
		/// </summary>
		public FormOpList()
		{
			InitializeComponent();
			_grid.AfterCollapse += _grid_AfterCollapse;
			_grid.AfterExpand += _grid_AfterExpand;
			_grid.Context.RankDefaultFunction = "base-20_edit_30_open_item";
			_formKeyEvenHandler = new ReportFormKeyEventHandler(this);
			KeyDown += (_, args) => _formKeyEvenHandler.HandleKeyDown(args);
			_idAggregate = _grid.AddColumn(null, true, Resources.ColumnNumber, Resources.ColumnName);
			Clear();
			UpdateStatus();
		}

		#endregion

		#region ISettingBeginEnd Members

		public DateTime? Begin
		{
			get { return _controlPeriodPicker.Begin; }
			set { _controlPeriodPicker.Begin = value; }
		}

		public DateTime? End
		{
			get { return _controlPeriodPicker.End; }
			set { _controlPeriodPicker.End = value; }
		}

		#endregion

		#region ISettingTransactionData Members

		/// <summary>
		/// When false, criteria changes still clear the grid but do not raise OnChanged.
		/// </summary>
		public bool IsChangedEventEnabled { get; set; } = true;

		[System.ComponentModel.DefaultValue(TransactionDataEnum.RealData)]
		public TransactionDataEnum TransactionData {
			get { return _controlSelector.TransactionData; }
			set { _controlSelector.TransactionData = value; }
		}

		#endregion

		#region Properties

		public bool AllowExport {
			get { return _buttonExport.Enabled; }
			set { _buttonExport.Enabled = value; }
		}

		public bool AllowPrint {
			get { return _buttonPrint.Enabled; }
			set { _buttonPrint.Enabled = value; }
		}

		public AccountDegree AccountDegree {
			get { return _controlSelector.AccountDegree; }
		}

		public IAccountingUnit AccountingUnit { 
			get { return _controlSelector.AccountingUnit; } 
			set {
				_controlSelector.AccountingUnit = value;
			}
		}

		public IMainAccountType AccountType {
			get { return (IMainAccountType) _controlSelector.AccountType; }
			set { _controlSelector.AccountType = value; }
		}

		public IInternalAccountType AccountTypeGrouping {
			get { return _comboBoxGrouping.Selected as IInternalAccountType; }
		}

		public bool AllDynamicTransactionDataSelected {
			get { return _controlSelector.AllDynamicTransactionDataSelected; }
		}

		/// <summary>
		/// The setter refreshes the status and execute button at once.
		/// </summary>
		public bool AllowExecute {
			get { return _allowExecute; }
			set {
				_allowExecute = value;
				UpdateStatus();
			}
		}

		public Assessment Assessment {
			get { return _controlSelector.Assessment; }
			set { _controlSelector.Assessment = value; }
		}

		/// <summary>
		/// Indicates whether the "buttonExecute" is enabled (readonly.)
		/// </summary>
		public bool CanDemandBalances {
			get { return _buttonExecute.Enabled; }
		}

		/// <summary>
		/// Fallback unit when none is selected; it supplies the number format for non-quantified
		/// views and is handed to the exporter.
		/// </summary>
		public IAccountingUnit DefaultAccountingUnit { get; set; }

		public IEnumerable<TransactionDataSourceInformation> DynamicTransactionDataSourcesToSkip {
			get { return _controlSelector.DynamicTransactionDataSourcesToSkip; }
		}

	    public IMainAccount MainAccount
	    {
	        get { return (IMainAccount)_controlSelector.Account;}
	        set { _controlSelector.Account = value;}
	    }

	    public IMandatoryClient MandatoryClient {
			get { return _controlSelector.MandatoryClient; }
			set { _controlSelector.MandatoryClient = value; }
		}

		/// <summary>
		/// True when the selector holds multiple assessments, as AreMultiple decides; only then is
		/// the assessment picker shown.
		/// </summary>
		private bool MustChooseAssessment => _controlSelector.GetAssessments().AreMultiple();

	    public Color TextColorNegative {
			get { return _grid.TextColorNegative; }
			set { _grid.TextColorNegative = value; }
		}

		public Color TextColorPositive {
			get { return _grid.TextColorPositive; }
			set { _grid.TextColorPositive = value; }
		}

		public Color TextColorZero {
			get { return _grid.TextColorZero; }
			set { _grid.TextColorZero = value; }
		}

		public bool ViewDetails {
			get { return _checkBoxDetails.Checked; }
			set { _checkBoxDetails.Checked = value; }
		}

		public bool ViewNotBalanced {
			get { return _radioButtonNotBalanced.Checked; }
			set { _radioButtonNotBalanced.Checked = value; }
		}

		public bool VisibleMandatoryClient {
			get { return _controlSelector.ShowMandatoryClient; }
			set { _controlSelector.ShowMandatoryClient = value; }
		}

		#endregion

		/// <summary>
		/// Raised by the execute button and by UpdateIfPossible. The form computes nothing itself
		/// and shows a result only once Set is called.
		/// </summary>
		public event EventHandler DemandBalances;

		#region IControlAdder Members

		[AddData(AddDataEnum.Lock)]
		public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
		{
			Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
			// Only entries that pass Available are added.
			_controlSelector.AddRange(mandatoryClients.Available());
		}

		[AddData(AddDataEnum.Lock)]
		public void Add(IEnumerable<IAccountingUnit> accountingUnits)
		{
			Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));
			_controlSelector.AddRange(accountingUnits.Available().ToList());
			// The unit picker and the quantified toolbar appear only when more than one available
			// unit is present after adding.
			var showAccountingUnit = _controlSelector.GetAccountingUnits().Available().AreMultiple();
			_controlSelector.ShowAccountingUnit = showAccountingUnit;
			_toolStripQuantified.Visible = showAccountingUnit;
		}

		[AddData(AddDataEnum.Lock)]
		public void Add(IEnumerable<Assessment> assessments)
		{
			Condition.ArgumentIsNotNull(assessments, nameof(assessments));
			_controlSelector.AddRange(assessments.Available());
			_controlSelector.ShowAssessment = MustChooseAssessment;
			// Picks the first assessment when none is selected; it stays null if the selector
			// holds none.
			if (_controlSelector.Assessment == null)
				_controlSelector.Assessment = _controlSelector.GetAssessments().FirstOrDefault();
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

		#endregion

		#region Methods

		/// <summary>
		/// Stores the data and rebuilds the grid. With no accounting unit, the quantified view is
		/// switched off and locked; otherwise it is usable unless the unit is the default one.
		/// Print and export follow HasData.
		/// </summary>
		public void Set(OpListData data)
		{
			Condition.ArgumentIsNotNull(data, nameof(data));
			_opListData = data;
			if (AccountingUnit == null) {
				_toolStripQuantified.ShowQuantified = false;
				_toolStripQuantified.Enabled = false;
			} else
				_toolStripQuantified.Enabled = !AccountingUnit.IsDefault;
			UpdateGrid();
			_buttonPrint.Enabled = data.HasData;
			_buttonExport.Enabled = data.HasData;
		}

		/// <summary>
		/// Lets the host re-run the report only when every execution precondition currently holds.
		/// </summary>
		public void UpdateIfPossible()
		{
			if (_buttonExecute.Enabled)
				OnDemandSubtotals();
		}

		#endregion

		#region event handlers
		protected override bool SelectControl(int index) => _formKeyEvenHandler.SelectNextControl(index);

		private void _buttonExecute_Click(object sender, EventArgs e) => OnDemandSubtotals();
		private void _buttonExport_Click(object sender, EventArgs e) => ExportToExcel();
		private void _buttonPrint_Click(object sender, EventArgs e) => PrintPreview();
		private void _checkBoxDetails_CheckedChanged(object sender, EventArgs e) => ResetGridDetailsAndButtons();
		/// <summary>
		/// Clears the result first, then locks or unlocks the details checkbox for the new
		/// grouping.
		/// </summary>
		private void _comboBoxGrouping_Changed(object sender, EventArgs e)
	    {
            ResetGridDetailsAndButtons();
            CustomizeControlDetails();
		}
		private void _controlPeriodPicker_Changed(object sender, EventArgs e) => ResetGridDetailsAndButtons();
		private void _controlSelector_AccountChanged(object sender, EventArgs e) => ResetGridDetailsAndButtons();
		/// <summary>
		/// A unit change only updates the grid's number format; it does not clear the result.
		/// </summary>
		private void _controlSelector_AccountingUnitChanged(object sender, EventArgs e) => UpdateFormatInfo();
		private void _controlSelector_Changed(object sender, EventArgs e) => ResetGridDetailsAndButtons();
		/// <summary>
		/// The grouping choices depend on the mandatory client, so they are reloaded.
		/// </summary>
		private void _controlSelector_MandatoryClientChanged(object sender, EventArgs e) => UpdateControlGrouping();
		private void _controlSelector_PreferredHeightChanged(object sender, EventArgs e) => UpdatePreferredHeight();

		/// <summary>
		/// Expansion is persisted only without extra grouping, because grouping nodes are not
		/// restored. Collapsing forgets the row's key.
		/// </summary>
		private void _grid_AfterCollapse(object sender, TypedEventArgs<int> e)
		{
			if (AccountTypeGrouping.IsNull())
				Settings.Default.ExpandedRows.Remove(_rows[e.Argument]);
		}

		private void _grid_AfterExpand(object sender, TypedEventArgs<int> e)
		{
			// The Contains check keeps each key in ExpandedRows at most once.
			if (AccountTypeGrouping.IsNull() && !Settings.Default.ExpandedRows.Contains(_rows[e.Argument]))
				Settings.Default.ExpandedRows.Add(_rows[e.Argument]);
        }

		private void _grid_SelectedChanged(object sender, EventArgs e) => UpdateContext();
		private void _radioButtonCompensation_CheckedChanged(object sender, EventArgs e) => ResetGridDetailsAndButtons();
		private void _toolStripQuantified_ShowQuantifiedChanged(object sender, EventArgs e)
		{
			// An enabled print button stands for a shown result, so the grid is rebuilt only then.
			// After Clear, toggling does nothing.
			if (_buttonPrint.Enabled)
				UpdateGrid();
		}
		#endregion

		#region Helper
		/// <summary>
		/// The column order must match the value order in AddDetailItem: source (only for dynamic
		/// detail data), document number, accounting date, document date, debit, credit, text.
		/// Amount columns use the currency format of the selected unit or, failing that, the
		/// default unit.
		/// </summary>
		private void AddDetailColumns()
		{
			if (_opListData.HasDynamicDetailData)
				_grid.AddNonSubtotalColumn("ColumnSource",
					new[] {Lib.Properties.Resources.DisplayNameSource, Lib.Properties.Resources.DisplayNameSource}, 110,
					null, null, TextAlignEnum.LeftCenter);
			_grid.AddNonSubtotalColumn("ColumnDocumentNumber",
				new[] {Lib.Properties.Resources.DisplayNameDocumentNumber, Lib.Properties.Resources.DisplayNameDocumentNumber}, 140,
				null, null, TextAlignEnum.LeftCenter);
			_grid.AddNonSubtotalColumn("ColumnAccountingDate",
				new[] {Lib.Properties.Resources.DisplayNameAccountingDate, Lib.Properties.Resources.DisplayNameAccountingDate}, 100,
				System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern, typeof(DateTime),
				TextAlignEnum.RightCenter);
			_grid.AddNonSubtotalColumn("ColumnDocumentDate",
				new[] {Lib.Properties.Resources.DisplayNameDocumentDate, Lib.Properties.Resources.DisplayNameDocumentDate}, 80,
				System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern, typeof(DateTime),
				TextAlignEnum.RightCenter);
			_grid.AddNonSubtotalColumn("ColumnDebit",
				new[] {Lib.Properties.Resources.DisplayNameAccountingSideDebit, Lib.Properties.Resources.DisplayNameAccountingSideDebit}, 100,
				MelnoFen.Lib.Util.GetCurrencyFormat(GetAccountingUnit().NumberFormatInfo), typeof(decimal),
				TextAlignEnum.RightCenter);
			_grid.AddNonSubtotalColumn("ColumnCredit",
				new[] {Lib.Properties.Resources.DisplayNameAccountingSideCredit, Lib.Properties.Resources.DisplayNameAccountingSideCredit}, 100,
				MelnoFen.Lib.Util.GetCurrencyFormat(GetAccountingUnit().NumberFormatInfo), typeof(decimal),
				TextAlignEnum.RightCenter);
			_grid.AddNonSubtotalColumn("ColumnAccountingCircleText",
				new[] {Lib.Properties.Resources.DisplayNameAccountingText, Lib.Properties.Resources.DisplayNameAccountingText}, 100,
				null, null, TextAlignEnum.LeftCenter);
		}

		/// <summary>
		/// If the row books the open item on the debit side, the side is 1, otherwise -1; if it
		/// books both sides, both columns are filled. For example, a credit-only row with amount 50
		/// gives debit null and credit 50. A quantified view shows Quantity instead of Amount.
		/// </summary>
		private void AddDetailItem(int parentRow, IOpenItemAccount openItem, AccountingCircleRow accountingRow)
		{
			var isPlusGiro = accountingRow.Books(openItem, AccountingSide.Debit) &&
			                 accountingRow.Books(openItem, AccountingSide.Credit);
			var side = accountingRow.Books(openItem, AccountingSide.Debit) ? 1 : -1;

			decimal? debit = null;
			decimal? credit = null;
			if (side == 1 || isPlusGiro)
				debit = _opListData.Quantified ? accountingRow.Quantity : accountingRow.Amount;
			if (side == -1 || isPlusGiro)
				credit = _opListData.Quantified ? accountingRow.Quantity : accountingRow.Amount;
			var values = new List<object>();
			// The source value is added under the same condition as its column, so the cells stay
			// aligned.
			if (_opListData.HasDynamicDetailData)
				values.Add(accountingRow.AccountingCircle.Source.Caption);
			values.AddRange(new object[] {accountingRow.AccountingCircle.DocumentNumber, accountingRow.AccountingDate,
				accountingRow.DocumentDate, debit, credit, accountingRow.AccountingCircle.Text});
			var detailRow = new SubtotalDetailRow(values.ToArray()) {DataObject = accountingRow};
			_grid.AddDetailRow(parentRow, detailRow);
		}

		private void AddDetailItems(int parentRow, OpListData.OpListItem opListItem)
		{
			var rows = opListItem.AccountingCircleRows;
			foreach (var row in rows)
				AddDetailItem(parentRow, opListItem.OpenItem, row);
		}

		/// <summary>
		/// The parameter named debit is the parent section row, which can be the zero, debit or
		/// credit node. Each group becomes an account node keyed by the account Id.
		/// </summary>
		private void AddGroupRows(int debit, IEnumerable<OpListData.OpListGroup> groups)
		{
			foreach (var group in groups)
			{
				var row = _grid.AddNode(debit, group.Account, string.Empty);
				_rows.Add(row, group.Account.Id.ToString());
				if (_opListData.AccountTypeToGrouping.IsNull())
					AddRowsOpListItems(row, group.OpListItems);
				else
					AddItemRowsAdditionalGrouping(row, group);
			}
		}

		private void AddItemRowsAdditionalGrouping(int parentRow, OpListData.OpListGroup group)
		{
			// Each tuple pairs a grouping object with its items; it becomes a node under the
			// account, with the items below it.
			var dictionary = group.GetGroups(_opListData.AccountTypeToGrouping);
			foreach (var tuple in dictionary)
			{
				var row = _grid.AddNode(parentRow, tuple.Item1, string.Empty);
				_rows.Add(row, tuple.Item1.Id.ToString());
				AddRowsOpListItems(row, tuple.Item2);
			}
		}

		/// <summary>
		/// Adds up to three section nodes in the order zero, debit, credit, each only when the data
		/// has entries for it. The grid is wrapped in BeginUpdate and EndUpdate so it redraws once.
		/// </summary>
		private void AddRows()
		{
			_grid.BeginUpdate();
			if (_opListData.HasZeros)
			{
				_rowIndexZero =
					_grid.AddNode(null, Resources.NumberZero, Resources.NameZero, string.Empty);
				_rows.Add(_rowIndexZero, "0");
				AddGroupRows(_rowIndexZero, _opListData.GetZeros());
			}
			if (_opListData.HasDebits)
			{
				_rowIndexDebit =
					_grid.AddNode(null, Resources.NumberDebit, Resources.NameDebit, string.Empty);
				_rows.Add(_rowIndexDebit, "D");
				AddGroupRows(_rowIndexDebit, _opListData.GetDebits());
			}
			if (_opListData.HasCredits)
			{
				_rowIndexCredit =
					_grid.AddNode(null, Resources.NumberCredit, Resources.NameCredit, string.Empty);
				_rows.Add(_rowIndexCredit, "C");
				AddGroupRows(_rowIndexCredit, _opListData.GetCredits());
			}
			_grid.EndUpdate();
		}

		private void AddRowsOpListItems(int parentRow, IEnumerable<OpListData.OpListItem> opListItems)
		{
			foreach (var opListItem in opListItems)
			{
				// Only the item's amount goes into the aggregate column; the label is the terms
				// start date followed by the available terms.
				var values = new Dictionary<int, decimal> {{_idAggregate, opListItem.Amount}};
				var open = opListItem.OpenItem;
				var row = _grid.AddNode(parentRow, open,
					string.Format("{0} {1}", open.TermsStart.ToShortDateString(),
						TermOfPayment.ToString(open.GetAvailableTerms())), values);
				_rows.Add(row, opListItem.OpenItem.Id.ToString());
				// Detail rows follow the data's own ViewDetails flag, which matches the detail
				// columns added in UpdateGrid.
				if (_opListData.ViewDetails)
					AddDetailItems(row, opListItem);
			}
		}

		/// <summary>
		/// Disabling print here also stops the quantified toggle from rebuilding the grid.
		/// </summary>
		private void Clear()
		{
			_grid.ClearNodes();
			_rows.Clear();
			_buttonPrint.Enabled = false;
			_buttonExport.Enabled = false;
		}

        /// <summary>
        /// If an additional grouping is selected, the details view is switched on and cannot be switched off.
        /// </summary>
		private void CustomizeControlDetails()
        {
            if (AccountTypeGrouping.IsNotNull())
            {
                _checkBoxDetails.Checked = true;
                _checkBoxDetails.Enabled = false;
            }
            else
            {
                _checkBoxDetails.Enabled = true;
            }
        }

		/// <summary>
		/// The file name is the access caption, the account type and ".xlsx".
		/// </summary>
		private void ExportToExcel() => GetExcelExporter().StartExport(
			Text,
			Resources.AccessCaption + " " + AccountType + ".xlsx", false);
		/// <summary>
		/// Writes the expanded-row keys collected during the session.
		/// </summary>
		private void FormOpList_FormClosed(object sender, FormClosedEventArgs e) => Settings.Default.Save();

		/// <summary>
		/// Returns the selected unit, or the default unit when none is selected.
		/// </summary>
		private IAccountingUnit GetAccountingUnit() => AccountingUnit ?? DefaultAccountingUnit;

		private ExcelExporterOpList GetExcelExporter()
		{
			var exporter = new ExcelExporterOpList(_opListData, DefaultAccountingUnit)
			{
					TextColorZero = TextColorZero,
					TextColorNegative = TextColorNegative,
					TextColorPositive = TextColorPositive,
					OptionExcelAddInEnabled = false,
					OptionWithDetailsEnabled = false
			};
			// Collapse state is passed on only without extra grouping. The sections are matched by
			// stored row index; other collapsed rows pass their grid object as an account, and
			// null objects are dropped.
			if (AccountTypeGrouping.IsNull()) {
				var rows = _grid.GetCollapsedRows();
				exporter.CollapsedZeros = rows.Contains(_rowIndexZero);
				exporter.CollapsedDebits = rows.Contains(_rowIndexDebit);
				exporter.CollapsedCredits = rows.Contains(_rowIndexCredit);
				exporter.SetCollapsed(
					rows.Select(r => (IAccount)_grid.GetObject(r)).Where(a => a != null).ToList());
			}
			return exporter;
		}

		private void OnDemandSubtotals() => DemandBalances?.Invoke(this, EventArgs.Empty);

		private void PrintPreview() => GetExcelExporter().PrintPreview(
			Resources.AccessCaption + " " + AccountType, false);

		/// <summary>
		/// Any criteria change invalidates the shown result, so the grid is cleared and the status
		/// is recomputed before listeners are told.
		/// </summary>
		private void ResetGridDetailsAndButtons()
		{
			Clear();
			UpdateStatus();
			if (IsChangedEventEnabled)
				OnChanged();
		}

		private void ResizeHeightTopPanel()
		{
			// For example, a preferred table height of 167 with padding of 16 and 8 gives 191. The
			// panel's minimum and maximum sizes then bound that height.
			_panelTop.Height = _tableLayoutPanelTop.GetPreferredHeight(true) + _panelTop.Padding.Top +
			                   _panelTop.Padding.Bottom;
		}

		/// <summary>
		/// Retrieve the previously expanded rows from the settings
		/// and restore them; all other rows stay collapsed.
		/// </summary>
		private void RestoreSettings()
		{
			// Collapses everything, then expands only the rows whose key is stored. This is
			// skipped under extra grouping, matching the collapse and expand handlers.
			if (AccountTypeGrouping.IsNull())
			{
			    _grid.CollapseAll();
			    var expanded = _rows.Where(p => Settings.Default.ExpandedRows.Contains(p.Value)).Select(p => p.Key);
			    foreach (var row in expanded)
			        _grid.SetCollapsed(row, false);
			}
		}

		private void UpdateButtonEnabled()
		{
			// The first failing check sets the status and leaves the button disabled. A missing
			// assessment counts only when the selector offers any. A begin date after the end date
			// leaves the status empty.
			_buttonExecute.Enabled = false;
			if (!_allowExecute)
				Status = ReportsLib.Properties.Resources.StatusMissingExecutionAuthorization;
			else if (Assessment == null && _controlSelector.GetAssessments().Any())
				Status = ReportsLib.Properties.Resources.StatusMissingAssessment;
			else if (MandatoryClient == null)
				Status = ReportsLib.Properties.Resources.StatusMissingMandatoryClient;
			else if (AccountDegree == AccountDegree.Undefined)
				Status = ReportsLib.Properties.Resources.StatusMissingAccountDegree;
			else if (AccountType == null)
				Status = ReportsLib.Properties.Resources.StatusMissingAccountType;
			else if (_controlPeriodPicker.Begin == null)
				Status = ReportsLib.Properties.Resources.StatusMissingBegin;
			else if (_controlPeriodPicker.End == null)
				Status = ReportsLib.Properties.Resources.StatusMissingEnd;
			else if (Begin > End)
				Status = string.Empty;
			else {
				Status = ReportsLib.Properties.Resources.StatusReady;
				_buttonExecute.Enabled = true;
			}
		}

		private void UpdateContext()
		{
			// The flag returned by BeginUpdate is handed back to EndUpdate.
			var isBeginUpdate = _grid.Context.BeginUpdate();
			var selected = _grid.Selected;
			if (selected is IOpenItemAccount)
			{
				// An open item replaces the FullBalance entry; if no balance is found, the old one
				// is still removed.
				_grid.Context.Clear<FullBalance>();
				var balance = _opListData.GetBalance(_grid.Selected as IOpenItemAccount);
				if (balance != null)
					_grid.Context.Set(balance);
			}
			else if (selected is SubtotalDetailRow)
			{
				// A detail row replaces the AccountingCircle entry with the circle of its
				// AccountingCircleRow.
				_grid.Context.Clear<AccountingCircle>();
				_grid.Context.Set(((AccountingCircleRow) ((SubtotalDetailRow) selected).DataObject).AccountingCircle);
			}
			_grid.Context.EndUpdate(isBeginUpdate);
		}

		private void UpdateControlGrouping()
		{
			_comboBoxGrouping.Clear();
			// With no mandatory client, the grouping list stays empty.
			if (MandatoryClient.IsNotNull())
				_comboBoxGrouping.Add(MandatoryClient.GetAvailableInternalTypes());
		}

		private void UpdateDetails()
		{
			var details = string.Empty;
			// The selection summary is shown only when execution is possible.
			if (_buttonExecute.Enabled)
				details = _controlSelector.ToStringSelection(_controlPeriodPicker.ToShortPeriodString(), null, 300);
			Details = details;
		}

		private void UpdateFormatInfo()
		{
			if (AccountingUnit != null)
				_grid.SetFormatInfo(AccountingUnit.NumberFormatInfo);
		}

		private void UpdateGrid()
		{
			// The handlers are detached because CollapseAll in RestoreSettings would otherwise
			// remove every stored key. They are reattached at the end.
			_grid.AfterCollapse -= _grid_AfterCollapse;
			_grid.AfterExpand -= _grid_AfterExpand;
			_grid.ClearNonSubtotalColumns();
			if (_opListData.ViewDetails)
				AddDetailColumns();
			_grid.ClearNodes();
			_rows.Clear();
			// A quantified view uses the data's unit format, otherwise the default unit's format.
			_grid.SetFormatInfo((_toolStripQuantified.ShowQuantified ? _opListData.AccountingUnit : DefaultAccountingUnit).NumberFormatInfo);
			// This must be set before AddRows, because AddDetailItem reads it to choose between
			// Quantity and Amount.
			_opListData.Quantified = _toolStripQuantified.ShowQuantified;
			AddRows();
			RestoreSettings();
			_grid.AfterCollapse += _grid_AfterCollapse;
			_grid.AfterExpand += _grid_AfterExpand;
		}

		private void UpdatePreferredHeight()
		{
			var row = _tableLayoutPanelTop.GetRow(_controlSelector);
			var rowStyle = _tableLayoutPanelTop.RowStyles[row];
			// The row height is compared as an int, and layout is redone only on a real change.
			var oldValue = (int) rowStyle.Height;
			var newValue = _controlSelector.PreferredHeight;
			if (newValue != oldValue)
			{
				SuspendLayout();
				rowStyle.Height = newValue;
				ResizeHeightTopPanel();
				ResumeLayout(true);
			}
		}

		private void UpdateStatus()
		{
			UpdateButtonEnabled();
			UpdateDetails();
		}
        #endregion

        #region windows designer
        /// <summary>
        /// Disposes the components container, which owns the quantified toolbar, before the base
        /// form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Both compensation radio buttons share one handler, and "Offen" starts checked. The grid
        /// starts with number, name and remarks columns. The quantified toolbar stays hidden until
        /// Add shows it for multiple units.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOpList));
            this._buttonExecute = new System.Windows.Forms.Button();
            this._buttonExport = new System.Windows.Forms.Button();
            this._buttonPrint = new System.Windows.Forms.Button();
            this._panelBottom = new System.Windows.Forms.Panel();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._grid = new BellaZo.Base.Lib.ControlSubtotalGrid();
            this._toolStripExpandAndCollapseAll = new BellaZo.Base.Lib.ToolStripExpandAndCollapseAll();
            this._toolStripValueColors = new BellaZo.Base.Lib.ToolStripValueColors();
            this._toolStripQuantified = new BellaZo.Base.ReportsLib.Components.ToolStripQuantified(this.components);
            this._panelTop = new System.Windows.Forms.Panel();
            this._tableLayoutPanelTop = new System.Windows.Forms.TableLayoutPanel();
            this._radioButtonEqualized = new System.Windows.Forms.RadioButton();
            this._labelCompensation = new System.Windows.Forms.Label();
            this._comboBoxGrouping = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelGrouping = new System.Windows.Forms.Label();
            this._controlSelector = new BellaZo.Base.Lib.ControlAccountingCircleSelector();
            this._radioButtonNotBalanced = new System.Windows.Forms.RadioButton();
            this._checkBoxDetails = new System.Windows.Forms.CheckBox();
            this._panelRight = new System.Windows.Forms.Panel();
            this._panelPeriod = new System.Windows.Forms.Panel();
            this._controlPeriodPicker = new BellaZo.MelnoFen.Lib.ControlPeriodPicker();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._panelBottom.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this._panelTop.SuspendLayout();
            this._tableLayoutPanelTop.SuspendLayout();
            this._panelRight.SuspendLayout();
            this._panelPeriod.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonExecute
            // 
            this._buttonExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExecute.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._buttonExecute.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExecute.Location = new System.Drawing.Point(216, 3);
            this._buttonExecute.Margin = new System.Windows.Forms.Padding(4, 3, 0, 3);
            this._buttonExecute.Name = "_buttonExecute";
            this._buttonExecute.Size = new System.Drawing.Size(96, 24);
            this._buttonExecute.TabIndex = 2;
            this._buttonExecute.Text = "Auswerten";
            this._buttonExecute.Click += new System.EventHandler(this._buttonExecute_Click);
            // 
            // _buttonExport
            // 
            this._buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExport.Location = new System.Drawing.Point(111, 3);
            this._buttonExport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Size = new System.Drawing.Size(97, 24);
            this._buttonExport.TabIndex = 1;
            this._buttonExport.Text = "Exportieren";
            this._buttonExport.Click += new System.EventHandler(this._buttonExport_Click);
            // 
            // buttonPrint
            // 
            this._buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonPrint.Location = new System.Drawing.Point(7, 3);
            this._buttonPrint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Size = new System.Drawing.Size(96, 24);
            this._buttonPrint.TabIndex = 0;
            this._buttonPrint.Text = "Drucken";
            this._buttonPrint.Click += new System.EventHandler(this._buttonPrint_Click);
            // 
            // _panelBottom
            // 
            this._panelBottom.Controls.Add(this._toolStripContainer);
            this._panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelBottom.Location = new System.Drawing.Point(0, 191);
            this._panelBottom.Name = "_panelBottom";
            this._panelBottom.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this._panelBottom.Size = new System.Drawing.Size(1264, 468);
            this._panelBottom.TabIndex = 7;
            // 
            // _toolStripContainer
            // 
            this._toolStripContainer.BottomToolStripPanelVisible = false;
            this._toolStripContainer.ContentPanel.Controls.Add(this._grid);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1248, 433);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.LeftToolStripPanelVisible = false;
            this._toolStripContainer.Location = new System.Drawing.Point(8, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.RightToolStripPanelVisible = false;
            this._toolStripContainer.Size = new System.Drawing.Size(1248, 460);
            this._toolStripContainer.TabIndex = 2;
            this._toolStripContainer.Text = "toolStripContainer1";
            // 
            // _toolStripContainer.TopToolStripPanel
            // 
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripExpandAndCollapseAll);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripValueColors);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripQuantified);
            // 
            // _grid
            // 
            this._grid.AutoHideEmptyColumns = false;
            this._grid.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("_grid.ColumnsWidth")));
            this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Result;
            this._grid.ContextMain = null;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.EnableRemarks = true;
            this._grid.ExtraHeaders = 1;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Margin = new System.Windows.Forms.Padding(5);
            this._grid.Name = "_grid";
            this._grid.NullValueVisibility = BellaZo.Base.Lib.NullValueVisibility.All;
            this._grid.PreSetColumnsFixed = true;
            this._grid.RootSymbol = null;
            this._grid.Size = new System.Drawing.Size(1248, 433);
            this._grid.TabIndex = 4;
            this._grid.TextColorNegative = System.Drawing.SystemColors.ControlText;
            this._grid.TextColorPositive = System.Drawing.SystemColors.ControlText;
            this._grid.TextColorZero = System.Drawing.Color.Black;
            this._grid.VisibleColumns = new string[] {
        "ColumnNumber",
        "ColumnName",
        "ColumnRemarks"};
            this._grid.VisibleRemarks = true;
            this._grid.SelectedChanged += new System.EventHandler(this._grid_SelectedChanged);
            // 
            // _toolStripExpandAndCollapseAll
            // 
            this._toolStripExpandAndCollapseAll.ControlExpandAndCollapseAll = this._grid;
            this._toolStripExpandAndCollapseAll.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripExpandAndCollapseAll.ImageScalingSize = new System.Drawing.Size(20, 20);
            this._toolStripExpandAndCollapseAll.Location = new System.Drawing.Point(3, 0);
            this._toolStripExpandAndCollapseAll.Name = "_toolStripExpandAndCollapseAll";
            this._toolStripExpandAndCollapseAll.Size = new System.Drawing.Size(60, 27);
            this._toolStripExpandAndCollapseAll.TabIndex = 9;
            // 
            // _toolStripValueColors
            // 
            this._toolStripValueColors.Control = this._grid;
            this._toolStripValueColors.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripValueColors.ImageScalingSize = new System.Drawing.Size(20, 20);
            this._toolStripValueColors.Location = new System.Drawing.Point(63, 0);
            this._toolStripValueColors.Name = "_toolStripValueColors";
            this._toolStripValueColors.Size = new System.Drawing.Size(145, 25);
            this._toolStripValueColors.TabIndex = 10;
            // 
            // _toolStripQuantified
            // 
            this._toolStripQuantified.Control = null;
            this._toolStripQuantified.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripQuantified.ImageScalingSize = new System.Drawing.Size(20, 20);
            this._toolStripQuantified.Location = new System.Drawing.Point(215, 0);
            this._toolStripQuantified.Name = "_toolStripQuantified";
            this._toolStripQuantified.ShowQuantified = false;
            this._toolStripQuantified.Size = new System.Drawing.Size(88, 25);
            this._toolStripQuantified.TabIndex = 11;
            this._toolStripQuantified.Visible = false;
            this._toolStripQuantified.ShowQuantifiedChanged += new System.EventHandler(this._toolStripQuantified_ShowQuantifiedChanged);
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._tableLayoutPanelTop);
            this._panelTop.Controls.Add(this._panelRight);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.MaximumSize = new System.Drawing.Size(0, 220);
            this._panelTop.MinimumSize = new System.Drawing.Size(0, 148);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Padding = new System.Windows.Forms.Padding(8, 16, 8, 8);
            this._panelTop.Size = new System.Drawing.Size(1264, 191);
            this._panelTop.TabIndex = 9;
            // 
            // _tableLayoutPanelTop
            // 
            this._tableLayoutPanelTop.ColumnCount = 4;
            this._tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelTop.Controls.Add(this._radioButtonEqualized, 2, 2);
            this._tableLayoutPanelTop.Controls.Add(this._labelCompensation, 0, 2);
            this._tableLayoutPanelTop.Controls.Add(this._comboBoxGrouping, 1, 1);
            this._tableLayoutPanelTop.Controls.Add(this._labelGrouping, 0, 1);
            this._tableLayoutPanelTop.Controls.Add(this._controlSelector, 0, 0);
            this._tableLayoutPanelTop.Controls.Add(this._radioButtonNotBalanced, 1, 2);
            this._tableLayoutPanelTop.Controls.Add(this._checkBoxDetails, 3, 2);
            this._tableLayoutPanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelTop.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanelTop.Name = "_tableLayoutPanelTop";
            this._tableLayoutPanelTop.RowCount = 4;
            this._tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this._tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelTop.Size = new System.Drawing.Size(936, 167);
            this._tableLayoutPanelTop.TabIndex = 9;
            // 
            // _radioButtonEqualized
            // 
            this._radioButtonEqualized.AutoSize = true;
            this._radioButtonEqualized.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonEqualized.Location = new System.Drawing.Point(211, 147);
            this._radioButtonEqualized.Name = "_radioButtonEqualized";
            this._radioButtonEqualized.Size = new System.Drawing.Size(98, 18);
            this._radioButtonEqualized.TabIndex = 6;
            this._radioButtonEqualized.Text = "Ausgeglichen";
            this._radioButtonEqualized.UseVisualStyleBackColor = true;
            this._radioButtonEqualized.CheckedChanged += new System.EventHandler(this._radioButtonCompensation_CheckedChanged);
            // 
            // _labelCompensation
            // 
            this._labelCompensation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelCompensation.Location = new System.Drawing.Point(0, 144);
            this._labelCompensation.Margin = new System.Windows.Forms.Padding(0);
            this._labelCompensation.Name = "_labelCompensation";
            this._labelCompensation.Size = new System.Drawing.Size(104, 24);
            this._labelCompensation.TabIndex = 4;
            this._labelCompensation.Text = "Ausgleich:";
            this._labelCompensation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxGrouping
            // 
            this._tableLayoutPanelTop.SetColumnSpan(this._comboBoxGrouping, 3);
            this._comboBoxGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxGrouping.Location = new System.Drawing.Point(108, 120);
            this._comboBoxGrouping.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this._comboBoxGrouping.MinDropDownWidth = 200;
            this._comboBoxGrouping.Name = "_comboBoxGrouping";
            this._comboBoxGrouping.SelectedIndex = -1;
            this._comboBoxGrouping.Size = new System.Drawing.Size(828, 24);
            this._comboBoxGrouping.TabIndex = 3;
            this._comboBoxGrouping.Changed += new System.EventHandler(this._comboBoxGrouping_Changed);
            // 
            // _labelGrouping
            // 
            this._labelGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelGrouping.Location = new System.Drawing.Point(0, 120);
            this._labelGrouping.Margin = new System.Windows.Forms.Padding(0);
            this._labelGrouping.Name = "_labelGrouping";
            this._labelGrouping.Size = new System.Drawing.Size(104, 24);
            this._labelGrouping.TabIndex = 2;
            this._labelGrouping.Text = "Gruppierung:";
            this._labelGrouping.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlSelector
            // 
            this._controlSelector.Account = null;
            this._controlSelector.AccountDegree = BellaZo.Base.Lib.AccountDegree.OpenItem;
            this._controlSelector.AccountingUnit = null;
            this._controlSelector.AccountType = null;
            this._controlSelector.Assessment = null;
            this._controlSelector.AutoCreateMenuForContext = false;
            this._tableLayoutPanelTop.SetColumnSpan(this._controlSelector, 4);
            this._controlSelector.ContextMain = null;
            this._controlSelector.DefaultContextMenuStrip = null;
            this._controlSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelector.DocumentType = null;
            this._controlSelector.LabelWidth = 108;
            this._controlSelector.Location = new System.Drawing.Point(0, 0);
            this._controlSelector.MandatoryClient = null;
            this._controlSelector.Margin = new System.Windows.Forms.Padding(0);
            this._controlSelector.Name = "_controlSelector";
            this._controlSelector.OnlyOpenItems = true;
            this._controlSelector.ShowAccountDegree = false;
            this._controlSelector.ShowAssessment = false;
            this._controlSelector.ShowDocumentType = false;
            this._controlSelector.ShowUser = false;
            this._controlSelector.Size = new System.Drawing.Size(936, 120);
            this._controlSelector.TabIndex = 1;
            this._controlSelector.UserCreation = null;
            this._controlSelector.AccountChanged += new System.EventHandler(this._controlSelector_AccountChanged);
            this._controlSelector.AccountingUnitChanged += new System.EventHandler(this._controlSelector_AccountingUnitChanged);
            this._controlSelector.MandatoryClientChanged += new System.EventHandler(this._controlSelector_MandatoryClientChanged);
            this._controlSelector.PreferredHeightChanged += new System.EventHandler(this._controlSelector_PreferredHeightChanged);
            this._controlSelector.Changed += new System.EventHandler(this._controlSelector_Changed);
            // 
            // _radioButtonNotBalanced
            // 
            this._radioButtonNotBalanced.AutoSize = true;
            this._radioButtonNotBalanced.Checked = true;
            this._radioButtonNotBalanced.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioButtonNotBalanced.Location = new System.Drawing.Point(107, 147);
            this._radioButtonNotBalanced.Name = "_radioButtonNotBalanced";
            this._radioButtonNotBalanced.Size = new System.Drawing.Size(98, 18);
            this._radioButtonNotBalanced.TabIndex = 5;
            this._radioButtonNotBalanced.TabStop = true;
            this._radioButtonNotBalanced.Text = "Offen";
            this._radioButtonNotBalanced.UseVisualStyleBackColor = true;
            this._radioButtonNotBalanced.CheckedChanged += new System.EventHandler(this._radioButtonCompensation_CheckedChanged);
            // 
            // _checkBoxDetails
            // 
            this._checkBoxDetails.AutoSize = true;
            this._checkBoxDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxDetails.Location = new System.Drawing.Point(312, 144);
            this._checkBoxDetails.Margin = new System.Windows.Forms.Padding(0);
            this._checkBoxDetails.Name = "_checkBoxDetails";
            this._checkBoxDetails.Size = new System.Drawing.Size(624, 24);
            this._checkBoxDetails.TabIndex = 7;
            this._checkBoxDetails.Text = "Details";
            this._checkBoxDetails.UseVisualStyleBackColor = true;
            this._checkBoxDetails.CheckedChanged += new System.EventHandler(this._checkBoxDetails_CheckedChanged);
            // 
            // _panelRight
            // 
            this._panelRight.Controls.Add(this._panelPeriod);
            this._panelRight.Controls.Add(this._panelButtons);
            this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._panelRight.Location = new System.Drawing.Point(944, 16);
            this._panelRight.Name = "_panelRight";
            this._panelRight.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._panelRight.Size = new System.Drawing.Size(312, 167);
            this._panelRight.TabIndex = 8;
            // 
            // _panelPeriod
            // 
            this._panelPeriod.Controls.Add(this._controlPeriodPicker);
            this._panelPeriod.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelPeriod.Location = new System.Drawing.Point(0, 0);
            this._panelPeriod.Name = "_panelPeriod";
            this._panelPeriod.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this._panelPeriod.Size = new System.Drawing.Size(312, 129);
            this._panelPeriod.TabIndex = 11;
            // 
            // _controlPeriodPicker
            // 
            this._controlPeriodPicker.AutoScroll = true;
            this._controlPeriodPicker.AutoSelect = true;
            this._controlPeriodPicker.Begin = null;
            this._controlPeriodPicker.DatePeriod = null;
            this._controlPeriodPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlPeriodPicker.End = null;
            this._controlPeriodPicker.Location = new System.Drawing.Point(8, 0);
            this._controlPeriodPicker.Name = "_controlPeriodPicker";
            this._controlPeriodPicker.Size = new System.Drawing.Size(304, 129);
            this._controlPeriodPicker.TabIndex = 1;
            this._controlPeriodPicker.Changed += new System.EventHandler(this._controlPeriodPicker_Changed);
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 129);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Size = new System.Drawing.Size(312, 30);
            this._panelButtons.TabIndex = 10;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._buttonExecute);
            this._flowLayoutPanel.Controls.Add(this._buttonExport);
            this._flowLayoutPanel.Controls.Add(this._buttonPrint);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(312, 30);
            this._flowLayoutPanel.TabIndex = 2;
            // 
            // FormOpList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1264, 681);
            this.Controls.Add(this._panelBottom);
            this.Controls.Add(this._panelTop);
            this.Name = "FormOpList";
            this.Text = "Offene-Posten-Liste";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormOpList_FormClosed);
            this.Controls.SetChildIndex(this._panelTop, 0);
            this.Controls.SetChildIndex(this._panelBottom, 0);
            this._panelBottom.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this._panelTop.ResumeLayout(false);
            this._tableLayoutPanelTop.ResumeLayout(false);
            this._tableLayoutPanelTop.PerformLayout();
            this._panelRight.ResumeLayout(false);
            this._panelPeriod.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
