/*
 * Shows limit amounts in a grid with one row per period and one value column per account, or a
 * single amount column when there are no accounts. Callers fill the account and period lists with
 * AddRange, then SetTuples builds the layout and writes the amounts, and GetTuples reads the
 * non-zero cells back. The two dictionaries map each account to its column and each period to its
 * row, linking cells to tuples. BuildGrid appends without removing anything, so Clear belongs
 * before each new fill.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using C1.Win.C1FlexGrid;

namespace BellaZo.Budget.EditLimits;

public partial class ControlLimits : ControlStandard
{
  #region Construction

  public ControlLimits()
  {
    InitializeComponent();
    // Copies the first two captions into the second header row and merges each vertically, so one
    // caption spans both fixed rows.
    _grid[1, 0] = _grid[0, 0];
    _grid[1, 1] = _grid[0, 1];
    _grid.MergedRanges.Add(_grid.GetCellRange(0, 0, 1, 0));
    _grid.MergedRanges.Add(_grid.GetCellRange(0, 1, 1, 1));
  }

  #endregion
  #region Auxiliary

  public IAccountingUnit AccountingUnit { get; set; }

  #endregion
  #region Events

  /// <summary>
  /// Any cell edit raises the control's change notification.
  /// </summary>
  private void _grid_AfterEdit(object sender, RowColEventArgs e)
  {
    OnChanged();
  }

  #endregion
  #region Methods

  public void AddRange(IEnumerable<IAccount> accounts)
  {
    _accounts.AddRange(accounts);
  }
  public void AddRange(IEnumerable<IPeriod> periods)
  {
    _periods.AddRange(periods);
  }
  public void Clear()
  {
    // Cutting the counts back to the fixed counts removes all value rows and columns but keeps the
    // header rows.
    _grid.Rows.Count = _grid.Rows.Fixed;
    _grid.Cols.Count = _grid.Cols.Fixed;
    _accounts.Clear();
    _periods.Clear();
    _rows.Clear();
    _columns.Clear();
  }
  public IEnumerable<Tuple<IPeriod, IPosition, IAccount, decimal>> GetTuples(IPosition position)
  {
    // With account columns, every column is paired with every row and only non-zero cells are
    // returned; otherwise only the first value column is read, with a null account.
    if (_columns.Any())
      return _columns.SelectMany(col => _rows, (col, row) => new { col, row }).Where(e => (decimal)_grid[e.row.Value, e.col.Value] != 0).Select(e => new Tuple<IPeriod, IPosition, IAccount, decimal>(e.row.Key, position, e.col.Key, (decimal)_grid[e.row.Value, e.col.Value]));
    else
      return _rows.Where(row => (decimal)_grid[row.Value, _grid.Cols.Fixed] != 0).Select(row => new Tuple<IPeriod, IPosition, IAccount, decimal>(row.Key, position, null, (decimal)_grid[row.Value, _grid.Cols.Fixed]));
  }
  public void SetTuples(IEnumerable<Tuple<IPeriod, IPosition, IAccount, decimal>> tuples)
  {
    BuildGrid();
    FillGrid(tuples);
  }
  private void BuildGrid()
  {
    if (_accounts.Available().Any())
    {
      foreach (IAccount account in _accounts.Available())
      {
        Column col = _grid.AddValueColumn(AccountingUnit, true, -1);

        _grid[0, col.Index] = account.Number;
        _grid[1, col.Index] = account.Name;
        _columns.Add(account, col.Index);
      }
    }
    else
    {
      Column col = _grid.AddValueColumn(AccountingUnit, true, -1);

      _grid[0, col.Index] = "Betrag";
      _grid[1, col.Index] = "Betrag";
      _grid.MergedRanges.Add(_grid.GetCellRange(0, col.Index, 1, col.Index));
    }
    // Rows run in order of period begin, and each value cell starts at 0M so the decimal casts in
    // GetTuples hold for unfilled cells.
    foreach (IPeriod period in _periods.Available().OrderBy(p => p.Begin))
    {
      C1.Win.C1FlexGrid.Row row = _grid.Rows.Add();

      row[0] = period.Begin.ToMelnoFenDateString();
      row[1] = period.End.ToMelnoFenDateString();
      for (int ind = _grid.Cols.Fixed; ind < _grid.Cols.Count; ind = ind + 1)
      {
        row[ind] = 0M;
      }
      _rows.Add(period, row.Index);
    }
  }
  private void FillGrid(IEnumerable<Tuple<IPeriod, IPosition, IAccount, decimal>> tuples)
  {
    foreach (var e in tuples)
    {
      IPeriod period = e.Item1;
      IAccount account = e.Item3;
      decimal amount = e.Item4;

      // Tuples whose period has no row, or whose account has no column, are skipped. A null
      // account goes to the first value column: a tuple (P1, pos, null, 50) with P1 in row 2
      // writes 50 to cell [2, Cols.Fixed].
      if (_rows.ContainsKey(period))
      {
        if (account == null || _columns.ContainsKey(account))
        {
          int col = account != null ? _columns[account] : _grid.Cols.Fixed;
          int row = _rows[period];

          _grid[row, col] = amount;
        }
      }
    }
  }

  #endregion
  #region Fields

  private readonly List<IAccount> _accounts = new List<IAccount>();
  private readonly Dictionary<IAccount, int> _columns = new Dictionary<IAccount, int>();
  private readonly List<IPeriod> _periods = new List<IPeriod>();
  private readonly Dictionary<IPeriod, int> _rows = new Dictionary<IPeriod, int>();

  #endregion
}
