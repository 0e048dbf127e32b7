/*
 * Shows open-item balances as a three-level tree (main account, open-item balance, payment term)
 * and lets the user edit, allocate and accept payment instructions for them. Set stores an
 * OpenItemViewSupporter, resolves the payment setting for MandatoryClient and calls UpdateGrid,
 * which rebuilds the rows from the supporter's grouped balances; UpdateBalances and
 * UpdateInstruction rebuild a single main account in place. Each balance row carries a
 * RowArgsBalance in UserData whose Lookup points at the term row it mirrors, and each term row
 * carries a RowArgs. Grid edit events are routed by column name to Process methods, guarded by
 * TestAllowAllocate and TestAllowAccept, which report refusals through Status.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.Management.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Management
{
	/// <summary>
	/// Implements ISettingColumns and ISimpleSearch so column settings and the search component can
	/// work against this control; the constructor binds the search component to it.
	/// </summary>
	public sealed
		class ControlOpenItemGrid : ControlStandard, ISettingColumns, ISimpleSearch
	{
		/// <summary>
		/// Tree node levels. Level 0 is a main account, 1 is an open-item balance, and 2 is a
		/// payment term under a balance. IsMainAccountRow, IsBalanceRow and the allocation logic
		/// compare Node.Level against these.
		/// </summary>
		const int _ROW_NODE_LEVEL_PARENT_ACCOUNT = 0;
		const int _ROW_NODE_LEVEL_BALANCE = _ROW_NODE_LEVEL_PARENT_ACCOUNT + 1;
		const int _ROW_NODE_LEVEL_TERM_OF_PAYMENT = _ROW_NODE_LEVEL_BALANCE + 1;

		/// <summary>
		/// InitializeComponent must run first because it creates _grid and _componentSearch. The
		/// two fixed header rows are then allowed to merge, and the saved column order is applied
		/// before any data rows exist.
		/// </summary>
		public ControlOpenItemGrid()
		{
			InitializeComponent();

			_grid.InitCaptions();
			_grid.Rows[0].AllowMerging = true;
			_grid.Rows[1].AllowMerging = true;
			ApplyColumnOrdering();

			// The search component calls back into Search, which delegates to the grid.
			// NotifyFailedSearch is set to true here, overriding the false set in
			// InitializeComponent.
			_componentSearch.SimpleSearch = this;
			_componentSearch.NotifyFailedSearch = true;
			_componentSearch.SearchAmountSupported = true;
		}

		/// <summary>
		/// Maps each displayed main account to its level-0 row. BuildRowForMainAccount fills it and
		/// ResetGrid clears it, so IsDisplayed uses it to decide whether an account is on screen,
		/// and RebuildRows takes from it the index at which to rebuild.
		/// </summary>
		readonly Dictionary<IMainAccount, Row> _rows = new Dictionary<IMainAccount, Row>();
		/// <summary>
		/// Remembers which main-account rows are expanded, seeded from the ExpandedRows user
		/// setting. Rows are registered by account id together with their row index, and
		/// RestoreSettings reapplies the stored expanded indices.
		/// </summary>
		readonly NodesStateStorage _storage =
		  new NodesStateStorage(Settings.Default.ExpandedRows);
		/// <summary>
		/// Holds the data behind the grid: balances, instructions and the RowArgs created for each
		/// row. Reset and Set replace the instance.
		/// </summary>
		OpenItemViewSupporter _viewSupporter = new OpenItemViewSupporter();
		/// <summary>
		/// Payment setting for MandatoryClient, resolved in Set. While it is null, TestAllowAccept
		/// and TestAllowAllocate refuse every row, and the mandate columns are neither offered nor
		/// changed.
		/// </summary>
		PaymentSetting _setting;

		/// <summary>
		/// When set, all amount cells are parsed and formatted through it. When null,
		/// decimal.TryParse and N2 formatting are used instead.
		/// </summary>
		[DefaultValue(null)]
		public
		IAccountingUnit AccountingUnit
		{
			get; set;
		}

		bool _allowAccept;
		/// <summary>
		/// Each of the three permission setters recomputes which columns are editable for the
		/// current row.
		/// </summary>
		public bool AllowAccept
		{
			get { return _allowAccept; }
			set
			{
				_allowAccept = value;
				UpdateAllowEditing();
			}
		}

		bool _allowAllocate;
		public bool AllowAllocate
		{
			get { return _allowAllocate; }
			set
			{
				_allowAllocate = value;
				UpdateAllowEditing();
			}
		}

		bool _allowEdit;
		public bool AllowEdit
		{
			get { return _allowEdit; }
			set
			{
				_allowEdit = value;
				UpdateAllowEditing();
			}
		}

		public IEnumerable<string>
		ColumnHeaders
		{
			get { return _grid.GetColumnCaptions(); }
		}

		public IEnumerable<string>
		Columns
		{
			get { return _grid.GetColumnNames(); }
		}

		public Dictionary<string, int>
		ColumnsWidth
		{
			get
			{
				// Reads WidthDisplay per column name; the setter writes WidthDisplay back for each
				// name given.
				return _grid.Cols.OfType<Column>().ToDictionary(col => col.Name, col => col.WidthDisplay);
			}
			set
			{
				foreach (var columnWidth in value)
				{
					_grid.Cols[columnWidth.Key].WidthDisplay = columnWidth.Value;
				}
			}
		}

		public IEnumerable<IMainAccount>
		ExpandedMainAccounts
		{
			get
			{
				// Stored values are strings, compared here against each grouping key's ToString.
				// Only main accounts that the supporter still groups can be returned.
				var expandedById = _storage.GetExpandedValues().ToList();

				return
				  from grouping in _viewSupporter.GetOpenItemBalancesGroupedByMainAccountAndSorted()
				  where expandedById.Contains(grouping.Key.ToString())
				  select grouping.Key;
			}
		}

		/// <summary>
		/// Must be set before Set is called, since Set resolves the payment setting from it.
		/// </summary>
		public
		IMandatoryClient MandatoryClient { get; set; }

		public bool Modified
		{
			get
			{
				// True when any balance is allocated and modified, any instruction is rejected, or
				// any balance is newly accepted. Each call queries the supporter afresh.
				return GetAllocated().Any()
				  || GetRejected().Any() || GetNewAccepted().Any();
			}
		}

		string _status;
		public string Status
		{
			get
			{
				return _status;
			}
			// Raises StatusChanged on every assignment, even when the text is unchanged, so
			// assigning an empty string also notifies listeners that a previous message is
			// cleared.
			private set
			{
				_status = value;
				OnStatusChanged();
			}
		}

		public event EventHandler StatusChanged;

		public
		string[] ToggableColumns
		{
			get
			{
				// The mandate columns are offered only when the payment setting defines mandates.
				// The result is ordered by each column's current grid index, so dragging columns
				// changes this order too.
				return
				   new string[] {
						"ColAccountTypeNumber",
						"ColAccountName",
						"ColAccountNumber",
						"ColClearing",
						"ColRemain",
						"ColPaymentDate",
						"ColPaymentAmount",
						"ColDiscountAmount",
						"ColDiscountPercent",
						"ColBankMandatoryClient",
						"ColBankAccount",
						"ColAllocated",
						"ColAccepted",
					}
				   .Union(_setting?.Mandates != null ? new string[]
						{
							"ColMandateNumber",
							"ColMandateName",
						} : new string[]{})
				   .OrderBy(column => _grid.Cols[column].Index)
				   .ToArray()
				;
			}
		}

		/**
		<summary>Bestimmt den Datensatz, der den aktuellen Inhalt der Tabellendarstellung hält.</summary>
		*/
		public
		OpenItemViewSupporter
		ViewSupporter
		{
			get { return _viewSupporter; }
		}

		public 
		string[] VisibleColumns
		{
			get
			{
				return _grid.GetVisibleColumnNames().ToArray();
			}
			set
			{
				// Passes ToggableColumns to the grid helper as the set of columns it may change,
				// then raises VisibleColumnsChanged.
				_grid.SetVisibleColumnsByName(value, ToggableColumns);
				OnVisibleColumnsChanged();
			}
		}

		public event EventHandler
		ToggleableColumnsChanged, VisibleColumnsChanged;

		public
		int WidthColumnAccountName
		{
			get
			{
				// Uses Width, not WidthDisplay as ColumnsWidth does. Resizing this column or the
				// account number column raises PropertyChanged through Grid_AfterResizeColumn.
				return _grid.Cols["ColAccountName"].Width;
			}
			set
			{
				_grid.Cols["ColAccountName"].Width = value;
			}
		}

		public
		int WidthColumnAccountNumber
		{
			get
			{
				return _grid.Cols["ColAccountNumber"].Width;
			}
			set
			{
				_grid.Cols["ColAccountNumber"].Width = value;
			}
		}

		public void
		Accept(List<Instruction> instructions)
		{
			// Accepts every balance row whose instruction is in the given list and which is not
			// yet accepted; rows without an instruction are skipped. Unlike the menu commands,
			// this path does not run TestAllowAccept.
			foreach (var balanceRow in GetBalanceRows())
			{
				var data = (RowArgsBalance)balanceRow.UserData;
				var unAccepted = data.Instruction != null && (instructions.Contains(data.Instruction)) && !IsAccepted(balanceRow);
				if (unAccepted)
				{
					Accept(balanceRow);
				}
			}
			// Runs once after the loop, even when no row matched.
			OnChanged();
		}

		/// <summary>
		/// These queries read the supporter's stored row data, so they reflect whatever the Process
		/// methods have already written into the RowArgsBalance objects.
		/// </summary>
		public List<RowArgsBalance>
		GetAccepted()
		{
			return _viewSupporter.GetAcceptedOpenItemBalanceData();
		}

		public List<RowArgsBalance>
		GetNewAccepted()
		{
		  return _viewSupporter.GetNewAcceptedOpenItemBalanceData();
		}

		public List<RowArgsBalance>
		GetAllocated()
		{
			return _viewSupporter.GetAllocatedAndModifiedOpenItemBalanceData();
		}

		public string
		GetCaption(string columnName)
		{
			return _grid.GetCaption(columnName);
		}

		public List<Instruction>
		GetRejected()
		{
			return _viewSupporter.GetRejected();
		}

		public List<RowArgsBalance>
		GetShown()
		{
			// Reads straight from the grid rather than from the supporter. Only balance rows carry
			// a RowArgsBalance, so main-account and term rows drop out of the type filter, while
			// hidden and collapsed balance rows are still included.
			return _grid.Rows.Cast<Row>()
				.Where(r => r.UserData != null).Select(r => r.UserData).OfType<RowArgsBalance>().ToList()
			;
		}

		public void
		Reset()
		{
			// Drops all view data by replacing the supporter, then truncates the grid to its
			// header rows and clears the row maps.
			_viewSupporter = new OpenItemViewSupporter();
			ResetGrid();
		}

		public bool
		Search(string text)
		{
			return _grid.Search(text);
		}

		public void
		Set(OpenItemViewSupporter viewSupporter)
		{
			// Reset runs before the new supporter is stored. The setting is then resolved through
			// ViewSupporter, which is already the new instance, and must exist before
			// UpdateMandateColumns and UpdateGrid run.
			Condition.ArgumentIsNotNull(viewSupporter, nameof(viewSupporter));

			Reset();

			_viewSupporter = viewSupporter;
			
			// With no MandatoryClient the setting stays null, which leaves the mandate columns
			// untouched and makes allocation and acceptance impossible.
			_setting = MandatoryClient == null ? (PaymentSetting)null : ViewSupporter.GetPaymentSetting(this.MandatoryClient);
			UpdateMandateColumns();

			UpdateGrid();
		}

		public void
		SetAllocatedUptoDateSkipExistingInstructions()
		{
			// Targets balance rows that have no instruction, are not allocated, and whose date is
			// before tomorrow. A row dated today therefore qualifies, and one dated tomorrow does
			// not.
			foreach (var balanceRow in GetBalanceRows()
				.Select(row => new { row, rowArgs = (RowArgsBalance)row.UserData })
				.Where(a => a.rowArgs.Instruction == null && !a.rowArgs.Allocated && a.rowArgs.Date < DateTime.Today.AddDays(1))
				.Select(a => a.row)
			)
			{
				// The cell is set first because ProcessAllocated reads the box back and runs the
				// same checks as a user click. A refused row is rolled back, and Status keeps the
				// last refusal message.
				balanceRow["ColAllocated"] = true;
				ProcessAllocated(balanceRow);
			}
			OnChanged();
		}

		public void
		UncheckAllAllocated(bool includeAccepted)
		{
			// Accepted rows are kept unless includeAccepted is set. A balance row passed to
			// ProcessAllocated ends up unchecked whether TestAllowAllocate passes or refuses,
			// because a refusal also goes through ProcessAllocated(row, false), which withdraws
			// acceptance through SetNotAccepted.
			foreach (var balanceRow in GetBalanceRows()
				.Select(row => new { row, rowArgs = (RowArgsBalance)row.UserData })
				.Where(a => a.rowArgs.Allocated)
				.Select(a => a.row)
			)
			{
				if (!((RowArgsBalance)balanceRow.UserData).Accepted || includeAccepted)
				{
					balanceRow["ColAllocated"] = false;
					ProcessAllocated(balanceRow);
				}
			}
			OnChanged();
		}

		public void
		UpdateBalances(IMainAccount mainAccount, SimpleBalance[] balances)
		{
			// Every balance must belong to mainAccount. The check maps each balance to its open
			// item and compares MainAccount with ==, which is reference equality for interface
			// types.
			Condition.ArgumentIsNotNull(mainAccount, nameof(mainAccount));
			Condition.ArgumentIsNotNull(balances, "newBalances");
			Condition.ArgumentIs(balances, balance =>
				balance.Select(OpenItemViewSupporter.GetOpenItem).All(openItem => openItem.MainAccount == mainAccount),
				"newBalances", ""
			);

			// Accounts hidden for a missing bank contact are left untouched, both in the supporter
			// and in the grid.
			if (!_viewSupporter.IsVisibleWhenMissingBankContact(mainAccount))
				return;

			// The old balances are removed before the new ones are added, so the account's set is
			// replaced rather than merged. RebuildRows then re-creates its rows at the same
			// position.
			_viewSupporter.RemoveBalancesForOpenItemsOf(mainAccount);
			_viewSupporter.AddOpenItemBalances(balances);

			RebuildRows(mainAccount);
			// Context is refreshed because the selected row may have been among those rebuilt.
			UpdateContext();
			OnChanged();
		}

		public void
		UpdateGrid()
		{
			// BeginUpdate and EndUpdate bracket the whole rebuild, so the grid repaints once. Rows
			// are re-registered in _storage while they are built.
			_grid.BeginUpdate();

			ResetGrid();
			// Reset before rebuilding, since the rebuild adds a new RowArgs for each term row
			// through FillTerm.
			_viewSupporter.ResetTermOfPaymentData();

			foreach (var grouping in _viewSupporter.GetOpenItemBalancesGroupedByMainAccountAndSorted())
			{
				BuildRowsForMainAccount(grouping.Key, grouping);
			}

			// Expansion is restored only after all rows exist, because the storage works with row
			// indices. SetExpandedIfAllocatedOrAccepted can then open more accounts but never
			// collapses one.
			RestoreSettings();
			SetExpandedIfAllocatedOrAccepted();

			_grid.EndUpdate();
			OnChanged();
		}

		/// <summary>
		/// Expands a main account that has allocated balances while only allocated items are shown,
		/// or accepted balances while only accepted items are shown. With neither filter on,
		/// nothing changes.
		/// </summary>
		void
		SetExpandedIfAllocatedOrAccepted()
		{
			// Nach einem Update alle Konten öffnen, in denen es allozierte Posten gibt UND wenn der Hide-Others-Button aktiv ist
			foreach (Row mainAccountRow in _grid.Rows.OfType<Row>().Where(IsMainAccountRow))
			{
				var mainAccount = (IMainAccount)mainAccountRow.UserData;
				if (_viewSupporter.GetAllocatedOpenItemBalanceData().Any(a => a.MainAccount == mainAccount)
					&& _viewSupporter.OnlyAllocatedVisible)
				{
					mainAccountRow.Node.Expanded = true;
				}
				if (_viewSupporter.GetAcceptedOpenItemBalanceData().Any(a => a.MainAccount == mainAccount)
					&& _viewSupporter.OnlyAcceptedVisible)
				{
					mainAccountRow.Node.Expanded = true;
				}
			}
		}

		public void
		UpdateGridProcessShowOnlyAllocated()
		{
			// Wenn der Button Alle anzeigen gedrückt wird, muss man hier wieder alle Konten anzeigen
			// auch die die vorher ausgefiltert wurden mit dem Button Nur ausgewählt einblenden
			// ansonsten gibt es Fehler beim Nachvollziehen ob alles richtig eingegebenw wurde
			_grid.BeginUpdate();
			// Walks the rows in display order and relies on the tree layout. A main-account row
			// sets the carried flag from its own visibility, each balance row then sets its own
			// visibility from the supporter and overwrites the flag, and term rows copy the flag,
			// so terms follow their balance.
			var rows = _grid.Rows;
			bool mainRowWasVisible = true;
			for (int index = 0; index < rows.Count; index++)
			{
				// index + 1 > Fixed is the same as index >= Fixed, which skips the two header
				// rows.
				if (index + 1 > _grid.Rows.Fixed)
				{
					Row row = rows[index];
					
					if (IsMainAccountRow(row))
					{
						var mainAccount = (IMainAccount)row.UserData;
						mainRowWasVisible = _viewSupporter.IsVisible(mainAccount); // gesperrtes Konto?
						row.Visible = mainRowWasVisible;
					}
					else if (IsBalanceRow(row))
					{
						var balance = ((RowArgsBalance)row.UserData).Balance;
						row.Visible = _viewSupporter.IsVisible(balance);
						mainRowWasVisible = row.Visible;
					}
					else if (!IsBalanceRow(row))
					{
						// Termin-Zeile
						row.Visible = mainRowWasVisible;
					}
				}
			}
			_grid.EndUpdate();
		}

		public void
		UpdateInstruction(Instruction instruction)
		{
			// Registers the instruction with the supporter, then rebuilds its main account from
			// the supporter's current balances. BuildRowsForBalance can then find the new
			// instruction when it looks up an untransmitted one.
			Condition.ArgumentIsNotNull(instruction, nameof(instruction));

			_viewSupporter.Add(new[] { instruction });

			var mainAccount = instruction.OpenItem.MainAccount;

			UpdateBalances(mainAccount, _viewSupporter.GetOpenItemBalances(mainAccount).ToArray());
		}

		void
		Accept(Row[] candidates)
		{
			// Only candidates that pass TestAllowAccept are accepted. The accepted and candidate
			// counts then pick the status text; for example, 3 accepted out of 5 candidates gives
			// the refusal message with 3 and 5.
			var accepted = 0;
			foreach (var row in candidates.Where(TestAllowAccept))
			{
				Accept(row);
				accepted++;
			}
			UpdateStatusAfterAcceptProcessed(candidates.Length, accepted);
			OnChanged();
		}

		/// <summary>
		/// Sets both the cell and the row data without any validation; callers decide whether
		/// acceptance is allowed. The row's UserData must be a RowArgsBalance, so only balance rows
		/// may be passed.
		/// </summary>
		static
		void Accept(Row openItemRow)
		{
			openItemRow["ColAccepted"] = true;
			((RowArgsBalance)openItemRow.UserData).Accepted = true;
		}

		void
		AcceptAllAllocated()
		{
			// Candidates are allocated balance rows that are not yet accepted, read from the
			// checkbox cells rather than from the row data.
			var allocated = GetBalanceRows()
				.Where(r => IsAllocated(r) && !IsAccepted(r))
				.ToArray()
			;
			Accept(allocated);
		}

		void
		AcceptVisibleAllocated()
		{
			// Same as AcceptAllAllocated, but the supporter must also consider the balance
			// visible; the grid row's own Visible flag is not consulted.
			var allocatedAndVisible = GetBalanceRows()
				.Where(r => _viewSupporter.IsVisible(((RowArgsBalance)r.UserData).Balance) && IsAllocated(r) && !IsAccepted(r))
				.ToArray()
			;
			Accept(allocatedAndVisible);
		}

		Row
		AddTerm(Row rowOpenItem, IOpenItemAccount openItem, DateTime date,
		  decimal subtotal, decimal clearing, decimal paying, CellStyle style)
		{
			// Appends the term as the last child of the balance row, so terms appear in the order
			// they are added.
			var leaf = rowOpenItem.Node.AddNode(NodeTypeEnum.LastChild, null).Row;
			leaf.IsNode = true;
			leaf["ColAllocated"] = false; // auf false, weil das nicht durch die Paint-Events ausgelöst wird
			FillTerm(leaf, openItem, date, subtotal, clearing, paying, style);

			return leaf;
		}

		void
		ApplyColumnOrdering()
		{
			// Columns missing from the saved list get an IndexOf of -1 and so sort before all
			// saved ones, keeping their relative order. For example, a saved list B, A with
			// columns A, B, C yields C, B, A.
			if (Settings.Default.OpenItemGridColumnOrdering != null && Settings.Default.OpenItemGridColumnOrdering.Count > 0)
			{
				var columnsToOrder = _grid.Cols.Cast<Column>().OrderBy(c => Settings.Default.OpenItemGridColumnOrdering.IndexOf(c.Name)).ToArray();
				for (int i = 0; i < columnsToOrder.Length; i++)
				{
					if (columnsToOrder[i].Index != i)
					{
						// Moving from left to right works because each earlier slot is already
						// final when a later column is moved into place.
						columnsToOrder[i].Move(i);
					}
				}
			}
		}

		Row
		BuildRowForBalance(SimpleBalance balance, bool openItemHighLighted)
		{
			// Adds the level-1 node under the main account's row, so _rows must already hold that
			// account. BuildRowsForMainAccount ensures this by creating the parent row first.
			var openItem = OpenItemViewSupporter.GetOpenItem(balance);
			var mandate = _viewSupporter.GetMandate(balance);
			var mainAccount = openItem.MainAccount;

			var rowBalance = _rows[mainAccount].Node.AddNode(NodeTypeEnum.LastChild, null).Row;
			rowBalance.IsNode = true;
			rowBalance.Style =
			openItemHighLighted ?
				_grid.Styles["OpenItemHighlighted"] : _grid.Styles["OpenItem"]
			;

			// neue Spalten gleich am Beginn, sonst bleibt UserData leer
			rowBalance["ColAccountTypeNumber"] = openItem.Type.Number;
			rowBalance["ColAccountTypeName"] = openItem.Type.Name;
			rowBalance["ColAccountNumber"] = openItem.Number;
			rowBalance["ColAccountName"] = openItem.Name;

			// The mandate cells stay empty when the balance has no mandate.
			if (mandate != null)
			{
				rowBalance["ColMandateNumber"] = mandate.Number;
				rowBalance["ColMandateName"] = mandate.Name;
			}

			rowBalance["ColAllocated"] = false; // auf false, weil das nicht durch die Paint-Events ausgelöst wird
			rowBalance["ColAccepted"] = false; // auf false, weil das nicht durch die Paint-Events ausgelöst wird

			return rowBalance;
		}

		Row
		BuildRowForMainAccount(IMainAccount mainAccount, int index)
		{
			// The index is the end of the grid for a full build, or the old position for
			// RebuildRows. Adding to _rows throws on a duplicate key if the same account is built
			// twice without being removed.
			var row = _grid.Rows.Insert(index);
			row.IsNode = true;
			row.Style = _grid.Styles["Account"];
			// When UpdateStyleToHighlighted returns true, only the cells from account number
			// through account name get the highlighted style.
			if (_viewSupporter.UpdateStyleToHighlighted(mainAccount))
			{
				var cellRangeName = _grid.GetCellRange(row.Index, _grid.Cols["ColAccountNumber"].Index, row.Index, _grid.Cols["ColAccountName"].Index);
				cellRangeName.Style = _grid.Styles["AccountHighlighted"];
			}

			// neue Spalten gleich am Beginn, sonst bleibt UserData leer
			row["ColAccountTypeNumber"] = ((IAccount)mainAccount).Type.Number;
			row["ColAccountTypeName"] = ((IAccount)mainAccount).Type.Name;
			row["ColAccountNumber"] = mainAccount.Number;
			row["ColAccountName"] = mainAccount.Name;

			// IsMainAccountRow and UpdateContext recognise this row by the IMainAccount in its
			// UserData.
			row.UserData = mainAccount;
			_rows.Add(mainAccount, row);
			// Registered by its invariant-culture id together with its current row index, which
			// later expand and collapse events refer to.
			_storage.Add(mainAccount.Id.ToString(CultureInfo.InvariantCulture), row.Index);

			return row;
		}

		Row
		BuildRowForTermStandard(IOpenItemAccount openItem, Row rowOpenItem, decimal amount, CellStyle style)
		{
			// The local named clearing is passed as paying, while the full amount goes in as
			// clearing. For example, amount 1000 with a 2 percent term gives clearing 1000 and
			// paying 980. decimal.Round rounds midpoints to even, so amount 6.25 at 2 percent
			// gives a discount of 0.12 and paying 6.13.
			var term = openItem.GetCurrentTerm();
			// With no current term, the date is TermsStart itself and no discount is taken.
			var date = openItem.TermsStart.AddDays(term?.Days ?? 0);
			var subtotal = amount;
			var clearing = amount - (term != null ? decimal.Round((amount / 100) * term.Percent, 2) : 0);

			return AddTerm(rowOpenItem, openItem, date, subtotal, amount, clearing, style);
		}

		void
		BuildRowsForBalance(SimpleBalance balance)
		{
			// Builds the balance row and all of its term rows, then picks the term row (rowLookup)
			// the balance mirrors. With an instruction, the last exact match in build order wins:
			// future terms, then the standard term, then past terms. Without an instruction, the
			// standard term is used.
			var openItem = OpenItemViewSupporter.GetOpenItem(balance);
			var amount = balance.Amount;
			// A balance that contains this source marker is drawn highlighted, and all of its term
			// rows then share that style.
			var openItemHighLighted = balance.ContainsSource("B319EBBE-3DCD-4C6A-A28E-EE6227B621D0");

			var rowBalance = BuildRowForBalance(balance, openItemHighLighted);

			// zeilenabhängige Felder

			CellStyle styleLookup, styleStandard, styleTermFuture;
			if (openItemHighLighted)
			{
				styleLookup = _grid.Styles["OpenItemHighlighted"];
				styleStandard = _grid.Styles["OpenItemHighlighted"];
				styleTermFuture = _grid.Styles["OpenItemHighlighted"];
			}
			else
			{
				// Without highlighting, overdue terms use the Overdue style, while otherwise
				// lookup terms use Expired and the standard term uses Next. The rows built from
				// termsInPast are given styleTermFuture.
				styleLookup = openItem.TermsOverdue ? _grid.Styles["Overdue"] : _grid.Styles["Expired"];
				styleStandard = openItem.TermsOverdue ? _grid.Styles["Overdue"] : _grid.Styles["Next"];
				styleTermFuture = _grid.Styles["Future"];
			}

			// Ist-Termine erzeugen

			var termsInFuture = openItem.GetTerms(true, false, false);
			var termsInPast = openItem.GetTerms(false, false, true);

			// An instruction is used here only while it is not yet transmitted. Its date, clearing
			// and paying must equal a term row's values exactly for that row to be selected.
			var instruction = _viewSupporter.GetInstructionIfNotTransmitted(balance);

			var rowLookup = BuildRowsForTerms(openItem, rowBalance, termsInFuture, amount, styleLookup, instruction);
			Row rowStandard = null; // suche Zeile mit Standardtermin

			// The standard term row is built only when HasBalance is true.
			if (balance.HasBalance)
			{
				rowStandard = BuildRowForTermStandard(openItem, rowBalance, amount, styleStandard);

				if (instruction == null || FitsInstruction(rowStandard, instruction))
					rowLookup = rowStandard;
			}

			rowLookup = BuildRowsForTerms(openItem, rowBalance, termsInPast, amount, styleTermFuture, instruction) ?? rowLookup;

			// If the instruction matches no generated term, an extra User-styled term row is added
			// from the instruction's own figures, so the balance still has a row to point at.
			if (instruction != null && rowLookup == null)
				rowLookup = AddTerm(rowBalance, openItem, instruction.Date, amount, instruction.Clearing, instruction.Paying, _grid.Styles["User"]);

			var rowArgsLookup = (RowArgs)rowLookup.UserData;

			// When the supporter already holds data for this balance, that RowArgsBalance is
			// reused and only relinked to the new rows. Otherwise a new one is created from the
			// lookup term's figures.
			if (_viewSupporter.HasBalanceData(balance))
			{
				FillRowBalance(rowBalance, balance, rowLookup, rowStandard ?? rowLookup);
			}
			else
			{
				FillRowBalance(rowBalance, balance, rowArgsLookup.Date, amount,
					rowArgsLookup.Clearing, rowArgsLookup.Paying, rowArgsLookup.Style,
					rowLookup, rowStandard ?? rowLookup, instruction
				);
			}

			// Deshalb hier nachträglich allozieren
			var rowArgsBalance = _viewSupporter.GetReferenceToBalanceData(balance);
			// The lookup term's box is ticked only if an instruction exists, still matches that
			// row exactly, and the balance data is allocated.
			rowLookup["ColAllocated"] = instruction != null && FitsInstruction(rowLookup, instruction) && rowArgsBalance.Allocated;

			// A balance with an instruction, or with fewer than two term rows, starts collapsed.
			// For example, a balance with only its standard term is collapsed.
			rowBalance.Node.Collapsed = instruction != null || rowBalance.Node.Children < 2;
		}

		void
		BuildRowsForMainAccount(IMainAccount mainAccount,
		  IEnumerable<SimpleBalance> openItemBalances)
		{
			BuildRowsForMainAccount(mainAccount, openItemBalances, _grid.Rows.Count);
		}

		void
		BuildRowsForMainAccount(IMainAccount mainAccount,
		  IEnumerable<SimpleBalance> openItemBalances, int index)
		{
			// Nothing is built, not even the account row, when the account is hidden for a missing
			// bank contact or none of its balances is visible.
			if (!_viewSupporter.IsVisibleWhenMissingBankContact(mainAccount))
				return;

			var visibleBalances = _viewSupporter.GetVisibleBalances(openItemBalances).ToArray();
			var any = visibleBalances.Any();

			if (any)
			{
				var row = BuildRowForMainAccount(mainAccount, index);

				// The subtotal is the signed sum of the visible balances: its sign picks the debit
				// or credit abbreviation and its magnitude is shown. For example, 300 and -500 sum
				// to -200, shown as 200 with the credit abbreviation; zero counts as debit.
				var subtotal = visibleBalances.Sum(b => b.Amount);
				row["ColSide"] = subtotal >= 0 ? Lib.Properties.Resources.AbbrDebit : Lib.Properties.Resources.AbbrCredit;
				row["ColSubtotal"] = ToString(Math.Abs(subtotal));

				foreach (var balance in visibleBalances)
					BuildRowsForBalance(balance);
			}
		}

		Row
		BuildRowsForTerms(IOpenItemAccount openItem, Row rowOpenItem, IEnumerable<TermOfPayment> terms,
		  decimal amount, CellStyle style, Instruction instruction)
		{
			// Adds one term row per term in ascending order of days and returns the last row
			// matching the instruction, or null. Each row gets clearing equal to the amount and
			// paying equal to the amount less the rounded discount; for example, 500 at 3 percent
			// gives paying 485.
			Row instructionRow = null;

			foreach (var term in terms.OrderBy(t => t.Days))
			{
				var date = openItem.TermsStart.AddDays(term.Days);
				var subtotal = amount;
				var clearing = amount - decimal.Round((amount / 100) * term.Percent, 2);

				var termRow = AddTerm(rowOpenItem, openItem, date, amount, amount, clearing, style);
				if (instruction != null && FitsInstruction(termRow, instruction))
					instructionRow = termRow;
			}

			return instructionRow;
		}

		static
		string ComboListForBanks(Contact link)
		{
			// Without a contact, or with no bank contacts, returns an empty list. Otherwise it
			// returns a leading pipe followed by the bank contact texts joined through Concat with
			// a pipe.
			if (link == null)
			{
				return string.Empty;
			}
			var banks = link.BankContacts;
			if (!banks.Any())
			{
				return string.Empty;
			}

			// The entries are each BankContact's ToString, which ProcessBankAccount later matches
			// against the chosen text.
			return "|" + banks.Select(b => b.ToString()).Concat("|");
		}

		static
		string ComboListForBanks(IEnumerable<BankingAccount> bankingAccounts)
		{
			// Uses ToStringRpic for the account texts, which ProcessBankClient matches against
			// when the user picks an entry.
			return "|" + bankingAccounts.Select(b => b.Account.ToStringRpic()).Concat("|");
		}

		void
		FillRowBalance(Row rowBalance, SimpleBalance balance, Row rowLookup, Row rowStandard)
		{
			// Reuses the supporter's stored RowArgsBalance, so edits, allocation and acceptance
			// survive a rebuild. The cells are filled from that data, not from the lookup row, and
			// only Lookup and Standard are repointed at the new term rows.
			var args = _viewSupporter.GetReferenceToBalanceData(balance); // aus internem Datenbestand ziehen

			UpdateTerm(rowBalance, args);
			rowBalance["ColBankMandatoryClient"] = args.Source;
			rowBalance["ColBankAccount"] = args.Target;

			rowBalance["ColAllocated"] = args.Allocated;
			rowBalance["ColAccepted"] = args.Accepted;

			// UpdateTerm is given args explicitly, so it does not depend on UserData, which is
			// only set here.
			rowBalance.UserData = args;

			// Zeigt normalerweise auf Standard-Terminzeile
			args.Lookup = rowLookup;
			args.Standard = rowStandard;
		}

		void
		FillRowBalance(Row rowBalance, SimpleBalance balance, DateTime date,
		  decimal subtotal, decimal clearing, decimal paying, CellStyle style,
		  Row lookup, Row standard, Instruction instruction)
		{
			// Wird auch bei geladenen Datenbeständen benutzt; hier kein Rückgriff auf den Datenbestand,
			// da noch nicht gesichert ; deswegen neue Instanz danach Daten holen

			var args = new RowArgsBalance();
			// Registers a new RowArgsBalance for a balance seen for the first time. The target
			// bank comes from the instruction if there is one, otherwise from the contact's main
			// bank contact; without either, Target stays unset.
			_viewSupporter.Add(args);

			var corresponding = _viewSupporter.GetContact(balance);
			var bankingAccounts = _viewSupporter.BankingAccounts.ToList();

			args.Balance = balance;
			args.Subtotal = subtotal;
			args.Date = date;
			args.Clearing = clearing;
			args.Paying = paying;
			args.Corresponding = corresponding;

			if (instruction != null)
				args.Target = instruction.Target;
			else if (corresponding != null)
				args.Target = GetBankAccount(corresponding);

			args.BankingAccounts = bankingAccounts;

			// Without an instruction, the source is the first banking account in OrderByDefault
			// then ThenByNumber order.
			args.Source = instruction != null ? instruction.Source :
				bankingAccounts.OrderByDefault().ThenByNumber().FirstOrDefault().GetIfNotNull(ba => ba.Account);

			args.Style = style;
			args.Lookup = lookup;
			args.Standard = standard;
			// A loaded instruction counts as allocated, and as accepted when it is already
			// ReadyToExecute. With no instruction, both flags start false.
			args.Allocated = instruction != null;
			args.Accepted = instruction == null ? false : instruction.ReadyToExecute;
			args.Instruction = instruction;

			rowBalance.UserData = args;

			UpdateTerm(rowBalance, args);
			rowBalance["ColBankMandatoryClient"] = args.Source;
			rowBalance["ColBankAccount"] = args.Target;

			rowBalance["ColAllocated"] = args.Allocated;
			rowBalance["ColAccepted"] = args.Accepted;
		}

		void
		FillTerm(Row rowTerm, IOpenItemAccount openItem, DateTime date,
		  decimal subtotal, decimal clearing, decimal paying, CellStyle style)
		{
			// Each term row gets its own RowArgs, which is registered with the supporter and
			// stored in UserData before UpdateTerm writes the cells.
			var args = new RowArgs
			{
				OpenItem = openItem,
				Date = date,
				Subtotal = subtotal,
				Clearing = clearing,
				Paying = paying,
				Style = style
			};
			rowTerm.UserData = args;

			_viewSupporter.Add(args);

			UpdateTerm(rowTerm, args);
		}

		static
		bool FitsInstruction(Row rowTerm, Instruction instruction)
		{
			// Uses exact equality on date, clearing and paying. For example, a term with paying
			// 980 does not fit an instruction with paying 980.01.
			var rowArgs = (RowArgs)rowTerm.UserData;
			return
				rowArgs.Date == instruction.Date && rowArgs.Clearing == instruction.Clearing
					&& rowArgs.Paying == instruction.Paying;
		}

		IEnumerable<Row>
		GetBalanceRows()
		{
			// Filters lazily on each enumeration, so the result reflects the grid at that moment,
			// including hidden and collapsed rows.
			return
			  from row in _grid.Rows.Cast<Row>().Skip(_grid.Rows.Fixed)
			  where IsBalanceRow(row)
			  select row;
		}

		static
		BankContact GetBankAccount(Contact contact)
		{
			return contact.MainBankContact;
		}

		static
		IOpenItemAccount GetOpenItem(SimpleBalance balance)
		{
			// The cast throws if the balance's account is not an IOpenItemAccount.
			return (IOpenItemAccount)balance.Account;
		}

		static
		IOpenItemAccount GetOpenItem(Row row)
		{
			return GetOpenItem(((RowArgsBalance)row.UserData).Balance);
		}

		int
		GetRowIndex(IMainAccount mainAccount)
		{
			// Throws KeyNotFoundException for an account that is not displayed; RebuildRows checks
			// IsDisplayed first.
			return _rows[mainAccount].Index;
		}

		/// <summary>
		/// Returns the signed stored value for the four editable amount columns so ProcessDecimal
		/// can compare it with the parsed input. Any other column name throws.
		/// </summary>
		static
		decimal GetValue(RowArgsBalance args, string colName)
		{
			switch (colName)
			{
				case "ColClearing": return args.Clearing;
				case "ColPaymentAmount": return args.Paying;
				case "ColRemain": return args.Remain;
				case "ColDiscountAmount": return args.Discount;
			}
			throw new ArgumentException($"Unerwarteter Spaltenname: {colName}");
		}

		void Grid_AfterCollapse(object sender, RowColEventArgs e)
		{
			try
			{
				// The handler looks at whether the node ended up expanded or collapsed and records
				// that state; only main-account rows are tracked.
				if (e.Row >= _grid.Rows.Fixed && e.Row <= _grid.Rows.Count)
				{
					var row = _grid.Rows[e.Row];
					if (row.Node.Expanded)
					{
						// erst AfterExpand braucht Daten
						if (row.UserData is IMainAccount)
						{
							_storage.Expand(e.Row);
						}
					}
					else
					{
						// das kann sofort von AfterCollapse bedient werden
						if (row.UserData is IMainAccount)
						{
							_storage.Collapse(e.Row);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are only written to the trace and are not rethrown.
				Trace.WriteLine(ex);
			}
		}

		void Grid_AfterDragColumn(object sender, DragRowColEventArgs e)
		{
			// Persists the new column order to user settings after every drag.
			SaveColumnOrdering();
		}

		void Grid_AfterEdit(object sender, RowColEventArgs e)
		{
			// Each Process handler works on the current grid row. Columns without a case do
			// nothing, and OnChanged runs after every edit.
			switch (_grid.Cols[e.Col].Name)
			{
				/** sollte theoretisch nicht (mehr) vorkommen, da alle editierbaren Felder für jedes
					Update einen eigenen Rutine contain */
				default: break;
				case "ColClearing": ProcessClearing(); break;
				case "ColPaymentDate": ProcessPaymentDate(); break;
				case "ColPaymentAmount": ProcessPaying(); break;
				case "ColDiscountAmount": ProcessDiscount(); break;
				case "ColRemain": ProcessRemain(); break;
				case "ColDiscountPercent": ProcessPercent(); break;
				case "ColBankMandatoryClient": ProcessBankClient(); break;
				case "ColBankAccount": ProcessBankAccount(); break;
				case "ColAllocated": ProcessAllocated(); break;
				case "ColAccepted": ProcessAccepted(); break;
			}
			OnChanged();
		}

		void Grid_AfterResizeColumn(object sender, RowColEventArgs e)
		{
			switch (_grid.Cols[e.Col].Name)
			{
				case "ColAccountNumber": OnPropertyChanged(nameof(WidthColumnAccountNumber)); break;
				case "ColAccountName": OnPropertyChanged(nameof(WidthColumnAccountName)); break;
			}
		}

		void Grid_BeforeEdit(object sender, RowColEventArgs e)
		{
			// Before a balance row is edited, both bank combo lists are rebuilt for that row.
			// Source accounts are limited to those of the balance's mandatory client, and targets
			// come from the corresponding contact. The lists belong to the column, so they must be
			// refreshed on each edit.
			var row = _grid.Rows[e.Row];
			if (row.IsNode && row.Node.Level == _ROW_NODE_LEVEL_BALANCE)
			{
				var args = (RowArgsBalance)row.UserData;

				_grid.Cols["ColBankMandatoryClient"].ComboList =
					ComboListForBanks(args.BankingAccounts.Where(a => a.Account.MandatoryClient == args.Balance.MandatoryClient));

				_grid.Cols["ColBankAccount"].ComboList =
					ComboListForBanks(args.Corresponding);
			}
		}

		void
		Grid_BeforeSort(object sender, SortColEventArgs e)
		{
			// Only the name and number columns sort, and they do so by setting the supporter's
			// sort function and rebuilding, not by letting the grid reorder rows. Other columns
			// cancel the sort, yet UpdateGrid still runs.
			if (e.Col == _grid.Cols["ColAccountName"].Index)
			{
				_viewSupporter.SortFunction =
				  grouping => grouping.Key.Name;
			}
			else if (e.Col == _grid.Cols["ColAccountNumber"].Index)
			{
				_viewSupporter.SortFunction =
				  g => g.Key.Number;
			}
			else
			{
				e.Cancel = true;
			}

			if (!e.Cancel)
			{
				_viewSupporter.ReverseSort = e.Order == SortFlags.Descending;
			}

			UpdateGrid();
		}

		void Grid_RowColChange(object sender, EventArgs e)
		{
			// Editability depends on the current row, so it is recomputed on every cell move,
			// together with the shared Context.
			UpdateAllowEditing();
			UpdateContext();
		}

		static
		bool IsAccepted(Row row)
		{
			// Convert.ToBoolean turns a null cell into false.
			return Convert.ToBoolean(row["ColAccepted"]);
		}

		static
		bool IsAllocated(Row row)
		{
			return Convert.ToBoolean(row["ColAllocated"]);
		}

		static
		bool IsBalanceRow(Row row)
		{
			// Both the level and the UserData type are required, so a level-1 row whose UserData
			// is not yet set does not count as a balance row.
			return row != null && row.IsNode && row.Node.Level == _ROW_NODE_LEVEL_BALANCE && row.UserData is RowArgsBalance;
		}

		bool
		IsDisplayed(IMainAccount mainAccount)
		{
			return _rows.ContainsKey(mainAccount);
		}

		static
		bool IsMainAccountRow(Row row)
		{
			return row != null && row.IsNode && row.Node.Level == _ROW_NODE_LEVEL_PARENT_ACCOUNT && row.UserData is IMainAccount;
		}

		static
		bool IsMandateCompletionPossible(RowArgsBalance userData)
		{
			return !userData.Allocated
				&& !userData.Mandate.IsNotNull() // existiert schon ein Mandat, dann hat es eine Bank, die nicht kopiert werden darf
				&& userData.Side == AccountingSide.Debit; // keine Zahlungen ohne Mandat=Bank
		}

		void
		OnStatusChanged()
		{
			StatusChanged?.Invoke(this, EventArgs.Empty);
		}

		void
		OnToggleableColumnsChanged()
		{
			ToggleableColumnsChanged?.Invoke(this, EventArgs.Empty);
		}

		void
		OnVisibleColumnsChanged()
		{
			VisibleColumnsChanged?.Invoke(this, EventArgs.Empty);
		}

		void
		ProcessAccepted(Row row)
		{
			// Reads the box just changed. Ticking is vetoed through TestAllowAccept for the
			// current grid row, in which case the cell is reset (false on balance rows, null
			// otherwise) and the reason goes to Status. Unticking is never vetoed.
			var check = IsAccepted(row);
			string message;

			if (check && !TestAllowAccept(out message))
			{
				row["ColAccepted"] = row.Node.Level == _ROW_NODE_LEVEL_BALANCE ? false : (bool?)null;
				Status = message;
			}
			else
			{
				Status = string.Empty;
				var args = (RowArgsBalance)row.UserData;
				args.Accepted = check;
			}
		}

		void
		ProcessAccepted()
		{
			ProcessAccepted(_grid.Rows[_grid.Row]);
		}

		void
		ProcessAllocated(Row row, bool check)
		{
			// Keeps the balance row, its Lookup term and the term boxes in step. For a term row,
			// the parent balance row holds the RowArgsBalance; for a balance row, check is applied
			// to the row and its Lookup term. Both paths end in UpdateBalanceRow, which copies the
			// Lookup term's figures and box onto the balance row.
			var isTermRow = row.Node.Level == _ROW_NODE_LEVEL_TERM_OF_PAYMENT;
			var isBalanceRow = row.Node.Level == _ROW_NODE_LEVEL_BALANCE;

			// alle anderen Beträge im selben OP ausschalten
			if (isTermRow)
			{
				// A term's Parent node is its balance row. The sibling walk starts at the first
				// sibling, so every other term under the same balance is reached.
				var rowTermStandard = row.Node.GetNode(NodeTypeEnum.Parent);
				var rowTermAdditional = row.Node.GetNode(NodeTypeEnum.FirstSibling)
					?? row.Node.GetNode(NodeTypeEnum.NextSibling);

				// Read from the current grid cell, which is the edited term when a click drives
				// this method.
				var allocatedBefore = Convert.ToBoolean(_grid[_grid.Row, "ColAllocated"]);

				// Ticking a term unticks every other term of that balance, so at most one term per
				// balance stays allocated. For example, ticking the second of three terms clears
				// the first and third.
				if (allocatedBefore)
				{
					// Jeden Ist-Termin durchgehen
					while (rowTermAdditional != null)
					{
						if (rowTermAdditional.Row.Index != row.Index)
						{
							// jeden anderen abschalten
							rowTermAdditional.Row["ColAllocated"] = false;
						}
						rowTermAdditional = rowTermAdditional.GetNode(NodeTypeEnum.NextSibling);
					}

					// The balance then points its Lookup at the ticked term, so its cells switch
					// to that term's date and amounts.
					if (check)
					{
						rowTermStandard.Row["ColAllocated"] = true;
						var userData = (RowArgsBalance)rowTermStandard.Row.UserData;
						userData.Lookup = row;
						userData.Allocated = true;
					}
					else
					{
						_grid[_grid.Row, "ColAllocated"] = false;
						// wenn man den angewählten Ist-Termin abwählt, soll nicht die gesamte Zeile deallolziiert werden
					}
				}
				else
				{
					// Unticking a term withdraws acceptance and allocation from the balance and
					// points Lookup back at the standard term row.
					if (IsAccepted(rowTermStandard.Row))
					{
						SetNotAccepted(rowTermStandard.Row);
					}
					rowTermStandard.Row["ColAllocated"] = false;

					var userData = (RowArgsBalance)rowTermStandard.Row.UserData;
					userData.Lookup = userData.Standard;
					userData.Allocated = false;
				}
				UpdateBalanceRow(rowTermStandard.Row);
			}
			else if (isBalanceRow) // row.Node.Level == _ROW_NODE_LEVEL_BALANCE
			{
				// Zahlungsanweisung nicht ausgewählt
				if (!check && IsAccepted(row))
				{
					SetNotAccepted(row);
				}

				var args = (RowArgsBalance)row.UserData;

				// With Lookup null, after a manual edit, only the balance data changes. Otherwise
				// the Lookup term's box follows check, and unticking points Lookup back at the
				// standard term.
				if (args.Lookup != null)
				{
					args.Lookup["ColAllocated"] = check;
					if (!check)
					{
						args.Lookup = args.Standard;
					}
				}
				args.Allocated = check;

				UpdateBalanceRow(row);
			}
		}

        void
        ProcessAllocated(Row row)
        {
            // Entry point for a box change on row. After TestAllowAllocate passes, the state to
            // apply is read back from the row's own cell and Status is cleared; a refusal puts its
            // message in Status instead.
            string message;

            if (!TestAllowAllocate(row, out message))
            {
                Status = message;
                // A refused allocation is rolled back by processing the row as unchecked; a term
                // row only gets its own cell restored from the balance data.
                if (row.Node.Level == _ROW_NODE_LEVEL_TERM_OF_PAYMENT)
                {
                    var balanceArgs = (RowArgsBalance)row.Node.GetNode(NodeTypeEnum.Parent).Row.UserData;
                    // The term's box is restored to ticked only if the balance is allocated and
                    // already looks up this very term.
                    row["ColAllocated"] = balanceArgs.Allocated && balanceArgs.Lookup == row;
                }
                else
                    ProcessAllocated(row, false);
            }
            else
            {
                Status = "";
                ProcessAllocated(row, Convert.ToBoolean(_grid[row.Index, "ColAllocated"]));
            }
        }

        void
        ProcessAllocated()
        {
            ProcessAllocated(_grid.Rows[_grid.Row]);
        }

		void
		ProcessBankAccount()
		{
			// Maps the text chosen in the combo back to a bank contact by comparing ToString
			// values, and the first match wins. No match clears Target, and without a
			// corresponding contact Target is kept. The cell is then rewritten from Target.
			var row = _grid.Rows[_grid.Row];
			var args = (RowArgsBalance)row.UserData;

			if (args.Corresponding != null)
			{
				args.Target = null;

				foreach (var bankContact in args.Corresponding.BankContacts)
					if (bankContact.ToString() == (string)row["ColBankAccount"])
					{
						args.Target = bankContact;
						break;
					}
			}

			row["ColBankAccount"] = args.Target?.ToString() ?? "";
		}

		void
		ProcessBankClient()
		{
			// Same mapping for the source, matching on ToStringRpic. The cell is then rewritten
			// with Source.ToString(), or emptied when nothing matched.
			var row = _grid.Rows[_grid.Row];
			var args = (RowArgsBalance)row.UserData;

			if (args.BankingAccounts != null)
			{
				args.Source = null;

				foreach (var b in args.BankingAccounts)
					if (b.Account.ToStringRpic() == (string)row["ColBankMandatoryClient"])
					{
						args.Source = b.Account;
						break;
					}
			}

			row["ColBankMandatoryClient"] = args.Source != null ? args.Source.ToString() : "";
		}

		void
		ProcessClearing()
		{
			ProcessDecimal("ColClearing");
		}

		void
		ProcessDecimal(string colName)
		{
			// Parses the typed absolute amount and gives it the balance's sign to compare with the
			// stored value. A changed, non-negative input detaches the balance from its term,
			// styles it User and lets AutoCompleteRowArgs recompute the related figures. For
			// example, on a credit balance with paying -980, typing 950 gives -950 and triggers
			// SetPaying(950).
			var row = _grid.Rows[_grid.Row];
			var args = (RowArgsBalance)row.UserData;
			var text = (string)row[colName];

			// Without an accounting unit, text that does not parse becomes 0 and is treated as an
			// input of 0.
			var absValue = ToDecimal(text);
			var value = args.Side == AccountingSide.Debit ? absValue : -absValue;

			if (GetValue(args, colName) != value && absValue >= 0)
			{
				args.Lookup = null;
				args.Style = _grid.Styles["User"];
				SetAbsValue(args, colName, absValue);
			}
			// Runs in every case, so rejected input such as a negative amount is replaced by the
			// stored figures.
			UpdateBalanceRow(row);
		}

		void
		ProcessDiscount()
		{
			ProcessDecimal("ColDiscountAmount");
		}

		void
		ProcessPaying()
		{
			ProcessDecimal("ColPaymentAmount");
		}

		void
		ProcessPaymentDate()
		{
			var row = _grid.Rows[_grid.Row];
			var args = (RowArgsBalance)row.UserData;
			var text = (string)row["ColPaymentDate"];

			DateTime date;
			// Only a parsable date that differs from the stored one is applied; otherwise the row
			// is not redisplayed.
			if (BellaZo.MelnoFen.Lib.Util.TryParse(text, out date) && args.Date != date)
			{
				args.Lookup = null;
				args.Style = _grid.Styles["User"];
				args.Date = date;
				UpdateBalanceRow(row);
			}
		}

		void
		ProcessPercent()
		{
			// Reads the current row and its data through grid helpers instead of _grid.Row.
			var row = _grid.GetCurrentRow();
			var args = _grid.GetCurrentUserData<RowArgsBalance>();
			var percent = Convert.ToDecimal(row["ColDiscountPercent"]);

			if (args.Percent != percent)
			{
				// A percentage outside 0 to 100 is not applied, but the row is still redisplayed,
				// so typing 120 brings back the old value.
				if (percent >= 0 && percent <= 100)
				{
					args.Lookup = null;
					args.Style = _grid.Styles["User"];
					AutoCompleteRowArgs.SetPercent(percent, args);
				}
				UpdateBalanceRow(row);
			}
		}

		void
		ProcessRemain()
		{
			ProcessDecimal("ColRemain");
		}

		void
		RebuildRows(IMainAccount mainAccount)
		{
			// Rebuilds one main account at its old row index if it is shown, otherwise appends it.
			// RemoveRows also clears the supporter's user-input state for that account before the
			// rebuild.
			_grid.BeginUpdate();

			var rowIndex = _grid.Rows.Count;

			if (IsDisplayed(mainAccount))
			{
				rowIndex = GetRowIndex(mainAccount);
				RemoveRows(mainAccount);
			}

			var openItemBalances = _viewSupporter.GetOpenItemBalances(mainAccount).ToList();
			BuildRowsForMainAccount(mainAccount, openItemBalances, rowIndex);

			_grid.EndUpdate();
		}

		void
		RemoveRows(IMainAccount mainAccount)
		{
			var row = _rows[mainAccount];
			_rows.Remove(mainAccount);
			_storage.Remove(row.Index);

			// Allozierung entfernen
			_viewSupporter.RemoveUserInputStateFor(mainAccount);

			// hier am Ende, da der Index noch gebraucht wird
			row.Node.RemoveNode();
		}

		void
		ResetGrid()
		{
			// Truncates the grid to the fixed header rows and clears both row maps, leaving the
			// columns and their settings as they are.
			_grid.Rows.Count = _grid.Rows.Fixed;
			_rows.Clear();
			_storage.Clear();
		}

		void
		RestoreSettings()
		{
			// BeginIgnore and EndIgnore on the storage bracket the collapse and re-expand, along
			// with the AfterCollapse events these raise.
			_storage.BeginIgnore();

			_grid.CollapseAll();
			// Everything is collapsed first, then only the stored indices are expanded, so those
			// indices must refer to rows built in this pass.
			foreach (var index in _storage.GetExpanded())
				_grid.Rows[index].Node.Expanded = true;

			_storage.EndIgnore();
		}

		void
		SaveColumnOrdering()
		{
			// Saves all column names in their current order; ApplyColumnOrdering reads this list
			// at the next construction.
			var columnOrdering = new StringCollection();
			columnOrdering.AddRange(_grid.Cols.Cast<Column>().OrderBy(c => c.Index)
				.Select(c => c.Name).ToArray());
			Settings.Default.OpenItemGridColumnOrdering = columnOrdering;
			Settings.Default.Save();
		}

		static
		void SetAbsValue(RowArgsBalance args, string colName, decimal absValue)
		{
			// Hands the absolute input to AutoCompleteRowArgs for the edited column. Other names
			// would already have thrown in GetValue when called from ProcessDecimal.
			switch (colName)
			{
				case "ColClearing": AutoCompleteRowArgs.SetClearing(absValue, args); break;
				case "ColPaymentAmount": AutoCompleteRowArgs.SetPaying(absValue, args); break;
				case "ColRemain": AutoCompleteRowArgs.SetRemain(absValue, args); break;
				case "ColDiscountAmount": AutoCompleteRowArgs.SetDiscount(absValue, args); break;
			}
		}

		void
		SetNotAccepted(Row row)
		{
			// Writes the cell, then runs ProcessAccepted, which for an unticked box clears Status
			// and the data flag.
			row["ColAccepted"] = false;
			ProcessAccepted(row);
		}

		void
		SetStateExpanded(bool expanded)
		{
			_grid.BeginUpdate();
			// Expands or collapses every node row, balances and terms included, within one update.
			foreach (Row row in _grid.Rows)
			{
				if (row.IsNode)
				{
					row.Node.Expanded = expanded;
				}
			}
			_grid.EndUpdate();
		}

		void
		ShowDialogAgeStructure()
		{
			// Limits the dialog to open items that have a balance row, including hidden and
			// collapsed ones. The payment setting is resolved again for MandatoryClient.
			var visibleOpenItems = (from Row row in GetBalanceRows() select GetOpenItem(row)).ToList();
			var balances = _viewSupporter.GetOpenItemBalancesGroupedByMainAccountAndSorted().SelectMany(g => g).Where(b => visibleOpenItems.Contains((IOpenItemAccount)b.Account)).ToList();

			var dialog = new FormDialogAgeStructure();
			dialog.ShowDialog(FindForm(), balances, ViewSupporter.GetPaymentSetting(MandatoryClient));
		}

		bool
		TestAllowAccept(out string message)
		{
			// Tests the current grid row; when the cursor is in the header rows the row is null
			// and the test fails.
			var row = _grid.Row >= _grid.Rows.Fixed ? _grid.Rows[_grid.Row] : null;
			return TestAllowAccept(row, out message);
		}

		bool
		TestAllowAccept(Row row)
		{
			string message;
			return TestAllowAccept(row, out message);
		}

		bool
		TestAllowAccept(Row row, out string message)
		{
			// Checks run in order and stop at the first failure. A non-balance row or a missing
			// setting fails silently; after that come the accept right, the four-eyes rule, the
			// allocated box, a usable source banking account, the transit account, a difference
			// account when a discount exists, and CanAccept.
			message = "";
			if (!IsBalanceRow(row))
				return false;
			if (_setting == null)
				return false;

			if (!_allowAccept)
			{
				message = "Sie haben nicht das Recht, die Zahlungsanweisung zu genehmigen.";
				return false;
			}
			// Under the four-eyes rule the row needs an instruction created by someone other than
			// the current user, so a balance without an instruction fails this check.
			if (_setting.FourEyesPrinciple && !ValidateFourEyesPrinciple(row))
			{
				message = "Das Vier-Augen-Prinzip fordert, dass der Ersteller der Zahlungsanweisung diese nicht gleichzeitig auch genehmigen kann.";
				return false;
			}
			if (!IsAllocated(row))
			{
				message = "Nur ausgewählte Zahlungsanweisungen können genehmigt werden.";
				return false;
			}
			// Zahlungsanweisung muss endgültig werden können
			// es muss ein Banking-Konto geben
			var args = (RowArgsBalance)row.UserData;
			// The source must be one of the supporter's banking accounts and must be marked
			// usable.
			if (!_viewSupporter.BankingAccounts.Any(ba => ba.Account == args.Source && ba.IsUsable))
			{
				message = "Das Banking-Konto ist nicht oder nicht vollständig eingerichtet.";
				return false;
			}
			if (_setting.Payment == null)
			{
				message = "Für diese Zahlungsanweisung ist kein Transitkonto definiert.";
				return false;
			}
			// A difference account is needed only when the discount is non-zero.
			if (_setting.Difference == null && args.Discount != 0)
			{
				message = "Für diese Zahlungsanweisung ist kein Differenzkonto definiert.";
				return false;
			}
			if (!args.CanAccept)
			{
				message = "Die ausgewählte Zahlungsanweisung ist nicht mehr gültig.";
				return false;
			}
			return true;
		}

		bool
		TestAllowAllocate(Row row, out string message)
		{
			message = "";

			// As in TestAllowAccept, the first failing check decides the message. The allocate
			// right is checked before the row, and the silent failures (header row, non-node, no
			// setting) leave the message empty.
			if (!_allowAllocate)
			{
				message = "Sie haben nicht das Recht, die Zahlungsanweisung auszuwählen.";
				return false;
			}
			if (row.Index <= _grid.Rows.Fixed || !row.IsNode)
				return false;
			if (_setting == null)
				return false;

			var args = (RowArgs)row.UserData;
			// message2 holds the clicked row's own box state, captured before row is replaced by
			// its parent balance for term rows.
			var message2 = Convert.ToBoolean(row["ColAllocated"]);

			if (row.Node.Level == _ROW_NODE_LEVEL_TERM_OF_PAYMENT)
			{
				// From here on, row is the balance row, which carries the accepted flag, the bank
				// cells and the RowArgsBalance. args still refers to the clicked row's data.
				row = row.Node.GetNode(NodeTypeEnum.Parent).Row;
			}
			if (Convert.ToBoolean(row["ColAccepted"]))
			{
				message = "Die Zahlungsanweisung ist bereits genehmigt.";
				return false;
			}
			var userargs = (RowArgsBalance)row.UserData;
			if (userargs.MainAccount.IsLocked || userargs.OpenItem.IsLocked)
			{
				message = "Das Hauptkonto oder der Offene Posten ist gesperrt.";
				return false;
			}
			// The source bank is required only when the clicked box is ticked. The target bank is
			// required when either that box or the balance's box is ticked.
			if (message2)
			{
				if (row["ColBankMandatoryClient"] == null || userargs.Source == null)
				{
					message = "Es ist keine Bankverbindung für den Mandanten ausgewählt.";
					return false;
				}
			}
			if (message2 || Convert.ToBoolean(row["ColAllocated"]))
			{
				if (row["ColBankAccount"] == null || userargs.Target == null)
				{
					message = "Es ist keine Bankverbindung für das Konto ausgewählt.";
					return false;
				}
			}
			// The BIC and the IBAN are validated with the Subsembly SEPA routines.
			if (!Subsembly.Sepa.SepaBIC.IsValid(userargs.Target.Bic))
			{
				message = "Der BIC ist nicht korrekt.";
				return false;
			}
			if (!Subsembly.Sepa.SepaIBAN.IsValid(userargs.Target.Iban))
			{
				message = "Die IBAN ist nicht korrekt.";
				return false;
			}
			if (_setting.Payment == null)
			{
				message = "Für diese Zahlungsanweisung ist kein Transitkonto definiert.";
				return false;
			}
			if (_setting.Difference == null && args.Discount != 0)
			{
				message = "Für diese Zahlungsanweisung ist kein Differenzkonto definiert.";
				return false;
			}
			// As the last check, the supporter refuses when a transmitted instruction may compete
			// for the same open item.
			if (_viewSupporter.HasPossibleConcurrentTransmittedInstruction(args))
			{
				message = "Es existiert eine konkurrierende übertragene Zahlungsanweisung für diesen Offenen Posten.";
				return false;
			}
			return true;
		}

		decimal
		ToDecimal(string s)
		{
			// Uses the accounting unit's parser when one is set; otherwise decimal.TryParse in the
			// current culture is used.
			if (AccountingUnit != null)
				return AccountingUnit.Parse(s, true);

			decimal result;
			decimal.TryParse(s, out result);
			return result;
		}

		void
		ToolStripMenuItemAcceptAllocated_Click(object sender, EventArgs e)
		{
			AcceptAllAllocated();
		}

		void
		ToolStripMenuItemAcceptVisibleAllocated_Click(object sender, EventArgs e)
		{
			AcceptVisibleAllocated();
		}

		void
		ToolStripMenuItemAgeStructure_Click(object sender, EventArgs e)
		{
			ShowDialogAgeStructure();
		}

		void
		ToolStripMenuItemCollapseAll_Click(object sender, EventArgs e)
		{
			SetStateExpanded(false);
		}

		void
		ToolStripMenuItemExpandAll_Click(object sender, EventArgs e)
		{
			SetStateExpanded(true);
		}

		/// <summary>
		/// Without an accounting unit, amounts use N2; for example, 1234.5 becomes 1,234.50 in an
		/// English culture.
		/// </summary>
		string
		ToString(decimal value)
		{
			if (AccountingUnit != null)
			{
				return AccountingUnit.ToString(value);
			}
			return value.ToString("N2");
		}

		void
		UpdateAllowEditing()
		{
			var row = _grid.Row >= _grid.Rows.Fixed ? _grid.Rows[_grid.Row] : null;
			// Amount, date and bank columns are editable only with the edit right, on a balance
			// row that is neither allocated nor accepted, so allocating freezes the figures.
			// Allocation is editable on balance and term rows, and acceptance only on balance
			// rows.
			var check = _allowEdit && row != null && row.IsNode && row.Node.Level == _ROW_NODE_LEVEL_BALANCE &&
				!Convert.ToBoolean(row["ColAllocated"]) && !Convert.ToBoolean(row["ColAccepted"]);

			_grid.Cols["ColPaymentDate"].AllowEditing = check;
			_grid.Cols["ColClearing"].AllowEditing = check;
			_grid.Cols["ColPaymentAmount"].AllowEditing = check;
			_grid.Cols["ColRemain"].AllowEditing = check;
			_grid.Cols["ColDiscountAmount"].AllowEditing = check;
			_grid.Cols["ColDiscountPercent"].AllowEditing = check;
			_grid.Cols["ColBankMandatoryClient"].AllowEditing = check;
			_grid.Cols["ColBankAccount"].AllowEditing = check;

			_grid.Cols["ColAllocated"].AllowEditing = _allowAllocate && row != null && row.IsNode && row.Node.Level > _ROW_NODE_LEVEL_PARENT_ACCOUNT;
			_grid.Cols["ColAccepted"].AllowEditing = _allowAccept && row != null && row.IsNode && row.Node.Level == _ROW_NODE_LEVEL_BALANCE;
		}

		void
		UpdateBalanceRow(Row rowBalance)
		{
			// With a Lookup, the balance row shows that term's figures and takes over its box.
			// Without one, after a manual edit, it shows its own data.
			var argsBalance = (RowArgsBalance)rowBalance.UserData;

			// Betragsangaben und Zahl cloppieren
			if (argsBalance.Lookup != null)
			{
				UpdateTerm(rowBalance, (RowArgs)argsBalance.Lookup.UserData);
				// The direct bool cast needs the term cell to hold a bool, which AddTerm ensures
				// by setting it to false.
				rowBalance["ColAllocated"] = (bool)argsBalance.Lookup["ColAllocated"];
			}
			else
			{
				UpdateTerm(rowBalance, argsBalance);
			}
		}

		void
		UpdateContext()
		{
			// Publishes the selection to the shared Context within one nested update. For a
			// balance row that is its instruction or else an OpenItemWrapper, the balance, a
			// MandateCompletionSupporter when possible, and its account; for a main-account row
			// only the account. Instruction and OpenItemWrapper are cleared only when a balance
			// row is selected.
			var nested = Context.BeginUpdate();

			IAccount selectedObject = null;

			Context.Clear<SimpleBalance>();
			Context.Clear<MandateCompletionSupporter>();

			if (_grid.IsDataSelected())
			{
				var row = _grid.Rows[_grid.Row];

				var argsLookup = row.UserData as RowArgsBalance;
				if (argsLookup != null)
				{
					Context.Clear<Instruction>();
					Context.Clear<OpenItemWrapper>();
					
					if (argsLookup.Instruction != null)
					{
						Context.Set(argsLookup.Instruction);
					}
					else if (argsLookup.OpenItem != null)
					{
						Context.Set(new OpenItemWrapper(argsLookup.OpenItem));
					}

					if (IsMandateCompletionPossible(argsLookup))
					{
						Context.Set(new MandateCompletionSupporter
						(
							openItem: argsLookup.OpenItem,
							balance: argsLookup.Balance
						));
					}
					Context.Set(argsLookup.Balance);
					selectedObject = argsLookup.Balance.Account;
				}
				else
				{
					var mainAccount = row.UserData as IAccount;
					if (mainAccount != null)
					{
						selectedObject = mainAccount;
					}
				}
			}

			if (selectedObject != null)
				Context.Set(selectedObject);
			else
				Context.Clear<IAccount>();

			// The grid's data display is published whatever is selected.
			Context.Set(_grid.GetDataDisplay());

			Context.EndUpdate(nested);
		}

		void
		UpdateMandateColumns()
		{
			// Nothing changes without a setting. With one, both mandate columns take the mandates'
			// name as caption, are shown only when mandates exist, and ToggleableColumnsChanged
			// lets listeners re-read ToggableColumns.
			if (_setting != null)
			{
				if (_setting.Mandates != null)
				{
					_grid.Cols["ColMandateNumber"].Caption = _setting.Mandates.Name;
					_grid.Cols["ColMandateName"].Caption = _setting.Mandates.Name;
				}
				_grid.Cols["ColMandateNumber"].Visible = _setting.Mandates != null;
				_grid.Cols["ColMandateName"].Visible = _setting.Mandates != null;
				OnToggleableColumnsChanged();
			}
		}

		void
		UpdateStatusAfterAcceptProcessed(int candidates, int accepted)
		{
			// The plain message is used when every candidate was accepted, so 0 accepted out of 0
			// also gets it.
			Status =
			  candidates == accepted ?
			  string.Format(Resources.StatusAfterAcception, accepted) :
			  string.Format(Resources.StatusAfterAcceptionWithRefusal, accepted, candidates);
		}

		void
		UpdateStyle(Row rowTerm, CellStyle style)
		{
			var r = rowTerm.Index;
			// Applies the style cell by cell to the eight side, amount, date and percent columns,
			// leaving the account and checkbox columns with the row style.
			foreach (var name in new[] {
				"ColSubtotal", "ColSide", "ColClearing", "ColRemain",
				"ColPaymentDate", "ColPaymentAmount", "ColDiscountAmount", "ColDiscountPercent" })
			{
				var c = _grid.Cols[name].Index;
				var cellRange = _grid.GetCellRange(r, c);
				cellRange.Style = style;
			}
		}

		void
		UpdateTerm(Row rowTerm, RowArgs args)
		{
			// Falls back to the row's own UserData when args is null. Amounts pass through
			// Side.StepDown before formatting, and the date uses the current culture's short
			// format, which ProcessPaymentDate parses back.
			args = args ?? (RowArgs)rowTerm.UserData;

			rowTerm["ColSide"] = args.Side == AccountingSide.Debit ? Lib.Properties.Resources.AbbrDebit : Lib.Properties.Resources.AbbrCredit;
			rowTerm["ColSubtotal"] = ToString(args.Side.StepDown(args.Subtotal));
			rowTerm["ColClearing"] = ToString(args.Side.StepDown(args.Clearing));
			rowTerm["ColRemain"] = ToString(args.Side.StepDown(args.Remain));
			rowTerm["ColPaymentDate"] = args.Date.ToShortDateString();
			rowTerm["ColPaymentAmount"] = ToString(args.Side.StepDown(args.Paying));
			rowTerm["ColDiscountAmount"] = ToString(args.Side.StepDown(args.Discount));
			rowTerm["ColDiscountPercent"] = args.Percent;

			UpdateStyle(rowTerm, args.Style);
		}

		bool
		ValidateFourEyesPrinciple(Row row)
		{
			var rowArgsBalance = (RowArgsBalance)row.UserData;
			// True only when an instruction exists and its creator differs from the supporter's
			// current user.
			if (rowArgsBalance.Instruction != null && rowArgsBalance.Instruction.UserCreation != _viewSupporter.CurrentUser)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Designer-created members. components owns the context menu, the drop-down opener and the
		/// search component, and Dispose releases it.
		/// </summary>
		IContainer components;
		C1FlexGrid _grid;
		ContextMenuStrip _contextMenuStrip;
		ToolStripMenuItem _toolStripMenuItemAcceptAllAllocated;
		ToolStripMenuItem _toolStripMenuItemAgeStructure;
		ComponentDropDownOpener _dropDownOpenerRows;
		ToolStripMenuItem _toolStripMenuItemAcceptVisibleAllocated;
		ComponentSearch _componentSearch;
		ToolStripMenuItem _toolStripMenuItemExpandAll;
		ToolStripMenuItem _toolStripMenuItemCollapseAll;

		protected override void
		Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the grid with two fixed header rows, tree lines in column 0 and cell selection,
		/// and loads the column and style layout from resources. It also wires every grid and menu
		/// handler used above and gives the search component the context menu as its tool strip.
		/// </summary>
		void
		InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(ControlOpenItemGrid));
			_grid = new C1FlexGrid();
			_contextMenuStrip = new ContextMenuStrip(components);
			_toolStripMenuItemExpandAll = new ToolStripMenuItem();
			_toolStripMenuItemCollapseAll = new ToolStripMenuItem();
			_toolStripMenuItemAcceptAllAllocated = new ToolStripMenuItem();
			_toolStripMenuItemAcceptVisibleAllocated = new ToolStripMenuItem();
			_toolStripMenuItemAgeStructure = new ToolStripMenuItem();
			_dropDownOpenerRows = new ComponentDropDownOpener(components);
			_componentSearch = new ComponentSearch(components);
			((ISupportInitialize)_grid).BeginInit();
			_contextMenuStrip.SuspendLayout();
			SuspendLayout();
			//
			// _grid
			//
			_grid.AllowMerging = AllowMergingEnum.FixedOnly;
			_grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			_grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
			_grid.Dock = DockStyle.Fill;
			_grid.FocusRect = FocusRectEnum.Solid;
			_grid.Font = new Font("Microsoft Sans Serif", 8.25F);
			_grid.KeyActionEnter = KeyActionEnum.MoveAcross;
			_grid.Location = new Point(0, 0);
			_grid.Name = "_grid";
			_grid.Rows.Count = 2;
			_grid.Rows.DefaultSize = 17;
			_grid.Rows.Fixed = 2;
			_grid.SelectionMode = SelectionModeEnum.Cell;
			_grid.Size = new Size(1335, 400);
			_grid.StyleInfo = resources.GetString("_grid.StyleInfo");
			_grid.TabIndex = 0;
			_grid.Tree.Column = 0;
			_grid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
			_grid.AfterDragColumn += Grid_AfterDragColumn;
			_grid.BeforeSort += Grid_BeforeSort;
			_grid.AfterResizeColumn += Grid_AfterResizeColumn;
			_grid.RowColChange += Grid_RowColChange;
			_grid.BeforeEdit += Grid_BeforeEdit;
			_grid.AfterEdit += Grid_AfterEdit;
			_grid.AfterCollapse += Grid_AfterCollapse;
			//
			// _contextMenuStrip
			//
			_contextMenuStrip.Items.AddRange(new ToolStripItem[] {
				_toolStripMenuItemExpandAll,
				_toolStripMenuItemCollapseAll,
				_toolStripMenuItemAcceptAllAllocated,
				_toolStripMenuItemAcceptVisibleAllocated,
				_toolStripMenuItemAgeStructure});
			_contextMenuStrip.Name = "_contextMenuStrip";
			_contextMenuStrip.Size = new Size(298, 136);
			//
			// _toolStripMenuItemExpandAll
			//
			_toolStripMenuItemExpandAll.Name = "_toolStripMenuItemExpandAll";
			_toolStripMenuItemExpandAll.ShortcutKeys = Keys.Control | Keys.A;
			_toolStripMenuItemExpandAll.Size = new Size(297, 22);
			_toolStripMenuItemExpandAll.Text = "Alles ausklappen";
			_toolStripMenuItemExpandAll.Click += ToolStripMenuItemExpandAll_Click;
			//
			// _toolStripMenuItemCollapseAll
			//
			_toolStripMenuItemCollapseAll.Name = "_toolStripMenuItemCollapseAll";
			_toolStripMenuItemCollapseAll.ShortcutKeys = Keys.Control | Keys.Q;
			_toolStripMenuItemCollapseAll.Size = new Size(297, 22);
			_toolStripMenuItemCollapseAll.Text = "Alles einklappen";
			_toolStripMenuItemCollapseAll.Click += ToolStripMenuItemCollapseAll_Click;
			//
			// _toolStripMenuItemAcceptAllAllocated
			//
			_toolStripMenuItemAcceptAllAllocated.Name = "_toolStripMenuItemAcceptAllAllocated";
			_toolStripMenuItemAcceptAllAllocated.Size = new Size(297, 22);
			_toolStripMenuItemAcceptAllAllocated.Text = "Alle Anweisungen genehmigen";
			_toolStripMenuItemAcceptAllAllocated.Click += ToolStripMenuItemAcceptAllocated_Click;
			//
			// _toolStripMenuItemAcceptVisibleAllocated
			//
			_toolStripMenuItemAcceptVisibleAllocated.Name = "_toolStripMenuItemAcceptVisibleAllocated";
			_toolStripMenuItemAcceptVisibleAllocated.Size = new Size(297, 22);
			_toolStripMenuItemAcceptVisibleAllocated.Text = "Alle sichtbaren Anweisungen genehmigen";
			_toolStripMenuItemAcceptVisibleAllocated.Click += ToolStripMenuItemAcceptVisibleAllocated_Click;
			//
			// _toolStripMenuItemAgeStructure
			//
			_toolStripMenuItemAgeStructure.Name = "_toolStripMenuItemAgeStructure";
			_toolStripMenuItemAgeStructure.Size = new Size(297, 22);
			_toolStripMenuItemAgeStructure.Text = "Altersstrukturanalyse";
			_toolStripMenuItemAgeStructure.Click += ToolStripMenuItemAgeStructure_Click;
			//
			// _componentSearch
			//
			_componentSearch.FormDetail = null;
			_componentSearch.FormStartPosition = FormStartPosition.CenterParent;
			_componentSearch.NotifyFailedSearch = false;
			_componentSearch.ToolStrip = _contextMenuStrip;
			//
			// ControlOpenItemGrid
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ContextMenuStrip = _contextMenuStrip;
			Controls.Add(_grid);
			Name = "ControlOpenItemGrid";
			Size = new Size(1335, 400);
			((ISupportInitialize)_grid).EndInit();
			_contextMenuStrip.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
