/*
 * Shows a set of open-item balances in a grid with a tick column, three subtotal rows at the
 * bottom and optional per-account-type columns, and keeps a list of the ticked balances. The full
 * set passed to Set is narrowed by CurrentView through GetFilteredBalances, and GetOrderedBalances
 * sorts it by the grid's sort column. UpdateGrid rebuilds every row from that list, so sorting,
 * view changes and new data all redraw everything. When clearing suggestions are enabled, a
 * BackgroundWorker runs ClosestClearingSuggester on copies of the filtered and ticked balances,
 * and the completion handler marks the suggested rows. Accept ticks those rows. The balance list,
 * the ticked list, the suggestion list and the balance-to-row map are shared by the UI handlers
 * and the worker's completion handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib.Properties;

namespace BellaZo.Base.ReportsLib
{
    public class ControlOpenItemList : ControlStandard, ISimpleSearch, ISettingColumns, IControlDefaultAccountingUnit, ISettingOpenItemView
    {
        /// <summary>
        /// Holds the lists the worker reads. UpdateSuggestion builds both as new lists on the UI
        /// thread, so ticking rows during a run does not change what the worker sees.
        /// </summary>
        private class BackgroundWorkerArgument
        {
            public BackgroundWorkerArgument(List<SimpleBalance> balances, List<SimpleBalance> selected)
            {
                Balances = balances;
                Selected = selected;
            }

            public List<SimpleBalance> Balances { get; }
            public List<SimpleBalance> Selected { get; }
        }

        /// <summary>
        /// On balance rows this cell holds a bool; on subtotal rows it holds an empty string, so
        /// only balance rows may be cast to bool.
        /// </summary>
        private const string _COLUMN_CHECK = "columnCheck";
        /// <summary>
        /// Merged with the tick column on subtotal rows and on zero-amount balance rows.
        /// </summary>
        private const string _COLUMN_DUMMY = "columnDummy";

        private readonly List<SimpleBalance> _balances = new List<SimpleBalance>();
        /// <summary>
        /// Each entry pairs an account type with its number column and its name column. Reset
        /// merges the two header cells of each pair, and AddOpenItemRow fills them.
        /// </summary>
        private readonly List<Tuple<IAccountType, Column, Column>> _dynamicColumns = new List<Tuple<IAccountType, Column, Column>>();
        /// <summary>
        /// Rebuilt by every UpdateGrid through Reset. Accept, UpdateSuggestion and the completion
        /// handler look up rows here, so each suggested balance must have a row in the current
        /// grid.
        /// </summary>
        private readonly Dictionary<SimpleBalance, Row> _rows = new Dictionary<SimpleBalance, Row>();
        /// <summary>
        /// Survives grid rebuilds, because AddOpenItemRow ticks rows from it. ClearCurrentView
        /// empties it when the view changes.
        /// </summary>
        private readonly List<SimpleBalance> _selected = new List<SimpleBalance>();
        /// <summary>
        /// Recomputed from the tick cells of the grid rows, not from _selected.
        /// </summary>
        private decimal _amountSelected;

        private int _progress;
        private Row _remainingRow;
        private Row _selectedRow;

        /// <summary>
        /// Not readonly: the completion handler and ClearCurrentView replace it with filtered
        /// copies.
        /// </summary>
        private List<SimpleBalance> _suggestions = new List<SimpleBalance>();
        public ControlOpenItemList()
        {
            InitializeComponent();
            // Keeps one context function from being offered by this control; see the handler
            // below.
            Context.BeforeAddContextFunction += context_beforeAddContextFunction;
            _grid.InitCaptions();
            // Runs after the grid columns exist, because Reset looks up column indices by name.
            // The subtotal rows do not exist until the first UpdateGrid.
            Clear();
        }

        public event EventHandler ProgressChanged;
        public event EventHandler ToggleableColumnsChanged;
        public event EventHandler VisibleColumnsChanged;

        public decimal AmountSelected => _amountSelected;

        /// <summary>
        /// With data loaded, a new view drops the ticked items, keeps only the suggestions the new
        /// view still shows, and then rebuilds. ClearCurrentView runs before UpdateGrid so that the
        /// rebuilt rows come out unticked.
        /// </summary>
        public OpenItemView CurrentView
        {
            get { return Get(() => CurrentView); }
            set
            {
                if (Set(value, () => CurrentView))
                {
                    if (DefaultAccountingUnit != null && _balances.Any())
                    {
                        ClearCurrentView();
                        UpdateGrid();
                    }
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// The getter keys each column by its name. The setter skips names the grid does not have,
        /// so widths saved before the dynamic columns changed are partly ignored.
        /// </summary>
        public Dictionary<string, int> ColumnsWidth
        {
            get { return _grid.Cols.OfType<Column>().ToDictionary(col => col.Name, col => col.WidthDisplay); }
            set
            {
                foreach (var keyValuePair in value.Where(keyValuePair => _grid.Cols.Contains(keyValuePair.Key)))
                    _grid.Cols[keyValuePair.Key].WidthDisplay = keyValuePair.Value;
            }
        }

        [DefaultValue(null)]
        [Browsable(false)]
        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public bool IsClearingSuggestionEnabled { get; set; }

        /// <summary>
        /// Set from the worker's progress reports; ProgressChanged is raised only when the value
        /// actually differs.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            protected set
            {
                var changed = _progress != value;
                _progress = value;
                if (changed)
                    OnProgressChanged();
            }
        }

        /// <summary>
        /// Only triggers a rebuild when data is loaded. GetFilteredBalances decides the rows from
        /// CurrentView.
        /// </summary>
        public bool ShowOnlyNotClear
        {
            get { return Get(() => ShowOnlyNotClear); }
            set
            {
                if (Set(value, () => ShowOnlyNotClear))
                    if (DefaultAccountingUnit != null && _balances.Any())
                        UpdateGrid();
            }
        }

        /// <summary>
        /// Union drops the repeated "ColumnDescription" entry, and the result follows the grid's
        /// current column order. With one account type whose Id is 7, the list also contains
        /// columnDynamicNumber7 and columnDynamicName7, wherever those columns sit.
        /// </summary>
        public string[] ToggableColumns
        {
            get
            {
                return new[]
                {
                    "ColumnAmount", "ColumnCount", "ColumnDescription", "ColumnDescription", "ColumnName", "ColumnNumber", "ColumnTerms", "ColumnTermsStart", "ColumnLastChangeDebit", "ColumnLastChangeCredit"
                }.Union(_dynamicColumns.SelectMany(t => new[] { t.Item2.Name, t.Item3.Name })).OrderBy(column => _grid.Cols[column].Index).ToArray();
            }
        }

        /// <summary>
        /// The setter passes the toggleable names along, so only those columns are shown or hidden.
        /// </summary>
        public string[] VisibleColumns
        {
            get { return _grid.GetVisibleColumnNames().ToArray(); }
            set
            {
                _grid.SetVisibleColumnsByName(value, ToggableColumns);
                OnVisibleColumnsChanged();
            }
        }

        public void Cancel()
        {
            _backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// A run cancelled here still reaches the completion handler as cancelled, which calls
        /// UpdateSuggestion again on the now-empty data.
        /// </summary>
        public void Clear()
        {
            if (_backgroundWorker.IsBusy) _backgroundWorker.CancelAsync();
            Reset();
            _balances.Clear();
            _suggestions.Clear();
            Context.Clear();
            ClearCurrentView();
        }

        public string GetCaption(string columnName)
        {
            return _grid.GetCaption(columnName);
        }

        /// <summary>
        /// Each call builds a new list. Example: a balance of 50 that is not clear appears under
        /// OnlyNotClear, BalanceDifferentZero, BalanceDifferentZeroOrNotClear and the default view.
        /// OnlyClear and OnlySuggestions hide it.
        /// </summary>
        public List<SimpleBalance> GetFilteredBalances()
        {
            switch (CurrentView)
            {
                case OpenItemView.OnlyClear:
                    return _balances.Where(b => b.Amount != decimal.Zero && b.IsClear).ToList();
                case OpenItemView.OnlySuggestions:
                    return _balances.Where(b => b.Amount != decimal.Zero && b.IsClear && _suggestions.Contains(b)).ToList();
                case OpenItemView.OnlyNotClear:
                    return _balances.Where(b => !b.IsClear).ToList();
                case OpenItemView.BalanceDifferentZero:
                    return _balances.Where(b => b.Amount != decimal.Zero).ToList();
                case OpenItemView.BalanceDifferentZeroOrNotClear:
                    return _balances.Where(b => b.Amount != decimal.Zero || !b.IsClear).ToList();
                default:
                    return _balances.ToList();
            }
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the internal selection.
        /// </summary>
        public List<SimpleBalance> GetSelected()
        {
            return _selected.ToList();
        }

        public bool Print(string documentName, string header, string footer)
        {
            return _grid.Print(documentName, header, footer);
        }

        public bool Search(string text)
        {
            return _grid.Search(text);
        }

        /// <summary>
        /// Raises Changed once, after all items are ticked, rather than once per item.
        /// </summary>
        public void Select(params IOpenItemAccount[] openItems)
        {
            Condition.ArgumentIsNotNull(openItems, nameof(openItems));

            foreach (var openItem in openItems)
                Select(openItem);
            OnChanged();
        }

        public void SelectAllOpenItems()
        {
            SetAllOpenItemsStateChecked(true);
        }

        /// <summary>
        /// The sequence is materialised once, so the checks and AddRange see the same items. Every
        /// account must be an IOpenItemAccount, because GetOpenItem casts to it. No balance may be
        /// both zero and clear. Suggestions start only after UpdateGrid, so _rows is filled before
        /// any result arrives.
        /// </summary>
        public void Set(IEnumerable<SimpleBalance> balances)
        {
            var simpleBalances = balances == null ? null : balances.ToArray();

            Condition.ArgumentIsNotNull(simpleBalances, nameof(balances));
            Condition.ArgumentIs(simpleBalances, bs => bs.All(balance => balance.Account is IOpenItemAccount), nameof(balances));
            Condition.ArgumentIs(simpleBalances, bs => bs.None(balance => balance.Amount == decimal.Zero && balance.IsClear), nameof(balances));

            Clear();
            _balances.AddRange(simpleBalances);
            UpdateGrid();
            if (IsClearingSuggestionEnabled)
                UpdateSuggestion();
        }

        /// <summary>
        /// Each account type gets a number column and a name column, added at the current index of
        /// ColumnAmount. The closing Clear drops all rows and rebuilds the header merges for the
        /// new columns, so callers must call Set again to show data.
        /// </summary>
        public void UpdateDynamicColumnsSepaMandate(IEnumerable<IAccountType> accountTypes)
        {
            foreach (var t in _dynamicColumns.ToList())
            {
                var columnNumber = t.Item2;
                var columnName = t.Item3;
                _grid.Cols.Remove(columnNumber);
                _grid.Cols.Remove(columnName);
            }
            _dynamicColumns.Clear();

            foreach (var accountType in accountTypes.OrderByDescending(t => t.Number))
            {
                var columnNumber = _grid.AddStringColumn(false, _grid.Cols["ColumnAmount"].Index, 100);
                columnNumber.Name = "columnDynamicNumber" + accountType.Id;
                columnNumber.Caption = accountType.Name + ";" + Resources.Number;
                _grid.InitCaption(columnNumber);
                var columnName = _grid.AddStringColumn(false, _grid.Cols["ColumnAmount"].Index, 150);
                columnName.Name = "columnDynamicName" + accountType.Id;
                columnName.Caption = accountType.Name + ";" + Resources.Name;
                _grid.InitCaption(columnName);
                _dynamicColumns.Add(new Tuple<IAccountType, Column, Column>(accountType, columnNumber, columnName));
            }
            OnToggleableColumnsChanged();

            Clear();
        }

        public void UnSelectAllOpenItems()
        {
            SetAllOpenItemsStateChecked(false);
        }

        protected void OnProgressChanged()
        {
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilding after a sort keeps the subtotal rows at the bottom and puts the rows in the
        /// order GetOrderedBalances gives.
        /// </summary>
        private void _grid_AfterSort(object sender, SortColEventArgs e)
        {
            UpdateGrid();
        }

        /// <summary>
        /// Iterates a copy because each suggestion is removed from the list inside the loop. Moving
        /// a suggestion into _selected before UpdateStyle makes the row show as ticked instead of
        /// suggested.
        /// </summary>
        private void Accept()
        {
            foreach (var balance in _suggestions.ReadOnlyCopy())
            {
                var row = _rows[balance];
                row[_COLUMN_CHECK] = true;
                _suggestions.Remove(balance);
                _selected.Add(balance);
                UpdateStyle(row);
            }

            UpdateAmountSelected();
            OnChanged();
        }

        private void AddBalanceRows()
        {
            foreach (var balance in GetOrderedBalances())
                AddOpenItemRow(balance, balance.Amount);
        }

        /// <summary>
        /// ColumnCount is the number of filtered balances with the same amount. For amounts 100,
        /// 100 and -50 the rows show 2, 2 and 1. _rows.Add throws if the same balance is added
        /// twice.
        /// </summary>
        private void AddOpenItemRow(SimpleBalance balance, decimal amount)
        {
            var row = _grid.Rows.Add();
            var openItem = GetOpenItem(balance);
            row[_COLUMN_CHECK] = _selected.Contains(balance);
            row["ColumnNumber"] = openItem.Number;
            row["ColumnName"] = openItem.Name;
            row["ColumnDescription"] = openItem.Description;
            row["ColumnAmount"] = DefaultAccountingUnit.ToString(amount);
            row["ColumnCount"] = GetFilteredBalances().Count(b => amount == b.Amount);
            row["ColumnLastChangeDebit"] = Util.LastChangeToString(balance.LastChangeDebit, balance.MultipleDebits);
            row["ColumnLastChangeCredit"] = Util.LastChangeToString(balance.LastChangeCredit, balance.MultipleCredits);
            row["ColumnTermsStart"] = openItem.TermsStart;
            row["ColumnTerms"] = TermOfPayment.ToString(openItem.GetAvailableTerms());
            row.UserData = balance;
            foreach (var t in _dynamicColumns)
            {
                var accountType = t.Item1;
                var columnNumber = t.Item2;
                var columnName = t.Item3;
                // SingleOrDefault throws if a balance holds more than one account of the type.
                // Balances without such an account leave both cells empty.
                var account = balance.Accounts.SingleOrDefault(a => a != null && a.Type == accountType);
                if (account == null) continue;
                row[columnNumber.Index] = account.Number;
                row[columnName.Index] = account.Name;
            }
            if (balance.Amount == decimal.Zero)
                _grid.MergedRanges.Add(_grid.GetCellRange(row.Index, _grid.Cols[_COLUMN_DUMMY].Index, row.Index, _grid.Cols[_COLUMN_CHECK].Index));
            UpdateStyle(row);

            _rows.Add(balance, row);
        }

        /// <summary>
        /// The caption fills the Number, Name and Description cells, which are then merged. The
        /// tick cell gets an empty string, and editing is turned off so the row cannot be ticked.
        /// </summary>
        private Row AddSubtotalRow(string caption, decimal amount, string styleName)
        {
            var row = _grid.Rows.Add();

            row[_COLUMN_DUMMY] = string.Empty;
            row[_COLUMN_CHECK] = string.Empty;
            row["ColumnNumber"] = caption;
            row["ColumnName"] = caption;
            row["ColumnDescription"] = caption;
            row["ColumnAmount"] = DefaultAccountingUnit.ToString(amount);

            row.Style = _grid.Styles[styleName];
            row.AllowMerging = true;
            row.AllowEditing = false;

            _grid.MergedRanges.Add(_grid.GetCellRange(row.Index, _grid.Cols[_COLUMN_DUMMY].Index, row.Index, _grid.Cols[_COLUMN_CHECK].Index));
            _grid.MergedRanges.Add(_grid.GetCellRange(row.Index, _grid.Cols["ColumnNumber"].Index, row.Index, _grid.Cols["ColumnDescription"].Index));
            return row;
        }

        /// <summary>
        /// Example: filtered amounts 100, -40 and 25 with 100 ticked give Selected 100, Remaining
        /// -15 and Σ 85. The first two rows are kept so that UpdateAmountSelected can rewrite their
        /// amounts later.
        /// </summary>
        private void AddSubtotalRows()
        {
            var sumAll = GetFilteredBalances().Sum(b => b.Amount);
            var sumSelected = _selected.Sum(b => b.Amount);

            _selectedRow = AddSubtotalRow(Resources.Selected, sumSelected, "Subtotal0");
            _remainingRow = AddSubtotalRow(Resources.Remaining, sumAll - sumSelected, "Subtotal0");
            AddSubtotalRow("Σ", sumAll, "Subtotal1");
        }

        /// <summary>
        /// Runs on the worker thread and uses only the argument's copies. Zero balances are left
        /// out, and each element carries whether the balance is ticked. The worker itself is passed
        /// to the suggester.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var argument = (BackgroundWorkerArgument)e.Argument;

            var balances = argument.Balances;
            var selected = argument.Selected;
            var suggester = new ClosestClearingSuggester(balances
                .Where(b => b.Amount != 0)
                .Select(balance => new ClosestClearingSuggesterElement(balance, balance.Amount, GetOpenItem(balance).TermsStart, selected.Contains(balance))), _backgroundWorker);

            e.Result = suggester.GetSuggestion();
            // A run that was asked to stop counts as cancelled, even with a partial result, and
            // the completion handler then starts a fresh run.
            e.Cancel = _backgroundWorker.CancellationPending;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Progress = e.ProgressPercentage;
        }

        /// <summary>
        /// IsDisposed guards against a run that finishes after the control is gone. A cancelled run
        /// leads to a new UpdateSuggestion, which restarts the work with the current state.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (IsDisposed) return;
            if (!e.Cancelled)
            {
                // An empty map means the grid was cleared during the run, so there are no rows to
                // mark.
                if (_rows.Any())
                {
                    // Items the user ticked while the worker ran are dropped from the suggestion,
                    // and so are items that a view chosen meanwhile hides. A null result becomes an
                    // empty list.
                    _suggestions = ((List<SimpleBalance>)e.Result)?.Except(_selected).Intersect(GetFilteredBalances()).ToList() ?? new List<SimpleBalance>();
                    foreach (var o in _suggestions)
                        UpdateStyle(_rows[o]);
                }
            }
            else
                UpdateSuggestion();
            UpdateEnabeldMenuItemAccept();
        }

        /// <summary>
        /// Relies on CurrentView already holding the new view, so the suggestions are cut down to
        /// what that view shows.
        /// </summary>
        private void ClearCurrentView()
        {
            _selected.Clear();
            _suggestions = _suggestions.Intersect(GetFilteredBalances()).ToList();
            UpdateEnabeldMenuItemAccept();
        }

        /// <summary>
        /// An extension with this rank is cancelled before it is added to this control's context.
        /// </summary>
        private static void context_beforeAddContextFunction(object sender, TypedCancelEventArgs<IContextExtension> e)
        {
            if (e.Argument.Rank == "base-40_book_20_clear_open_items")
                e.Cancel = true;
        }

        private static IOpenItemAccount GetOpenItem(SimpleBalance balance)
        {
            return (IOpenItemAccount)balance.Account;
        }

        /// <summary>
        /// Any sort flag other than Ascending sorts descending. Columns without a case, such as the
        /// last-change columns and the dynamic columns, fall back to the start of terms, ascending.
        /// For ColumnCount, amounts 100, 100 and -50 sort ascending as -50, then both 100 rows.
        /// </summary>
        private IEnumerable<SimpleBalance> GetOrderedBalances()
        {
            var balances = GetFilteredBalances();
            if (_grid.SortColumn != null)
            {
                switch (_grid.SortColumn.Name)
                {
                    case _COLUMN_CHECK:
                        return _grid.SortColumn.Sort != SortFlags.Ascending ? balances.OrderByDescending(balance => _selected.Contains(balance)) : balances.OrderBy(balance => _selected.Contains(balance));
                    case "ColumnNumber":
                        return _grid.SortColumn.Sort != SortFlags.Ascending ? balances.OrderByDescending(balance => balance.Account.Number) : balances.OrderBy(balance => balance.Account.Number);
                    case "ColumnName":
                        return _grid.SortColumn.Sort != SortFlags.Ascending ? balances.OrderByDescending(balance => balance.Account.Name) : balances.OrderBy(balance => balance.Account.Name);
                    case "ColumnDescription":
                        return _grid.SortColumn.Sort != SortFlags.Ascending ? balances.OrderByDescending(balance => balance.Account.Description) : balances.OrderBy(balance => balance.Account.Description);
                    case "ColumnAmount":
                        return _grid.SortColumn.Sort != SortFlags.Ascending ? balances.OrderByDescending(balance => balance.Amount) : balances.OrderBy(balance => balance.Amount);
                    case "ColumnCount":
                        return _grid.SortColumn.Sort != SortFlags.Ascending ? balances.OrderByDescending(balance => balances.Count(b => b.Amount == balance.Amount)) : balances.OrderBy(balance => balances.Count(b => b.Amount == balance.Amount));
                    case "ColumnTermsStart":
                        return _grid.SortColumn.Sort != SortFlags.Ascending ? balances.OrderByDescending(balance => GetOpenItem(balance).TermsStart) : balances.OrderBy(balance => GetOpenItem(balance).TermsStart);
                    case "ColumnTerms":
                        return _grid.SortColumn.Sort != SortFlags.Ascending ? balances.OrderByDescending(balance => TermOfPayment.ToString(GetOpenItem(balance).GetAvailableTerms())) : balances.OrderBy(balance => TermOfPayment.ToString(GetOpenItem(balance).GetAvailableTerms()));
                }
            }
            return balances.OrderBy(p => GetOpenItem(p).TermsStart);
        }

        /// <summary>
        /// Grid edits go through Process, which reads the tick cell, so the ticked list and the
        /// subtotals follow each edit.
        /// </summary>
        private void Grid_AfterEdit(object sender, RowColEventArgs e)
        {
            Process(_grid.Rows[e.Row]);
            OnChanged();
        }

        /// <summary>
        /// In row mode Ctrl+A selects every row. In cell mode it ticks every balance row, and with
        /// Shift held it unticks them.
        /// </summary>
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A && _grid.SelectionMode == SelectionModeEnum.Row)
                _grid.SelectAll();
            else if (e.Control && e.KeyCode == Keys.A && _grid.SelectionMode == SelectionModeEnum.Cell)
                SetAllOpenItemsStateChecked(!e.Shift);
        }

        private void Grid_SelChange(object sender, EventArgs e)
        {
            UpdateContext();
        }

        private void OnToggleableColumnsChanged()
        {
            ToggleableColumnsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnVisibleColumnsChanged()
        {
            VisibleColumnsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Matches _selected to the row's tick cell. Ticking a suggested balance only removes it
        /// from the suggestions, and the others stay. Ticking any other balance, or unticking one,
        /// starts a new suggestion run. Ticking a row that is already in _selected changes no list.
        /// </summary>
        private void Process(Row row)
        {
            var balance = (SimpleBalance)row.UserData;

            if (((bool)row[_COLUMN_CHECK]) && !_selected.Contains(balance))
            {
                _selected.Add(balance);
                if (IsClearingSuggestionEnabled)
                {
                    if (_suggestions.Contains(balance))
                        _suggestions.Remove(balance);
                    else
                        UpdateSuggestion();
                }
            }
            else if (!(bool)row[_COLUMN_CHECK])
            {
                _selected.Remove(balance);
                if (IsClearingSuggestionEnabled)
                    UpdateSuggestion();
            }

            UpdateStyle(row);
            UpdateAmountSelected();
        }

        /// <summary>
        /// Cuts the grid back to its fixed header rows and rebuilds the header merges from the
        /// current column indices. Single columns span both header rows; groups span row 0 only,
        /// above their sub-captions in row 1. After columns are added or removed, Reset must run
        /// again.
        /// </summary>
        private void Reset()
        {
            var indexColumnCheck = _grid.Cols[_COLUMN_CHECK].Index;
            var indexColumnNumber = _grid.Cols["ColumnNumber"].Index;
            var indexColumnDescription = _grid.Cols["ColumnDescription"].Index;
            var indexColumnCount = _grid.Cols["ColumnCount"].Index;
            var indexColumnAmount = _grid.Cols["ColumnAmount"].Index;
            var indexColumnLastChangeDebit = _grid.Cols["ColumnLastChangeDebit"].Index;
            var indexColumnLastChangeCredit = _grid.Cols["ColumnLastChangeCredit"].Index;
            var indexColumnTermsStart = _grid.Cols["ColumnTermsStart"].Index;
            var indexColumnTerms = _grid.Cols["ColumnTerms"].Index;

            _grid.Rows.Count = _grid.Rows.Fixed;
            _grid.MergedRanges.Clear();
            _grid.MergedRanges.Add(_grid.GetCellRange(0, indexColumnCheck, 1, indexColumnCheck));
            _grid.MergedRanges.Add(_grid.GetCellRange(0, indexColumnNumber, 0, indexColumnDescription));
            _grid.MergedRanges.Add(_grid.GetCellRange(0, indexColumnAmount, 1, indexColumnAmount));
            _grid.MergedRanges.Add(_grid.GetCellRange(0, indexColumnCount, 1, indexColumnCount));
            _grid.MergedRanges.Add(_grid.GetCellRange(0, indexColumnLastChangeDebit, 0, indexColumnLastChangeCredit));
            _grid.MergedRanges.Add(_grid.GetCellRange(0, indexColumnTermsStart, 1, indexColumnTermsStart));
            _grid.MergedRanges.Add(_grid.GetCellRange(0, indexColumnTerms, 1, indexColumnTerms));
            foreach (var t in _dynamicColumns)
            {
                var columnNumber = t.Item2;
                var columnName = t.Item3;
                _grid.MergedRanges.Add(_grid.GetCellRange(0, columnNumber.Index, 0, columnName.Index));
            }
            _rows.Clear();
        }

        /// <summary>
        /// Matches accounts by reference, and ticks every row of that account.
        /// </summary>
        private void Select(IOpenItemAccount openItem)
        {
            foreach (var row in _grid.Rows.Cast<Row>().Where(r => r.UserData is SimpleBalance))
            {
                if (((SimpleBalance)row.UserData).Account == openItem)
                {
                    row[_COLUMN_CHECK] = true;
                    Process(row);
                }
            }
            UpdateAmountSelected();
        }

        private void SetAllOpenItemsStateChecked(bool state)
        {
            foreach (Row row in _grid.Rows)
                if (row.UserData is SimpleBalance)
                {
                    row[_COLUMN_CHECK] = state;
                    Process(row);
                }
            OnChanged();
        }

        private void ToolStripMenuItemAccept_Click(object sender, EventArgs e)
        {
            Accept();
        }

        /// <summary>
        /// Needs the subtotal rows from UpdateGrid. A null tick cell counts as unticked. Example:
        /// ticked 100 with unticked -40 and 25 gives Selected 100 and Remaining -15.
        /// </summary>
        private void UpdateAmountSelected()
        {
            _amountSelected = default(decimal);
            var sumAll = default(decimal);
            foreach (var row in _grid.Rows.Cast<Row>().Where(r => r.UserData is SimpleBalance))
            {
                var balance = (SimpleBalance)row.UserData;
                var checkValue = row[_COLUMN_CHECK];
                sumAll += balance.Amount ;
                if (checkValue == null)
                    checkValue = false;
                if ((bool)checkValue)
                    _amountSelected += balance.Amount;
            }

            _selectedRow["ColumnAmount"] = DefaultAccountingUnit.ToString(_amountSelected);
            _remainingRow["ColumnAmount"] = DefaultAccountingUnit.ToString(sumAll - _amountSelected);
        }

        /// <summary>
        /// Subtotal rows carry no balance, so selecting one clears both typed entries. BeginUpdate
        /// and EndUpdate group the changes into one update.
        /// </summary>
        private void UpdateContext()
        {
            var balance = _grid.GetCurrentUserData<SimpleBalance>();

            var updating = Context.BeginUpdate();
            if (balance == null)
            {
                Context.Clear<SimpleBalance>();
                Context.Clear<IOpenItemAccount>();
            }
            else
            {
                Context.Set(balance);
                Context.Set(GetOpenItem(balance));
            }
            Context.Set(_grid.GetDataDisplay());
            Context.EndUpdate(updating);
        }

        private void UpdateEnabeldMenuItemAccept()
        {
            _toolStripMenuItemAccept.Enabled = _suggestions.Any();
        }

        /// <summary>
        /// The order matters: Reset clears rows and _rows, the balance rows come next, and the
        /// subtotal rows come last so they sum the rows just added.
        /// </summary>
        private void UpdateGrid()
        {
            _grid.BeginUpdate();
            Reset();
            AddBalanceRows();
            AddSubtotalRows();
            _grid.EndUpdate();
        }

        /// <summary>
        /// A suggestion's highlight wins over the ticked colour, which wins over the not-clear
        /// colour. The not-clear colour is used only when the current view shows not-clear items.
        /// Only balance rows may be passed, because the tick cell is cast to bool.
        /// </summary>
        private void UpdateStyle(Row row)
        {
            var balance = (SimpleBalance)row.UserData;
            if (_suggestions.Contains(balance))
                row.StyleNew.BackColor = Constants.ColorIncomplete;
            else if ((bool)row[_COLUMN_CHECK])
                row.StyleNew.BackColor = Constants.ColorSelected;
            else if (CurrentView.NotClearVisible() && !balance.IsClear)
                row.StyleNew.BackColor = Constants.ColorToCorrect;
            else
                row.StyleNew.BackColor = Color.White;
        }

        /// <summary>
        /// While a run is busy this only cancels it. The completion handler sees the cancellation
        /// and calls back here, so only one run is active and it starts from the latest state. Each
        /// old suggestion is removed before UpdateStyle, so its row loses the highlight.
        /// </summary>
        private void UpdateSuggestion()
        {
            if (!IsClearingSuggestionEnabled) return;
            if (_backgroundWorker.IsBusy) { _backgroundWorker.CancelAsync(); return; }
            while (_suggestions.Any())
            {
                var balance = _suggestions[0];
                _suggestions.Remove(balance);
                UpdateStyle(_rows[balance]);
            }
            var balances = new List<SimpleBalance>(GetFilteredBalances());
            _backgroundWorker.RunWorkerAsync(new BackgroundWorkerArgument(balances, _selected.ToList()));
        }

        #region form designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two fixed rows give the two-line header that Reset merges. Progress reporting and
        /// cancellation are switched on, because the worker handlers and UpdateSuggestion use both.
        /// Ctrl+J triggers Accept through the menu item.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlOpenItemList));
            this._grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._toolStripMenuItemAccept = new System.Windows.Forms.ToolStripMenuItem();
            this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Custom;
            this._grid.AutoClipboard = true;
            this._grid.BackColor = System.Drawing.Color.White;
            this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this._grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.ExtendLastCol = true;
            this._grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._grid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.Rows.Count = 2;
            this._grid.Rows.DefaultSize = 17;
            this._grid.Rows.Fixed = 2;
            this._grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this._grid.Size = new System.Drawing.Size(1094, 400);
            this._grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            this._grid.TabIndex = 0;
            this._grid.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this._grid_AfterSort);
            this._grid.SelChange += new System.EventHandler(this.Grid_SelChange);
            this._grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_AfterEdit);
            this._grid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Grid_KeyDown);
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemAccept});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(237, 26);
            // 
            // _toolStripMenuItemAccept
            // 
            this._toolStripMenuItemAccept.Name = "_toolStripMenuItemAccept";
            this._toolStripMenuItemAccept.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.J | System.Windows.Forms.Keys.Control)));
            this._toolStripMenuItemAccept.Size = new System.Drawing.Size(236, 22);
            this._toolStripMenuItemAccept.Text = "Vorschlag übernehmen";
            this._toolStripMenuItemAccept.Click += new System.EventHandler(this.ToolStripMenuItemAccept_Click);
            // 
            // _backgroundWorker
            // 
            this._backgroundWorker.WorkerReportsProgress = true;
            this._backgroundWorker.WorkerSupportsCancellation = true;
            this._backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
            this._backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
            this._backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
            // 
            // ControlOpenItemList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.eActions;
            this.ContextMenuStrip = this._contextMenuStrip;
            this.Controls.Add(this._grid);
            this.Name = "ControlOpenItemList";
            this.Size = new System.Drawing.Size(1094, 400);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private BackgroundWorker _backgroundWorker;
        private C1FlexGrid _grid;
        private ContextMenuStrip _contextMenuStrip;
        private IContainer components;
        private ToolStripMenuItem _toolStripMenuItemAccept;

        #endregion form designer
    }
}
