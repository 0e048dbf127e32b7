/*
 * Shows the row accounts of accounting circles in an embedded ControlAccountingRowAccountGrid and
 * frames them with opening and closing balance lines. Show or Replace loads row accounts into
 * _rowAccounts and their distinct circle ids into _ids. Rebuild then filters them through
 * IsVisible, sorts them by AccountingCircleOrdering, and redraws the grid as leading summary, rows
 * and trailing summary. Several display settings call Rebuild from their setters, and
 * SuppressRebuild lets a caller batch changes into one redraw. Dragging circles out packs them
 * with this control into a DataObject, and a drop onto a circle goes to the single plug-in solver
 * that accepts it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.ReportsLib;

namespace BellaZo.Base.Lib
{
	public sealed class ControlAccountingRowGrid : ControlStandard, 
		INotifyPropertyChanged,
		IControlDefaultAccountingUnit, 
		ISettingAccountDegrees, 
		IControlDragDropToAccountingCircle, 
		ISettingCancelation, 
		ISettingQuantified, 
		ISettingCompressed, 
		ISettingColumns,
		ISettingColumnsBase
	{

		/// <summary>
		/// Unit passed to the last Show call. When non-null, GetBalance narrows the copied balance
		/// to it, and BuildRows passes it to the grid.
		/// </summary>
		private IAccountingUnit _accountingUnit;

		/// <summary>
		/// Distinct ids of every circle that owns a loaded row account. IsVisible uses it to decide
		/// whether a cancellation's target is also loaded. FetchCircleIds only appends, so callers
		/// clear it first.
		/// </summary>
		private readonly List<int> _ids = new List<int>();
		/// <summary>
		/// Every loaded row account, including those IsVisible hides. Filtering and sorting are
		/// redone from this list on each Rebuild.
		/// </summary>
		private readonly List<AccountingRowAccount> _rowAccounts = new List<AccountingRowAccount>();
		
		/// <summary>
		/// Starts empty, so no drop is accepted until Set supplies solvers.
		/// </summary>
		private IPluginDragDropToAccountingCircleSolver[] _dragDropToAccountingCircleSolvers = new IPluginDragDropToAccountingCircleSolver[0];

		/// <summary>
		/// While true, Rebuild returns at once and the grid keeps its last content.
		/// </summary>
		private bool _suppressRebuild;

		private System.ComponentModel.IContainer components = null;

		private ControlAccountingRowAccountGrid _grid;

		private bool _showDegreeMain = true;

		public ControlAccountingRowGrid()
		{
			_suppressRebuild = false;
			InitializeComponent();
			// The grid raises this when the user starts dragging selected circles; the handler
			// below starts the drag from this control.
			_grid.DemandInitializeDragDrop += this.GridDemandInitializeDragDrop;
			AccountingCircleOrdering = AccountingCircleOrdering.OrderByAccountingDate;

			// Makes every column the grid knows about toggleable by the user.
			ToggableColumns = Columns;
		}

		private void GridDemandInitializeDragDrop(object sender, TypedEventArgs<AccountingCircle[]> e)
		{
			// Stores the circles and this control under their types, so a drop target can read
			// both the dragged circles and their source control.
			var dataObject = new DataObject();
			dataObject.SetData(typeof(AccountingCircle[]), e.Argument);
			dataObject.SetData(typeof(IControlDragDropToAccountingCircle), this);
			DoDragDrop(dataObject, DragDropEffects.Move | DragDropEffects.Link);
		}

		public event EventHandler ProgressChanged;
		public Dictionary<string, int> ColumnsWidth
		{
			get { return _grid.ColumnsWidth;}
			set { _grid.ColumnsWidth = value; }
		}
		public AccountingCircleOrdering AccountingCircleOrdering { get; set; }

		public string[] Columns
		{
			get { return _grid.Columns; }
		}
		/// <summary>
		/// Write-only from outside. It is only read by GetExcelExporter, which passes it to the
		/// exporter instead of _accountingUnit.
		/// </summary>
		public IAccountingUnit DefaultAccountingUnit { private get; set; }
		public Dictionary<string, ReportColumnProxy> DynamicColumns
		{
			get { return _grid.DynamicColumns; }
		}
		public IEnumerable<string> Headers
		{
			get { return _grid.Headers; }
		}
		public string[] HiddenColumns
		{
			get { return _grid.HiddenColumns; }
		}
		public int Progress
		{
			get { return _grid.Progress; }
		}
		public bool ShowColumnBalance { get { return _grid.ShowColumnBalance; } set { _grid.ShowColumnBalance = value; } }
		/// <summary>
		/// Balance given to the first Show overload. Clear resets it to null, and the second Show
		/// overload leaves it null, so no balance lines are drawn then.
		/// </summary>
		public FullBalance Subtotal { get; private set; }
		[Category("Appearance")]
		public Color TextColorDegreeDouble
		{
			get { return _grid.TextColorDegreeDouble; }
			set { _grid.TextColorDegreeDouble = value; }
		}
		[Category("Appearance")]
		public Color TextColorDegreeInternal
		{
			get { return _grid.TextColorDegreeInternal; }
			set { _grid.TextColorDegreeInternal = value; }
		}
		[Category("Appearance")]
		public Color TextColorDegreeOpenItem
		{
			get { return _grid.TextColorDegreeOpenItem; }
			set { _grid.TextColorDegreeOpenItem = value; }
		}

		public void Clear()
		{
			// Only empties the data. The grid stays empty until the next Rebuild, which happens
			// through Show or Replace.
			_grid.Clear();
			Subtotal = null;
			_ids.Clear();
			_rowAccounts.Clear();
		}
		public void EnsureVisibility(int columnIndex)
		{
			_grid.EnsureVisibility(columnIndex);
		}

		public void EnsureVisibilityFirstRow()
		{
			_grid.EnsureVisibilityFirstRow();
		}

		public void EnsureVisibilityLastRow()
		{
			_grid.EnsureVisibilityLastRow();
		}

		public void ExportToExcel(string title, string filename, string header = null, string headerAddOn = null)
		{
			GetExcelExporter(header, headerAddOn).StartExport(title, filename, addExcelAddIn:false);
		}

		public string GetCaption(string columnName)
		{
			return _grid.GetCaption(columnName);
		}

		public IEnumerable<AccountingRowAccount> GetRowAccountsToShow()
		{
			// Rows hidden by the degree switches or the cancellation rule are dropped here, before
			// sorting.
			var visibleBookingRecords = _rowAccounts.Where(IsVisible).ToArray();

			if (visibleBookingRecords.None())
				return new AccountingRowAccount[0];

			IOrderedEnumerable<AccountingRowAccount> accountingRowsOrdered;

			switch (AccountingCircleOrdering)
			{
				// Example: two rows on the same accounting date sort persisted before unpersisted
				// (descending on a bool puts true first), then by journal, then by the circle's
				// document date.
				case AccountingCircleOrdering.OrderByAccountingDate:
					accountingRowsOrdered = visibleBookingRecords
						.OrderBy(a => GetRow(a).AccountingDate)
						.ThenByDescending(a => a.IsPersisted)
						.ThenBy(a => GetRow(a).Journal)
						.ThenBy(a => GetAccountingCircle(a).DocumentDate)
						;
					break;
				case AccountingCircleOrdering.OrderById:
					accountingRowsOrdered = visibleBookingRecords
						.OrderBy(a => GetRow(a).Id);
					break;
				case AccountingCircleOrdering.OrderByCreationDate:
					accountingRowsOrdered = visibleBookingRecords
						.OrderBy(a => GetRow(a).TimeCreation)
						.ThenByDescending(a => a.IsPersisted)
						.ThenBy(a => GetRow(a).Journal)
						.ThenBy(a => GetAccountingCircle(a).DocumentDate)
						;
					break;
				case AccountingCircleOrdering.OrderByIdDescending:
					accountingRowsOrdered = visibleBookingRecords
						.OrderByDescending(a => GetRow(a).Id);
					break;
				case AccountingCircleOrdering.OrderByCreationDateDescending:
					accountingRowsOrdered = visibleBookingRecords
						.OrderByDescending(a => GetRow(a).TimeCreation)
						.ThenByDescending(a => a.IsPersisted)
						.ThenBy(a => GetRow(a).Journal)
						.ThenBy(a => GetAccountingCircle(a).DocumentDate)
						;
					break;
				// Any other ordering value sorts by journal alone, with the shared tie-breakers
				// below still applied.
				default:
					accountingRowsOrdered = visibleBookingRecords
						.OrderBy(a => GetRow(a).Journal);
					break;
			}

			// Common tie-breakers for every ordering. They keep a circle's lines together by
			// Main.Id and give a stable order by degree, account type and account number.
			accountingRowsOrdered = accountingRowsOrdered
				.ThenBy(r => r.Main.Id)
				.ThenBy(r => r.AccountDegree)
				.ThenBy(r => r.AccountType.Number)
				.ThenBy(r => r.Account.Number)
				;
			// Materialized so the sort keys are evaluated once and callers can enumerate
			// repeatedly.
			return accountingRowsOrdered.ToList();
		}
		public void PrintPreview(string workBookTitle, string header = null, string headerAddOn = null)
		{
			GetExcelExporter(header, headerAddOn).PrintPreview(workBookTitle, addExcelAddIn: false);
		}
		public void Replace(AccountingCircle circleToRemove, AccountingCircle circleToAdd)
		{
			circleToAdd.ArgumentIsNotNull("circleToAdd");
			circleToRemove.ArgumentIsNotNull("circleToRemove");

			// List.Remove drops the first equal element for each row account, so rows of the old
			// circle that are not in the list are ignored. Subtotal is kept as is.
			foreach (var rowAccount in circleToRemove.GetAccountingRowAccounts())
			{
				_rowAccounts.Remove(rowAccount);
			}
			_rowAccounts.AddRange(circleToAdd.GetAccountingRowAccounts());
			// Rebuilt from scratch because the removed circle's id must no longer count when
			// cancellations are hidden.
			_ids.Clear();
			FetchCircleIds();
			Rebuild();
		}
		public void Select(AccountingCircle accountingCircle)
		{
			_grid.Select(accountingCircle);
		}
		public void Set(IPluginDragDropToAccountingCircleSolver[] solvers)
		{
			solvers.ArgumentIsNotNull("solvers");
			_dragDropToAccountingCircleSolvers = solvers;
		}
		public void Show(IAccountingUnit accountingUnit, IEnumerable<AccountingRowAccount> rowAccounts, FullBalance balance)
		{
			// Enumerated once into an array, so the null check and AddRange see the same items
			// even for lazy sequences.
			var accountingRowAccounts = rowAccounts == null ? null : rowAccounts.ToArray();
			accountingRowAccounts.ArgumentIsNotNull("rowAccounts");
			balance.ArgumentIsNotNull("balance");
			
			// Set before Clear because Clear does not touch it; it stays false for a null or
			// default unit.
			CanShowQuantified = accountingUnit != null && !accountingUnit.IsDefault;
			Clear();
			// Assigned after Clear, since Clear resets Subtotal to null.
			Subtotal = balance;
			_rowAccounts.AddRange(accountingRowAccounts);
			_accountingUnit = accountingUnit;
			FetchCircleIds();
			Rebuild();
		}
		public void Show(IAccountingUnit accountingUnit, IEnumerable<AccountingCircleRow> accountingRows)
		{
			var accountingCircleRows = accountingRows == null ? null : accountingRows.ToArray();
			accountingCircleRows.ArgumentIsNotNull("accountingRows");

			CanShowQuantified = accountingUnit != null && !accountingUnit.IsDefault;
			Clear();
			_rowAccounts.AddRange(accountingCircleRows.SelectMany(r => r.GetAccountingRowAccounts()));
			_accountingUnit = accountingUnit;
			FetchCircleIds();
			// Unlike the other overload, this one lifts any earlier SuppressRebuild(true), so the
			// grid always redraws here.
			_suppressRebuild = false;
			Rebuild();
		}
		public void SuppressRebuild(bool value)
		{
			// Turning suppression off redraws immediately, so changes made while suppressed show
			// up once.
			_suppressRebuild = value;
			if (!_suppressRebuild)
			{
				Rebuild();
			}
		}
		public void UpdateDynamicColumns(AccountingCircle accountingCircle)
		{
			accountingCircle.ArgumentIsNotNull("accountingCircle");

			_grid.UpdateDynamicColumns(accountingCircle);
		}

		private void _grid_ProgressChanged(object sender, EventArgs e)
		{
			OnProgressChanged();
		}
		private void AddSummary1(string text, decimal debit, decimal credit, string memo)
		{
			_grid.AddSummary1(text, debit, credit, memo);
		}
		private void AddSummary2(decimal amount)
		{
			_grid.AddSummary2(amount);
		}
		private void BuildLeadingSummary(FullBalance balance)
		{
			// The opening line is always written. The post-balance block and the line opening the
			// progression are added only when the balance has a post balance.
			var header = string.Format(ReportsLib.Properties.Resources.TextOpeningBalanceTo, balance.BeginPostBalance.ToShortDateString());
			AddSummary1(header, balance.DebitOpeningPostBalance, balance.CreditOpeningPostBalance, "");
			if (balance.HasPostBalance)
			{
				var debitCreditPostBalance = string.Format(ReportsLib.Properties.Resources.TextPostBalancePeriod, balance.BeginPostBalance.ToShortDateString(), balance.EndPostBalance.ToShortDateString());
				var debitCreditProgression = string.Format(ReportsLib.Properties.Resources.TextBeginProgressionTo, balance.BeginProgression.ToShortDateString());
				AddSummary1(debitCreditPostBalance, balance.DebitPostBalance, balance.CreditPostBalance, "");
				AddSummary1(ReportsLib.Properties.Resources.CaptionSubtotalPostBalance, balance.DebitEqualizationPostBalance, balance.CreditEqualizationPostBalance, "");
				AddSummary2(balance.SummaryPostBalance);
				AddSummary1(debitCreditProgression, balance.DebitOpeningProgression, balance.CreditOpeningProgression, "");
			}
		}
		private void BuildRows(IEnumerable<AccountingRowAccount> rowAccounts, IAccountingUnit accountingUnit)
		{
			_grid.Show(rowAccounts, accountingUnit, StrikeoutCancelation, ShowCompressed, ShowQuantified);
		}
		private void BuildTrailingSummary(
			FullBalance balance,
			AccountingRowAccount[] rowAccountsToShow
			)
		{
			// Nothing at all is written when there are neither rows nor a balance.
			if (rowAccountsToShow.None() && balance == null)
				return;

			if (balance != null)
			{
				var debitCreditProgression = string.Format(ReportsLib.Properties.Resources.TextProgressionPeriod, balance.BeginProgression.ToShortDateString(), balance.EndProgression.ToShortDateString());

				// In compressed view, the amounts folded away by AccountingCircleCompressor over
				// the shown rows are subtracted from the progression totals so the line matches
				// what is displayed.
				if (ShowCompressed)
				{
					var compressor = new AccountingCircleCompressor(rowAccountsToShow);
					AddSummary1(debitCreditProgression, balance.DebitProgression - compressor.GetCompressedDebit(), balance.CreditProgression - compressor.GetCompressedCredit(), "");
				}
				else
				{
					AddSummary1(debitCreditProgression, balance.DebitProgression, balance.CreditProgression, "");
				}
				AddSummary1(ReportsLib.Properties.Resources.CaptionSubtotalProgression, balance.DebitEqualizationProgression, balance.CreditEqualizationProgression, "");
				AddSummary2(balance.SummaryProgression);
				// With a balance present, the main-account totals below are not written.
				return;
			}

			// Sums over all loaded row accounts, not only the visible ones, so hidden
			// cancellations still count in these totals.
			var source = _rowAccounts;
			if (ShowDegreeMain)
			{
				var debit = source
					.Where(a => a.AccountDegree == AccountDegree.Double && a.Side == AccountingSide.Debit)
					.Sum(row => row.Amount);

				var credit = source
					.Where(a => a.AccountDegree == AccountDegree.Double && a.Side == AccountingSide.Credit)
					.Sum(row => row.Amount);

				AddSummary1(
					"Verkehrszahlen Hauptkonten",
					debit,
					credit,
					"");
			}
		}
		private void FetchCircleIds()
		{
			// Distinct per call only; calling it twice without clearing _ids stores each id twice.
			_ids.AddRange(_rowAccounts.Select(r => GetAccountingCircle(r).Id).Distinct());
		}
		private static AccountingCircle GetAccountingCircle(AccountingRowAccount rowAccount)
		{
			// Throws InvalidCastException if a row account's AccountingRow is not an
			// AccountingCircleRow. GetRow below makes the same assumption.
			return ((AccountingCircleRow)rowAccount.AccountingRow).AccountingCircle;
		}
		private FullBalance GetBalance()
		{
			if (Subtotal == null)
				return null;

			// Works on a new FullBalance filled from Subtotal, so SetPartial and SetImpartial
			// change this copy rather than the stored Subtotal.
			var balance = new FullBalance(Subtotal.DefaultAccountingUnit, Subtotal.Assessment, Subtotal.BeginProgression, Subtotal.EndProgression, Subtotal.GetAccountOptions().ToList(), Subtotal.TransactionData);
			balance.Add(Subtotal);

			if (_accountingUnit != null)
			{
				// ShowQuantified is passed here, so toggling it changes the balance figures as
				// well as the rows.
				balance.SetPartial(_accountingUnit, ShowQuantified);
			}
			else
			{
				balance.SetImpartial();
			}
			return balance;
		}
		private Dictionary<IPluginDragDropToAccountingCircleSolver, DragDropEffects> GetDragDropSolverCandidates(DragEventArgs e)
		{
			var destination = _grid.GetAccountingCircleUnderCursor(e.X, e.Y);
			if (destination == null)
				return new Dictionary<IPluginDragDropToAccountingCircleSolver, DragDropEffects>();

			// Each solver reports the effect it would apply, and solvers answering None are
			// dropped. Listing the same solver instance twice makes the first ToDictionary throw
			// ArgumentException.
			return _dragDropToAccountingCircleSolvers
				.ToDictionary(solver => solver, solver => solver.CanDrop(e, destination))
				.Where(r => r.Value != DragDropEffects.None)
				.ToDictionary(r => r.Key, r => r.Value);
		}
		private ExcelExporterAccountingCircle GetExcelExporter(string header, string headerAddon)
		{
			// Null header or addition falls back to the resource caption or an empty string. An
			// explicit empty string is kept.
			header = header ?? ReportsLib.Properties.Resources.CaptionAccountingCircles;
			headerAddon = headerAddon ?? string.Empty;

			var reportParameter = new ReportParameterAccountingCircle(_grid.Columns, _grid.HiddenColumns, _grid.DynamicColumns)
			{
				Header = header,
				HeaderAddOn = headerAddon,
				StrikeoutCancelation = StrikeoutCancelation,
				ShowCompressed = ShowCompressed,
				ReportDetails = false,
			};
			var exporter = new ExcelExporterAccountingCircle(DefaultAccountingUnit, reportParameter);
			exporter.ColumnHeadings = _grid.Headers.ToArray();
			// A single entry with no account and no balance, holding the same filtered and sorted
			// rows the grid shows.
			exporter.TuplesAccountFullBalanceAccountingRowAccounts = new Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>>[]
			{
				new Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>>(
					null,
					null,
					GetRowAccountsToShow().ToArray()
				),
			};
			exporter.OptionExcelAddInEnabled = false;
			exporter.OptionWithDetailsEnabled = false;
			exporter.PublishReportPresets(2);
			return exporter;
		}
		private static AccountingCircleRow GetRow(AccountingRowAccount rowAccount)
		{
			return (AccountingCircleRow)rowAccount.AccountingRow;
		}
		private void Grid_DragDrop(object sender, DragEventArgs e)
		{
			var destination = _grid.GetAccountingCircleUnderCursor(e.X, e.Y);
			// Drops onto empty grid space are ignored.
			if (destination == null)
				return;

			var solvers = GetDragDropSolverCandidates(e);
			// Nothing happens when no solver or more than one solver accepts, so an ambiguous drop
			// never runs.
			if (solvers.IsSingle() == false)
				return;

			solvers.Single().Key.ExecuteDrop(e, destination, this);
		}
		private void Grid_DragOver(object sender, DragEventArgs e)
		{
			var solvers = GetDragDropSolverCandidates(e);
			// Mirrors Grid_DragDrop: the cursor shows an effect only when exactly one solver
			// accepts.
			e.Effect = solvers.IsSingle() ? solvers.Single().Value : DragDropEffects.None;
		}
		private bool IsVisible(AccountingRowAccount accountingRowAccount)
		{
			if (accountingRowAccount.AccountDegree == AccountDegree.Double && ShowDegreeMain == false)
				return false;

			if (accountingRowAccount.AccountDegree == AccountDegree.Internal && ShowDegreeInternal == false)
				return false;

			if (accountingRowAccount.AccountDegree == AccountDegree.OpenItem && ShowDegreeOpenItem == false)
				return false;

			var circle = GetRow(accountingRowAccount).AccountingCircle;
			// A cancellation is hidden only while the circle it cancels is loaded too. Example:
			// circle 7 cancels circle 3; with 3 in _ids, rows of 7 are hidden, and without 3 they
			// stay visible. A missing IdCancelation becomes 0.
			if (ShowCancelation == false && circle.IsCancelation)
			{
				var contains = _ids.Contains(circle.IdCancelation.GetValueOrDefault());
				if (contains)
					return false;
			}
			return true;
		}

		private void OnProgressChanged()
		{
			if (ProgressChanged != null)
				ProgressChanged(this, EventArgs.Empty);
		}
		private void Rebuild()
		{
			if (_suppressRebuild)
				return;

			// BeginUpdate and EndUpdate bracket the whole redraw so the grid shows only the
			// finished state.
			_grid.BeginUpdate();

			_grid.Clear();
			
			// Null when Subtotal is null; the leading summary and RunningBalance are set only when
			// Subtotal exists.
			var balance = GetBalance();
			var rowAccountsToShow = GetRowAccountsToShow().ToArray();

			if (Subtotal != null)
			{
				BuildLeadingSummary(balance);
				// Seeds the grid's running balance with the carried-forward amount, so the row
				// balances continue from the opening lines.
				_grid.RunningBalance = balance.Forward;
			}

			// With a subtotal but no visible rows, only the leading summary appears; the trailing
			// summary needs at least one row.
			if (rowAccountsToShow.Any())
			{
				BuildRows(rowAccountsToShow, _accountingUnit);
				BuildTrailingSummary(balance, rowAccountsToShow);
			}
			_grid.EndUpdate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generiert

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BellaZo.Base.Lib.ControlAccountingRowGrid));
			this._grid = new BellaZo.Base.Lib.ControlAccountingRowAccountGrid();
			this.SuspendLayout();
			// 
			// _grid
			// 
			this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.View;
			this._grid.ContextMain = null;
			this._grid.DefaultAccountingUnit = null;
			this._grid.DefaultContextMenuStrip = null;
			resources.ApplyResources(this._grid, "_grid");
			this._grid.Name = "_grid";
			this._grid.RunningBalance = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this._grid.ShowColumnBalance = false;
			this._grid.TextColorDegreeDouble = System.Drawing.Color.Black;
			this._grid.TextColorDegreeInternal = System.Drawing.Color.Black;
			this._grid.TextColorDegreeOpenItem = System.Drawing.Color.Black;
			this._grid.VisibleColumns = new string[] {
        "ColumnCreationUserLogin",
        "ColumnCreationUserName",
        "ColumnAssessmentNumber",
        "ColumnAssessmentName",
        "ColumnAccountingDate",
        "ColumnDocumentDate",
        "ColumnDocumentNumber",
        "ColumnAccountingCircleText",
        "ColumnAccountDegree",
        "ColumnAccountTypeNumber",
        "ColumnAccountTypeName",
        "ColumnAccountNumber",
        "ColumnAccountName",
        "ColumnDebit",
        "ColumnCredit",
        "ColumnAccountingUnitNumber",
        "ColumnAccountingUnitName",
        "ColumnAccountingText",
        "ColumnMemo"};
			this._grid.ProgressChanged += new System.EventHandler(this._grid_ProgressChanged);
			this._grid.DragDrop += new System.Windows.Forms.DragEventHandler(this.Grid_DragDrop);
			this._grid.DragOver += new System.Windows.Forms.DragEventHandler(this.Grid_DragOver);
			// 
			// ControlAccountingRowGrid
			// 
			this.AutoCreateMenuForContext = false;
			resources.ApplyResources(this, "$this");
			this.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.View;
			this.Controls.Add(this._grid);
			this.Name = "ControlAccountingRowGrid";
			this.ResumeLayout(false);

		}

		#endregion

		#region ISettingAccountDegrees

		private bool _showDegreeInternal;
		private bool _showDegreeOpenItem;
		[Category("Behavior"), DefaultValue(false)]
		public bool ShowDegreeInternal
		{
			get { return _showDegreeInternal; }
			set
			{
				// This setter and those for ShowDegreeMain, ShowDegreeOpenItem and ShowCancelation
				// rebuild on every assignment, even when the value does not change.
				_showDegreeInternal = value;
				Rebuild();
				OnPropertyChanged(() => ShowDegreeInternal);
			}
		}
		[Category("Behavior"), DefaultValue(true)]
		public bool ShowDegreeMain
		{
			get { return _showDegreeMain; }
			set
			{
				_showDegreeMain = value;
				Rebuild();
				OnPropertyChanged(() => ShowDegreeMain);
			}
		}
		[Category("Behavior"), DefaultValue(false)]
		public bool ShowDegreeOpenItem
		{
			get { return _showDegreeOpenItem; }
			set
			{
				_showDegreeOpenItem = value;
				Rebuild();
				OnPropertyChanged(() => ShowDegreeOpenItem);
			}
		}

		#endregion

		#region ISettingCancelation

		private bool _showCancelation;
		private bool _strikeoutCancelation;

		[Category("Behavior"), DefaultValue(false)]
		public bool ShowCancelation
		{
			get { return _showCancelation; }
			set
			{
				_showCancelation = value;
				Rebuild();
				OnPropertyChanged(() => ShowCancelation);
			}
		}
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool StrikeoutCancelation
		{
			get { return _strikeoutCancelation; }
			set
			{
				// Equal values return early, so no redraw or change notification happens.
				if (value == _strikeoutCancelation)
					return;

				_strikeoutCancelation = value;
				Rebuild();
				OnPropertyChanged(() => StrikeoutCancelation);
			}
		}

		#endregion

		#region ISettingColumns

		public event EventHandler ToggleableColumnsChanged
		{
			// Subscriptions are forwarded to the inner grid, which is the one that raises the
			// event.
			add { _grid.ToggleableColumnsChanged += value; }
			remove { _grid.ToggleableColumnsChanged -= value; }
		}
		public event EventHandler VisibleColumnsChanged
		{
			add { _grid.VisibleColumnsChanged += value; }
			remove { _grid.VisibleColumnsChanged -= value; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string[] ToggableColumns
		{
			get { return _grid.ToggableColumns; }
			set { _grid.ToggableColumns = value; }
		}
		public string[] VisibleColumns
		{
			get { return _grid.VisibleColumns; }
			set { _grid.VisibleColumns = value; }
		}
		#endregion

		#region Compress

		/// <summary>
		/// Starts as true, matching its DefaultValue attribute, as does _showDegreeMain.
		/// </summary>
		private bool _showCompressed = true;
		[Category("Behavior"), DefaultValue(true)]
		public bool ShowCompressed
		{
			get { return _showCompressed; }
			set
			{
				if (value == _showCompressed)
					return;

				_showCompressed = value;
				Rebuild();
				OnPropertyChanged(() => ShowCompressed);
			}
		}

		#endregion


		#region Quantified

		private bool _canShowQuantified;
		private bool _showQuantified;
		public bool CanShowQuantified
		{
			get { return _canShowQuantified; }
			// Only Show sets this; the notification is raised only on a real change.
			private set
			{
				if (_canShowQuantified == value)
					return;

				_canShowQuantified = value;
				OnPropertyChanged(() => CanShowQuantified);
			}
		}
		public bool ShowQuantified
		{
			get { return _showQuantified; }
			set
			{
				if (_showQuantified == value)
					return;

				_showQuantified = value;
				// Unlike the other settings, this notifies before redrawing. It changes both the
				// row display and the partial balance from GetBalance.
				OnPropertyChanged(() => ShowQuantified);
				Rebuild();
			}
		}

		#endregion
	}
}
