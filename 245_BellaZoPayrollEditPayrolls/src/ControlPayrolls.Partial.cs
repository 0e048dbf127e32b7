/*
 * Shows payroll records in a grid, one row per payroll, with the payroll object kept in the row's
 * UserData. Callers pass payrolls to AddRange, which feeds them into the deletion filter; that
 * filter chains to the change observer, whose add, remove and update events insert, drop or
 * refresh rows here. New rows are kept newest year and month first. Selection changes and row
 * additions or removals copy the selected payroll into the shared Context. Header text comes from
 * semicolon-separated column captions spread over the two fixed rows.
 */
using BellaZo.Payroll.Lib;
using C1.Win.C1FlexGrid;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payroll.EditPayrolls
{
    public partial class ControlPayrolls : ControlStandard
    {
        public ControlPayrolls()
        {
            InitializeComponent();
            // Captions can only be split after InitializeComponent has loaded the column layout
            // from resources.
            InitColumnCaptions();
            ContextMain = typeof(Lib.Payroll);
        }

        public Lib.Payroll Selected
        {
            // Returns null while the cursor is in a header row or no row is current, since Row is
            // then below Rows.Fixed.
            get => _grid.Row < _grid.Rows.Fixed ? null : (Lib.Payroll)_grid.Rows[_grid.Row].UserData;
        }

        public bool VisibleColumnEmployeeName
        {
            get => _grid.Cols[_COL_EMPLOYEE_NAME].Visible;
            set => _grid.Cols[_COL_EMPLOYEE_NAME].Visible = value;
        }

        public bool VisibleColumnEmployeeNumber
        {
            get => _grid.Cols[_COL_EMPLOYEE_NUMBER].Visible;
            set => _grid.Cols[_COL_EMPLOYEE_NUMBER].Visible = value;
        }

        public override void BeginUpdate()
        {
            _grid.BeginUpdate();
        }

        public override void EndUpdate()
        {
            // Columns and rows are sized once here, after a batch of changes, before repainting
            // resumes.
            _grid.AutoSizeCols();
            _grid.AutoSizeRows();
            _grid.EndUpdate();
        }

        #region Private Methods

        private void _grid_RowColChange(object sender, EventArgs e)
        {
            UpdateContext();
        }

        private void Chain_ToAdd(object sender, DataChainEventArgs e)
        {
            Lib.Payroll payroll = (Lib.Payroll)e.Obj;
            AddRow(payroll);
            UpdateContext();
        }

        private void Chain_ToAddRange(object sender, DataChainEventArgs e)
        {
            // Each payroll is placed and sorted one at a time, and the context is synced once
            // after the whole batch.
            foreach (var payroll in e.Enumerable.Cast<Lib.Payroll>())
                AddRow(payroll);

            UpdateContext();
        }

        private void Chain_ToRemove(object sender, DataChainEventArgs e)
        {
            Lib.Payroll payroll = (Lib.Payroll)e.Obj;
            _grid.Rows.Remove(FindRow(payroll));
            UpdateContext();
        }

        private void Chain_ToUpdate(object sender, DataChainEventArgs e)
        {
            Lib.Payroll payroll = (Lib.Payroll)e.Obj;
            // The cells are rewritten in place, and the row keeps its position.
            Refresh(FindRow(payroll));
        }

        private void Grid_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicks on header rows are ignored, so only content rows run the context's
            // default function.
            if (_grid.HitTest().Row >= _grid.Rows.Fixed)
                Context.ExecuteDefaultFunction();
        }

        #endregion Private Methods

        #region Public Methods

        public void AddRange(IEnumerable<Lib.Payroll> payrolls)
        {
            // Rows are not added here directly; they appear when the chain raises ToAdd or
            // ToAddRange.
            _deletionFilter.Add(payrolls);
        }

        public void Clear()
        {
            // Drops every content row but keeps the fixed header rows.
            _grid.Rows.Count = _grid.Rows.Fixed;
            _deletionFilter.Clear();
        }

        #endregion Public Methods

        #region Utility Methods

        private void AddRow(Lib.Payroll payroll)
        {
            var row = _grid.Rows.Add();
            row.UserData = payroll;
            MoveUpToCorrectPosition(row);
            Refresh(row);
        }

        private static string BuildBillingString(Lib.Payroll payroll)
        {
            if (!payroll.GetAvailableBillings().Any())
                return string.Empty;

            // Each project gets its share of the summed weighting as a percentage rounded to two
            // decimals, and lines are joined by newlines with none after the last one. For
            // example, weights 1 and 3 give "A (25%)" and "B (75%)".
            decimal weightSum = payroll.GetAvailableBillings().Sum(b => b.Weighting);
            Billing last = payroll.GetAvailableBillings().Last();
            string acc = string.Empty;

            foreach (var billing in payroll.GetAvailableBillings())
            {
                acc += $"{billing.Project}"
                    + $" ({Math.Round((billing.Weighting * 100m / weightSum), 2)}%)";

                if (billing != last)
                    acc += Environment.NewLine;
            }

            return acc;
        }

        private IEnumerable<Row> ContentRows()
        {
            return _grid.Rows.Cast<Row>().Skip(_grid.Rows.Fixed);
        }

        private Row FindRow(Lib.Payroll payroll)
        {
            // Matches by reference to the stored payroll object and returns null when no row holds
            // it.
            return ContentRows().FirstOrDefault(r => r.UserData == payroll);
        }

        private void InitColumnCaptions()
        {
            foreach (var col in _grid.Cols.Cast<Column>())
            {
                // A caption such as "Causation;Rate" puts its parts into header rows 0 and 1.
                // Allowing merging on the fixed rows then joins equal neighbouring header cells.
                string[] parts = col.Caption.Split(';');
                for(int i = 0; i < parts.Length; ++i)
                    col[i] = parts[i];
            }

            foreach (var row in _grid.Rows.Cast<Row>().Take(_grid.Rows.Fixed))
                row.AllowMerging = true;
        }

        private void MoveUpToCorrectPosition(Row row)
        {
            Lib.Payroll payroll = (Lib.Payroll)row.UserData;
            int index = row.Index;

            // Moves up past rows whose period is the same or earlier and stops below the first
            // later one, so rows run newest first and a new row goes above equal ones. For
            // example, with 2024/5 at index 2 and 2024/3 at index 3, a new 2024/4 at index 4 stops
            // at index 3.
            for (; index > _grid.Rows.Fixed; --index)
            {
                Lib.Payroll p = (Lib.Payroll)_grid.Rows[index - 1].UserData;

                if (p.Year > payroll.Year ||
                    p.Year == payroll.Year && p.Month > payroll.Month)
                {
                    break;
                }
            }

            if (index < row.Index)
                row.Move(index);
        }

        private void Refresh(Row row)
        {
            Lib.Payroll payroll = (Lib.Payroll)row.UserData;

            row[_COL_YEAR] = payroll.Year;
            row[_COL_MONTH] = payroll.Month;
            row[_COL_EMPLOYEE_NUMBER] = payroll.Employee.Number;
            row[_COL_EMPLOYEE_NAME] = payroll.Employee.Name;
            row[_COL_WAGE] = payroll.WageSum;
            row[_COL_BILLING] = BuildBillingString(payroll);
            row[_COL_CAUSATION_AMOUNT] = payroll.Causation;
            row[_COL_CAUSATION_RATE] = payroll.AverageCausationRate;
            row[_COL_CAUSATION_RESULT] = payroll.AmountCausation;

            // Rows are resized so that multi-line billing text fits.
            _grid.AutoSizeRow(row.Index);
            _grid.AutoSizeCols();
        }

        private void UpdateContext()
        {
            Lib.Payroll selected = Selected;
            Lib.Payroll ctx = Context.Contains<Lib.Payroll>() ? Context.Get<Lib.Payroll>() : null;

            // When the context already holds this payroll, it is left untouched.
            if (selected == ctx)
                return;

            // A header or empty selection removes the payroll from the context instead of storing
            // null.
            if (selected == null)
                Context.Clear<Lib.Payroll>();
            else
                Context.Set(selected);
        }

        #endregion Utility Methods
    }
}
