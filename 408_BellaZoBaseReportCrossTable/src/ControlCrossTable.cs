/*
 * Shows balances as a cross table in a subtotal grid: row accounts become nodes, column accounts
 * become columns, and each cell sums the balance amounts whose first and second accounts match
 * that row and column. Set stores the inputs and calls Rebuild, which filters the balances and
 * then builds columns before rows, because rows look up the column ids that BuildColumns records
 * in _columns, _idColumnMissing and _idColumnSum. Balances lacking a row or column account get an
 * extra "not named" row or column. On each grid selection change, UpdateContext refills the main,
 * row and column contexts that drive the context menus and adds the selected cell's balances as
 * Details.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportCrossTable.Properties;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.ReportCrossTable
{
    public partial class ControlCrossTable : ControlStandard, ISettingNullValues, INotifyPropertyChanged, ISettingValueColors, IControlDefaultAccountingUnit, ISettingColumns, ISettingColumnsBase, ISettingQuantified
    {
        /// <summary>
        /// Held between calls so that Rebuild, triggered later by ShowQuantified, can rebuild from
        /// the same inputs.
        /// </summary>
        private List<IAccount> _columnAccounts;
        private List<IAccount> _rowAccounts;
        private readonly List<SimpleBalance> _balances = new List<SimpleBalance>();
        /// <summary>
        /// Maps each column account to the grid column id returned by AddColumn; rows use it to
        /// place their values, and IsVisibleColumn uses it to look up visibility.
        /// </summary>
        private readonly Dictionary<IAccount, int> _columns = new Dictionary<IAccount, int>();
        /// <summary>
        /// Grid column id to its two header lines, number and name, for every column including the
        /// missing and sum columns.
        /// </summary>
        private readonly Dictionary<int, List<string>> _header = new Dictionary<int, List<string>>();
        /// <summary>
        /// Only meaningful after BuildColumns added a missing-account column; otherwise it keeps a
        /// stale or zero id.
        /// </summary>
        private int _idColumnMissing;
        private int _idColumnSum;
        private bool _canShowQuantified;
        private bool _showQuantified;
        private IAccountingUnit _accountingUnit;

        public ControlCrossTable()
        {
            InitializeComponent();
            // The grid shows the row/column submenu strip instead of its own menu, and this
            // control exposes the grid's context as its own.
            _grid.ContextMenuStrip = _contextMenuStrip;
            Context = _grid.Context;
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public NullValueVisibility NullValueVisibility { get => _grid.NullValueVisibility; set => _grid.NullValueVisibility = value; }

        public Color TextColorNegative { get => _grid.TextColorNegative; set => _grid.TextColorNegative = value; }

        public Color TextColorPositive { get => _grid.TextColorPositive; set => _grid.TextColorPositive = value; }

        public Color TextColorZero { get => _grid.TextColorZero; set => _grid.TextColorZero = value; }

        public string GetCaption(string columnName)
        {
            return _grid.GetCaption(columnName);
        }

        public event EventHandler ToggleableColumnsChanged
        {
            add { _grid.ToggleableColumnsChanged += value; }
            remove { _grid.ToggleableColumnsChanged -= value; }
        }

        public event EventHandler VisibleColumnsChanged
        {
            add { _grid.VisibleColumnsChanged += value; }
            remove { _grid.VisibleColumnsChanged -= value; }
        }

        public string[] ToggableColumns => _grid.ToggableColumns;

        /// <summary>
        /// Column accounts plus the always-present sum column plus one missing-account column when
        /// some balance has no second account; e.g. 3 column accounts with such a balance give 5.
        /// </summary>
        public int ColumnCount => _columns.Count + 1 + (_balances.Any(b => b.Accounts[1] == null) ? 1 : 0);

        public string[] VisibleColumns { get => _grid.VisibleColumns; set => _grid.VisibleColumns = value; }

        /// <summary>
        /// Only visible columns are returned, keyed by grid column id with their number and name
        /// lines.
        /// </summary>
        public IDictionary<int, string[]> Header => _header.Where(h => _grid.GetVisible(h.Key)).ToDictionary(h => h.Key, h => h.Value.ToArray());

        /// <summary>
        /// Visible columns are identified by their grid id formatted with the invariant culture, so
        /// the sum id is compared in that form.
        /// </summary>
        public bool VisibleColumnSum => VisibleColumns.Contains(_idColumnSum.ToString(CultureInfo.InvariantCulture));

        public bool CanShowQuantified
        {
            get => _canShowQuantified;
            // Set only from Set: true exactly when an accounting unit was supplied.
            private set
            {
                if (_canShowQuantified != value)
                {
                    _canShowQuantified = value;
                    OnPropertyChanged(() => CanShowQuantified);
                }
            }
        }

        public bool ShowQuantified
        {
            get => _showQuantified;
            set
            {
                if (_showQuantified != value)
                {
                    _showQuantified = value;
                    OnPropertyChanged(() => ShowQuantified);

                    // Any change rebuilds the table, since the filter and number format both
                    // depend on this flag.
                    Rebuild();
                }
            }
        }

        public event EventHandler SelectionChanged;

        public override void BeginUpdate()
        {
            base.BeginUpdate();

            // The row and column contexts are suspended together with the control so their menu
            // refreshes are batched.
            _contextCol.BeginUpdate();
            _contextRow.BeginUpdate();
        }

        public void Clear()
        {
            // Balances are dropped too, so a later Rebuild without Set shows an empty table.
            _balances.Clear();

            _grid.BeginUpdate();

            _grid.ClearNodes();
            _grid.ClearColumns();

            _grid.EndUpdate();
        }

        public override void EndUpdate()
        {
            // Contexts are resumed before the base EndUpdate, the reverse of BeginUpdate.
            _contextCol.EndUpdate(true);
            _contextRow.EndUpdate(true);

            base.EndUpdate();
        }

        public List<SubtotalRow> GetDisplayed() => _grid.GetDisplayed();

        /// <summary>
        /// Yields at most one item, the grid's selected column object.
        /// </summary>
        public IEnumerable<AccountOption> GetSelectedColAccounts()
        {
            if (_grid.SelectedColumnObject != null)
            {
                yield return _grid.SelectedColumnObject as AccountOption;
            }
        }

        public IEnumerable<AccountOption> GetSelectedRowAccounts()
        {
            if (_grid.Selected == null)
            {
                return [];
            }

            // A selected account type stands for all of its available accounts, each wrapped in
            // its own option.
            if (_grid.Selected is IAccountType)
            {
                return (_grid.Selected as IAccountType).GetAvailableAccounts().Select(a => new AccountOption(a));
            }

            return [_grid.Selected as AccountOption];
        }

        /// <summary>
        /// The account must be one of the column accounts; the dictionary indexer throws for any
        /// other.
        /// </summary>
        public bool IsVisibleColumn(IAccount account)
        {
            return _grid.GetVisible(_columns[account]);
        }

        public void Search(string text)
        {
            _grid.Search(text);
        }

        public void Set(List<IAccount> rowAccounts, List<IAccount> columnAccounts, List<SimpleBalance> balances, IAccountingUnit accountingUnit)
        {
            Condition.ArgumentIsNotNull(rowAccounts, nameof(rowAccounts));
            Condition.ArgumentIsNotNull(columnAccounts, nameof(columnAccounts));
            Condition.ArgumentIsNotNull(balances, nameof(balances));

            Clear();

            _rowAccounts = rowAccounts;
            _columnAccounts = columnAccounts;
            _balances.AddRange(balances);
            _accountingUnit = accountingUnit;
            CanShowQuantified = accountingUnit != null;
            // The backing field is reset directly instead of through ShowQuantified so that only
            // the Rebuild below runs, not a second one from the setter.
            if (accountingUnit == null && _showQuantified)
            {
                _showQuantified = false;
                OnPropertyChanged(() => ShowQuantified);
            }

            Rebuild();
        }

        /// <summary>
        /// Re-raises the grid's display setting changes under this control's property names so
        /// bound settings see them.
        /// </summary>
        private void _grid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(_grid.NullValueVisibility):
                    OnPropertyChanged(nameof(NullValueVisibility));
                    break;
                case nameof(_grid.TextColorNegative):
                    OnPropertyChanged(nameof(TextColorNegative));
                    break;
                case nameof(_grid.TextColorPositive):
                    OnPropertyChanged(nameof(TextColorPositive));
                    break;
                case nameof(_grid.TextColorZero):
                    OnPropertyChanged(nameof(TextColorZero));
                    break;
            }
        }

        private void _grid_SelectedChanged(object sender, EventArgs e)
        {
            UpdateContext();

            OnSelectionChanged();
        }

        private void AddCellBalancesAsDetailsToContext()
        {
            AccountOption rowAccountOption = _grid.Selected as AccountOption;
            if (rowAccountOption == null)
            {
                return;
            }

            AccountOption colAccountOption = _grid.SelectedColumnObject as AccountOption;
            if (colAccountOption == null)
            {
                return;
            }

            // For missing-account rows or columns the option's Account is null, so this matches
            // balances whose corresponding slot is null.
            var balances = _balances.Where(b => b.Accounts[0] == rowAccountOption.Account && b.Accounts[1] == colAccountOption.Account).ToList();
            if (balances.Any())
            {
                TransactionDataEnum[] transactionDataEnums = balances.Select(b => b.TransactionData).Distinct().ToArray();
                // One distinct transaction kind is kept as is; a mix becomes Both.
                TransactionDataEnum transactionData = transactionDataEnums.IsSingle() ? transactionDataEnums.Single() : TransactionDataEnum.Both;

                // Expects all matching balances to share one assessment, since Single throws
                // otherwise; the period spans the earliest begin to the latest end.
                Details details = new()
                {
                    Source = balances.ToList(),
                    Text = SimpleBalance.ToString([.. balances]),
                    Assessment = balances.Select(b => b.Assessment).Distinct().Single(),
                    Begin = balances.Min(b => b.BeginProgression),
                    End = balances.Max(b => b.EndProgression),
                    TransactionData = transactionData,
                    AccountOptionRow = rowAccountOption,
                    AccountOptionColumn = colAccountOption
                };

                Context.Add(details);
            }
            else
            {
                // A selected cell with no balances removes any balances left in the context from
                // an earlier selection.
                Context.Clear<SimpleBalance>();
            }
        }

        private void AddColumnForAccount(IAccount account)
        {
            string number = account.Number;
            string name = account.Name;

            AccountOption option = new(account);
            // The returned grid id is what rows later use as the key for this column's value.
            int idColumn = _grid.AddColumn(option, GetNumberFormatInfo(), true, number, name);

            _columns.Add(account, idColumn);
            _header.Add(idColumn, [number, name]);
        }

        private void AddColumnForMissingAccount(IAccountType accountType)
        {
            string number = ReportsLib.Properties.Resources.NotNamedNumber;
            string name = ReportsLib.Properties.Resources.NotNamedName;

            // The column object is an option for the account type rather than an account, which
            // marks it as the "not named" column.
            _idColumnMissing = _grid.AddColumn(new AccountOption(accountType), GetNumberFormatInfo(), true, number, name);

            _header.Add(_idColumnMissing, [number, name]);
        }

        private void AddColumnForSum()
        {
            string number = Resources.SignSum;
            string name = Resources.SignSum;

            // The sum column carries no column object, so selecting it adds nothing to the column
            // context.
            _idColumnSum = _grid.AddColumn(GetNumberFormatInfo(), true, number, name);

            _header.Add(_idColumnSum, [number, name]);
        }

        /// <summary>
        /// Builds the row's cell values keyed by grid column id. The sum stays null until some cell
        /// has a value, so a row without balances gets no sum cell; e.g. amounts 10 and -4 in two
        /// columns plus 2 unassigned give a sum of 8.
        /// </summary>
        private void AddRowForAccount(AccountOption option)
        {
            Dictionary<int, decimal> values = [];

            var accountBalances = _balances.Where(b => b.Accounts[0] == option.Account).ToList();

            decimal? sum = null;

            // Column accounts absent from every balance of this row leave their cell empty rather
            // than zero.
            foreach (IAccount colAccount in _columnAccounts)
            {
                var colBalances = accountBalances.Where(b => b.Accounts[1] == colAccount).ToList();
                if (colBalances.Any())
                {
                    decimal value = colBalances.Sum(b => b.Amount);

                    values.Add(_columns[colAccount], value);

                    sum = (sum ?? 0) + value;
                }
            }

            var missingBalances = accountBalances.Where(b => b.Accounts[1] == null).ToList();
            if (missingBalances.Any())
            {
                decimal value = missingBalances.Sum(b => b.Amount);

                values.Add(_idColumnMissing, value);
                sum = (sum ?? 0) + value;
            }

            if (sum.HasValue)
            {
                values.Add(_idColumnSum, sum.Value);
            }

            // An option without an account is the missing-account row and is labelled with the
            // "not named" number and name.
            if (option.Account != null)
            {
                _grid.AddNode(option, option.Name, values);
            }
            else
            {
                _grid.AddNode(option, ReportsLib.Properties.Resources.NotNamedNumber, ReportsLib.Properties.Resources.NotNamedName, string.Empty, values);
            }
        }

        private void AddRowForMissingAccount(IAccountType accountType)
        {
            AccountOption option = new(accountType);

            AddRowForAccount(option);
        }

        /// <summary>
        /// An account type is added alone; an account option adds itself and, when present, its
        /// account, so functions for either kind can apply.
        /// </summary>
        private static void AddToContext(Context context, object obj)
        {
            if (obj is IAccountType accountType)
            {
                context.Add(accountType);
            }
            else if (obj is AccountOption option)
            {
                context.Add(option);
                if (option.Account != null)
                {
                    context.Add(option.Account);
                }
            }
        }

        private void BuildColumns()
        {
            _columns.Clear();
            _header.Clear();

            foreach (IAccount account in _columnAccounts.OrderByNumber())
            {
                AddColumnForAccount(account);
            }

            // The missing column's account type is taken from the last filter entry of the first
            // balance, assuming all balances share that filter.
            if (_balances.Any(b => b.Accounts[1] == null))
            {
                var balance = _balances.First();

                var accountType = balance.GetAccountFilter().Last().AccountType;
                AddColumnForMissingAccount(accountType);
            }

            // The sum column is always added last, after any missing-account column.
            AddColumnForSum();
        }

        private void BuildRows()
        {
            foreach (var account in _rowAccounts.OrderByNumber())
            {
                AddRowForAccount(new AccountOption(account));
            }

            // The missing row's account type comes from the first filter entry of the first
            // balance, mirroring the column side, which uses the last entry.
            if (_balances.Any(b => b.Accounts[0] == null))
            {
                var balance = _balances.First();

                var accountType = balance.GetAccountFilter().First().AccountType;
                AddRowForMissingAccount(accountType);
            }
        }

        private void ClearContexts()
        {
            Context.Clear();
            _contextCol.Clear();
            _contextRow.Clear();
        }

        /// <summary>
        /// Quantified values use the supplied accounting unit's format; otherwise the default
        /// accounting unit's format is used.
        /// </summary>
        private NumberFormatInfo GetNumberFormatInfo()
        {
            if (!ShowQuantified)
            {
                return DefaultAccountingUnit.NumberFormatInfo;
            }

            return _accountingUnit.NumberFormatInfo;
        }

        private void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The grid is disabled and both this control and the grid are suspended while columns and
        /// rows are rebuilt; the balance filter is applied first so that both builds see the
        /// filtered set.
        /// </summary>
        private void Rebuild()
        {
            BeginUpdate();

            _grid.Enabled = false;

            _grid.BeginUpdate();

            _grid.ClearColumns();
            _grid.ClearNodes();

            _balances.SetFilter(_accountingUnit, ShowQuantified);

            BuildColumns();
            BuildRows();

            _grid.EndUpdate();

            _grid.Enabled = true;

            EndUpdate();
        }

        /// <summary>
        /// For two account options, compares account and account type, so the diagonal cell of the
        /// same account counts as one object; other selections use the reference comparison below.
        /// </summary>
        private bool RowAndColObjectAreEqual()
        {
            if (_grid.Selected is AccountOption && _grid.SelectedColumnObject is AccountOption)
            {
                AccountOption row = (AccountOption)_grid.Selected;
                AccountOption col = (AccountOption)_grid.SelectedColumnObject;

                return row.Account == col.Account && row.AccountType == col.AccountType;
            }

            return _grid.Selected != _grid.SelectedColumnObject;
        }

        /// <summary>
        /// An account option is shown by its account's text, or empty for the missing-account
        /// option.
        /// </summary>
        private static string ToString(object obj)
        {
            if (obj is AccountOption option)
            {
                return option.Account?.ToString() ?? "";
            }

            return obj?.ToString() ?? "";
        }

        /// <summary>
        /// Each BeginUpdate result is handed back to its matching EndUpdate, and the contexts are
        /// resumed in reverse order of suspension.
        /// </summary>
        private void UpdateContext()
        {
            bool pBeginUpdate = Context.BeginUpdate();
            bool cBeginUpdate = _contextCol.BeginUpdate();
            bool rBeginUpdate = _contextRow.BeginUpdate();

            ClearContexts();

            // With the same object on row and column, everything goes into the main context and
            // the row/column submenus are hidden.
            if (RowAndColObjectAreEqual())
            {
                AddToContext(Context, _grid.Selected);

                _toolStripMenuItemRow.Visible = false;
                _toolStripMenuItemCol.Visible = false;
            }
            else
            {
                AddToContext(_contextRow, _grid.Selected);
                AddToContext(_contextCol, _grid.SelectedColumnObject);

                // The row and column contexts fill these drop-downs, so an item is shown only when
                // its context produced entries.
                _toolStripMenuItemRow.Visible = _toolStripMenuItemRow.DropDownItems.Count > 0;
                _toolStripMenuItemRow.Text = ToString(_grid.Selected);

                _toolStripMenuItemCol.Visible = _toolStripMenuItemCol.DropDownItems.Count > 0;
                _toolStripMenuItemCol.Text = ToString(_grid.SelectedColumnObject);
            }

            // Runs after the contexts are refilled so the cell's Details join the fresh main
            // context.
            AddCellBalancesAsDetailsToContext();

            _contextRow.EndUpdate(rBeginUpdate);
            _contextCol.EndUpdate(cBeginUpdate);

            Context.EndUpdate(pBeginUpdate);
        }
    }
}
