/*
 * Shows one grid row per bank account, with a final sum row that holds running totals. Add writes
 * a row just above the sum row, adds the signed amounts to the fields, and refreshes the sum row
 * through UpdateSum. Clear truncates the grid to its header rows, zeroes the totals and recreates
 * the sum row. The constructor calls Clear, so Add always finds a sum row. Changing the grid
 * selection puts the current row's bank into Context.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using C1.Win.C1FlexGrid;
using System.Collections.Generic;

namespace BellaZo.Payment.Management
{
  public partial class ControlBankSubtotals : ControlStandard
  {
    /// <summary>
    /// Each amount shows in two columns: the value column holds the absolute amount and its _SIDE
    /// partner holds the side text derived from the sign.
    /// </summary>
    private const string _COLUMN_ACCEPTED = "columnAccepted";
    private const string _COLUMN_ACCEPTED_SIDE = "columnAcceptedSide";
    private const string _COLUMN_ALLOCATED = "columnAllocated";
    private const string _COLUMN_ALLOCATED_SIDE = "columnAllocatedSide";
    private const string _COLUMN_BANK = "columnBank";
    private const string _COLUMN_BANKING_ACCOUNT_SUBTOTAL = "columnBankingAccountSubtotal";
    private const string _COLUMN_BANKING_ACCOUNT_SUBTOTAL_SIDE = "columnBankingAccountSubtotalSide";
    private const string _COLUMN_DIFF_ACCEPTED = "columnDiffAccepted";
    private const string _COLUMN_DIFF_ACCEPTED_SIDE = "columnDiffAcceptedSide";
    private const string _COLUMN_DIFF_ALLOCATED = "columnDiffAllocated";
    private const string _COLUMN_DIFF_ALLOCATED_SIDE = "columnDiffAllocatedSide";
    private const string _COLUMN_DIFF_ORDERED = "columnDiffOrdered";
    private const string _COLUMN_DIFF_ORDERED_SIDE = "columnDiffOrderedSide";
    private const string _COLUMN_ORDERED = "columnOrdered";
    private const string _COLUMN_ORDERED_SIDE = "columnOrderedSide";
    private const string _COLUMN_OVERALL = "columnOverall";
    private const string _COLUMN_OVERALL_SIDE = "columnOverallSide";

    /// <summary>
    /// These signed totals cover every row added since the last Clear, so amounts on opposite sides
    /// offset each other. UpdateSum reads them.
    /// </summary>
    private decimal _accepted;
    private decimal _allocated;
    private decimal _ordered;
    private decimal _overall;
    private decimal _subtotal;
    /// <summary>
    /// After Clear this is the last grid row, and Add keeps it last.
    /// </summary>
    private Row _sum;
    
    public ControlBankSubtotals()
    {
      this.InitializeComponent();
      _grid.InitCaptions();
      _grid.Rows[0].AllowMerging = true;
      _grid.Rows[1].AllowMerging = true;
      this.Clear();
    }

    public IEnumerable<string> ColumnHeaders
    {
      get
      {
        return _grid.GetColumnCaptions();
      }
    }

    public IEnumerable<string> Columns
    {
      get
      {
        return _grid.GetColumnNames();
      }
    }

    public void Add(IMainAccount bank, decimal overall, decimal ordered, decimal allocated, decimal accepted, decimal subtotal)
    {
      Condition.ArgumentIsNotNull(bank, "bank");
      // Inserting at Count - 1 places the new row directly above the sum row. With two fixed rows
      // and only the sum row, Count is 3, so the bank goes to index 2 and the sum row moves to
      // index 3.
      var row = _grid.Rows.Insert(_grid.Rows.Count - 1);
      // UpdateContext reads this bank back through the user data when the row is selected.
      row.UserData = bank;
      row[_COLUMN_BANK] = bank;
      row[_COLUMN_OVERALL] = Math.Abs(overall);
      row[_COLUMN_OVERALL_SIDE] = overall.ToAccountingSideShortDebitIsPositive();
      row[_COLUMN_ALLOCATED] = Math.Abs(allocated);
      row[_COLUMN_ALLOCATED_SIDE] = allocated.ToAccountingSideShortDebitIsPositive();
      row[_COLUMN_ACCEPTED] = Math.Abs(accepted);
      row[_COLUMN_ACCEPTED_SIDE] = accepted.ToAccountingSideShortDebitIsPositive();
      row[_COLUMN_ORDERED] = Math.Abs(ordered);
      row[_COLUMN_ORDERED_SIDE] = ordered.ToAccountingSideShortDebitIsPositive();
      row[_COLUMN_BANKING_ACCOUNT_SUBTOTAL] = Math.Abs(subtotal);
      row[_COLUMN_BANKING_ACCOUNT_SUBTOTAL_SIDE] = subtotal.ToAccountingSideShortDebitIsPositive();

      // Subtotal and ordered are summed with their signs. For example, subtotal 1000 and ordered
      // -400 give 600, shown as 600 with the side text for a positive value.
      var diffOrdered = subtotal + ordered;
      row[_COLUMN_DIFF_ORDERED] = Math.Abs(diffOrdered);
      row[_COLUMN_DIFF_ORDERED_SIDE] = diffOrdered.ToAccountingSideShortDebitIsPositive();
      // Allocated and accepted are each added to subtotal + ordered on their own, never to each
      // other.
      var diffAllocated = subtotal + ordered + allocated;
      row[_COLUMN_DIFF_ALLOCATED] = Math.Abs(diffAllocated);
      row[_COLUMN_DIFF_ALLOCATED_SIDE] = diffAllocated.ToAccountingSideShortDebitIsPositive();
      var diffAccepted = subtotal + ordered + accepted;
      row[_COLUMN_DIFF_ACCEPTED] = Math.Abs(diffAccepted);
      row[_COLUMN_DIFF_ACCEPTED_SIDE] = diffAccepted.ToAccountingSideShortDebitIsPositive();

      _overall += overall;
      _ordered += ordered;
      _allocated += allocated;
      _accepted += accepted;
      _subtotal += subtotal;

      this.UpdateSum();
    }

    public void Clear()
    {
      // Cutting back to the fixed rows removes every bank row and the old sum row.
      _grid.Rows.Count = _grid.Rows.Fixed;
      _overall = decimal.Zero;
      _allocated = decimal.Zero;
      _accepted = decimal.Zero;
      _subtotal = decimal.Zero;
      _ordered = decimal.Zero;
      _sum = _grid.Rows.Add();
      _sum.Style = _grid.Styles["Sum"];
      _sum[_COLUMN_BANK] = "Σ";
    }

    private void UpdateContext()
    {
      // Clearing first means that if the lookup yields null, as on the sum row where no user data
      // is set, Context ends up empty.
      this.Context.Clear();

      var bank = _grid.GetCurrentUserData<IMainAccount>();

      if (bank != null)
      {
        this.Context.Set(bank);
      }
    }

    private void UpdateSum()
    {
      _sum[_COLUMN_OVERALL] = Math.Abs(_overall);
      _sum[_COLUMN_OVERALL_SIDE] = _overall.ToAccountingSideShortDebitIsPositive();
      _sum[_COLUMN_ALLOCATED] = Math.Abs(_allocated);
      _sum[_COLUMN_ALLOCATED_SIDE] = _allocated.ToAccountingSideShortDebitIsPositive();
      _sum[_COLUMN_ACCEPTED] = Math.Abs(_accepted);
      _sum[_COLUMN_ACCEPTED_SIDE] = _accepted.ToAccountingSideShortDebitIsPositive();
      _sum[_COLUMN_ORDERED] = Math.Abs(_ordered);
      _sum[_COLUMN_ORDERED_SIDE] = _ordered.ToAccountingSideShortDebitIsPositive();
      _sum[_COLUMN_BANKING_ACCOUNT_SUBTOTAL] = Math.Abs(_subtotal);
      _sum[_COLUMN_BANKING_ACCOUNT_SUBTOTAL_SIDE] = _subtotal.ToAccountingSideShortDebitIsPositive();

      // These are the same formulas Add uses, applied to the totals, so the differences in the sum
      // row equal the sums of the per-row differences.
      var diffOrdered = _subtotal + _ordered;
      _sum[_COLUMN_DIFF_ORDERED] = Math.Abs(diffOrdered);
      _sum[_COLUMN_DIFF_ORDERED_SIDE] = diffOrdered.ToAccountingSideShortDebitIsPositive();
      var diffAllocated = _subtotal + _ordered + _allocated;
      _sum[_COLUMN_DIFF_ALLOCATED] = Math.Abs(diffAllocated);
      _sum[_COLUMN_DIFF_ALLOCATED_SIDE] = diffAllocated.ToAccountingSideShortDebitIsPositive();
      var diffAccepted = _subtotal + _ordered + _accepted;
      _sum[_COLUMN_DIFF_ACCEPTED] = Math.Abs(diffAccepted);
      _sum[_COLUMN_DIFF_ACCEPTED_SIDE] = diffAccepted.ToAccountingSideShortDebitIsPositive();
    }

    /// <summary>
    /// The RowColChange event wired in InitializeComponent calls this on every change of the
    /// current cell.
    /// </summary>
    private void _grid_RowColChange(object sender, EventArgs e)
    {
      this.UpdateContext();
    }
  }
}
