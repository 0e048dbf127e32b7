/*
 * Edits decimal limits in a grid with one row per position and one column per period, for the
 * account picked in the group combo box. Every amount for every account is kept in _tuples, and
 * UpdateGrid redraws only the share of the selected account, so changing the selection rebuilds
 * the cells. Positions and periods must be added before tuples so the lookup maps can place them,
 * and AccountingUnit must be set before periods are added. Cell edits flow back through
 * UpdateAmount, then OnChanged.
 */
using C1.Win.C1FlexGrid;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Budget.EditLimits
{
    public partial class ControlPlanLimits : ControlStandard, ISimpleSearch
    {
        /// <summary>
        /// Period to column index, used by UpdateGrid to place amounts; adding the same period
        /// twice throws.
        /// </summary>
        private readonly Dictionary<IPeriod, int> _columns = new Dictionary<IPeriod, int>();
        /// <summary>
        /// Position to row index; adding the same position twice throws.
        /// </summary>
        private readonly Dictionary<IPosition, int> _rows = new Dictionary<IPosition, int>();
        /// <summary>
        /// All amounts for all accounts; the grid only mirrors the tuples whose account is the
        /// current selection.
        /// </summary>
        private readonly List<Tuple<IPeriod, IPosition, IAccount, decimal>> _tuples = new List<Tuple<IPeriod, IPosition, IAccount, decimal>>();

        public ControlPlanLimits()
        {
            this.InitializeComponent();

            // The two fixed columns get their captions in header row 1, the row that holds each
            // period's end date.
            this._grid[1, 0] = this._grid.Cols[0].Caption;
            this._grid[1, 1] = this._grid.Cols[1].Caption;
            this._grid.Rows[0].TextAlign = TextAlignEnum.LeftCenter;
            this._grid.Rows[1].TextAlign = TextAlignEnum.LeftCenter;

            // Routes searches from the search component to Search below.
            this._componentSearch.SimpleSearch = this;
        }

        public IAccountingUnit AccountingUnit { get; set; }

        public void AddRange(IEnumerable<IPosition> positions)
        {
            foreach (IPosition position in positions.Available())
            {
                // UserData keeps the position so an edit can be traced back to it.
                C1.Win.C1FlexGrid.Row row = this._grid.Rows.Add();
                // Column 0 shows the numbers of the predecessors followed by the position itself,
                // joined by "-".
                row[0] = position.GetPredecessors().OfType<INumberNameDescriptionObject>().Concat(new IPosition[] { position }).NumberPath("-");
                row[1] = position.Name;
                row.UserData = position;
                this._rows.Add(position, row.Index);
            }
        }

        public void AddRange(IEnumerable<IPeriod> periods)
        {
            // Sorting by Begin puts the columns in time order regardless of input order.
            foreach (IPeriod period in periods.Available().OrderBy(p => p.Begin))
            {
                Column _column = this._grid.Cols.Add();
                _column.AllowEditing = true;
                _column.DataType = typeof(decimal);
                _column.Width = 80;
                // With 2 decimal digits the format is "N2".
                _column.Format = "N" + this.AccountingUnit.NumberFormatInfo.NumberDecimalDigits.ToString();
                _column.TextAlignFixed = TextAlignEnum.CenterCenter;
                _column.UserData = period;
                this._grid[0, _column.Index] = period.Begin.ToMelnoFenDateString();
                this._grid[1, _column.Index] = period.End.ToMelnoFenDateString();
                this._columns.Add(period, _column.Index);
            }
        }

        public void AddRange(IEnumerable<IAccount> accounts)
        {
            this._comboBoxGroup.Add(accounts);
        }

        public void AddRange(IEnumerable<Tuple<IPeriod, IPosition, IAccount, decimal>> tuples)
        {
            // Tuples are appended without merging duplicates, then the grid is redrawn.
            this._tuples.AddRange(tuples);
            this.UpdateGrid();
        }

        private void _comboBoxGroup_SelectedChanged(object sender, EventArgs e)
        {
            this.UpdateGrid();
        }

        public void Clear()
        {
            this._comboBoxGroup.Clear();
            this._rows.Clear();
            this._columns.Clear();
            this._tuples.Clear();
            // Counts drop back to the fixed rows and columns, so the header rows and the two fixed
            // columns survive.
            this._grid.Rows.Count = this._grid.Rows.Fixed;
            this._grid.Cols.Count = this._grid.Cols.Fixed;
        }

        private void _grid_AfterEdit(object sender, RowColEventArgs e)
        {
            IPeriod period = (IPeriod)this._grid.Cols[e.Col].UserData;
            IPosition position = (IPosition)this._grid.Rows[e.Row].UserData;

            // An emptied cell becomes zero so the cast below succeeds and UpdateAmount drops the
            // stored tuple.
            if (this._grid[e.Row, e.Col].IsNull())
            {
                this._grid[e.Row, e.Col] = decimal.Zero;
            }

            decimal amount = (decimal)this._grid[e.Row, e.Col];

            this.UpdateAmount(period,position, amount);

            this.OnChanged();
        }

        public IAccount SelectedCroup
        {
            get
            {
                return this._comboBoxGroup.Selected as IAccount;
            }
        }

        public IEnumerable<Tuple<IPeriod, IPosition, IAccount, decimal>> GetTuples()
        {
            return this._tuples;
        }

        public int SelectedGridRow
        {
            get
            {
                return this._grid.Row;
            }
        }

        public bool Search(string text)
        {
            decimal decimalNumber;
            // Numeric text is sought in the cells; any other text only in the fixed columns with
            // number path and name.
            if (decimal.TryParse(text, out decimalNumber))
            {
                return this._grid.Search(text);
            }
            else
            {
                return this._grid.SearchInFixedColumns(text);
            }
        }

        public void SetSelection(int gridRow, IAccount group)
        {
            List<IAccount> accounts = new List<IAccount>();
            this._comboBoxGroup.CopyValues(accounts);
            // A group not offered in the combo box leaves the current selection unchanged.
            if (accounts.Contains(group))
            {
                this._comboBoxGroup.Selected = group;
            }

            // Out-of-range rows are ignored and the current row stays.
            if ((gridRow > 0) && (gridRow > this._grid.Rows.Fixed) && (this._grid.Rows.Count > gridRow))
            {
                this._grid.Row = gridRow;
            }
        }

        public bool VisibleAccount
        {
            get
            {
                return this._tableLayoutPanel.IsVisibleRow(this._comboBoxGroup);
            }
            set
            {
                // 24 matches the absolute height of the first layout row.
                this._tableLayoutPanel.SetRowVisible(this._comboBoxGroup, value, 24);
            }
        }

        private void UpdateAmount(IPeriod period, IPosition position, decimal amount)
        {
            // Removing first keeps at most one tuple per period, position and account; a zero
            // amount, for example from clearing a cell, removes the entry without adding one.
            this._tuples.RemoveAll(t => t.Item1 == period && t.Item2 == position && t.Item3 == this._comboBoxGroup.Selected);
            if ( amount != decimal.Zero)
            {
                this._tuples.Add(new Tuple<IPeriod, IPosition, IAccount, decimal>(period, position, (IAccount)this._comboBoxGroup.Selected, amount));
            }
        }

        private void UpdateGrid()
        {
            // Zeroing every data cell first keeps the previous account's values from lingering
            // where the new account has no tuple.
            for (int row = this._grid.Rows.Fixed; row < this._grid.Rows.Count; row++)
            {
                for (int col = this._grid.Cols.Fixed; col < this._grid.Cols.Count; col++)
                {
                    this._grid[row, col] = decimal.Zero;
                }
            }
            foreach (Tuple<IPeriod, IPosition, IAccount, decimal> tuple in this._tuples.Where(t => t.Item3 == this._comboBoxGroup.Selected))
            {
                IPeriod period = tuple.Item1;
                IPosition position = tuple.Item2;
                decimal amount = tuple.Item4;
                // Tuples whose period or position has no column or row are kept but not shown.
                if (this._columns.ContainsKey(period) && this._rows.ContainsKey(position))
                {
                    int col = this._columns[period];
                    int row = this._rows[position];
                    this._grid[row, col] = amount;
                }
            }
            // The grid is usable when an account is selected and the combo row is visible, or when
            // nothing is selected and the row is hidden.
            this._grid.Enabled = this.VisibleAccount == (this._comboBoxGroup.Selected != null);
            this._grid.Visible = this.VisibleAccount == (this._comboBoxGroup.Selected != null);
        }

        private void ControlPlanLimits_VisibleChanged(object sender, EventArgs e)
        {
        }
    }
}
