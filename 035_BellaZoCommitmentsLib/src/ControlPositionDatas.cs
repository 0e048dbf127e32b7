/*
 * Shows the positions of one commitment in a grid with two header rows, one data row per position,
 * and binds each row to its position through the row's UserData. Each row holds quantity, resolved
 * quantity, single amount, amount type, percent and text, and CalculateAmounts derives the open
 * quantity and the net, split and gross amounts from them. Setting Commitment clears the grid and,
 * with AutoPositions, loads the commitment's available positions and follows its AddedPosition
 * event. Changed and Deleted events of the positions refresh or remove their rows. While _events
 * is false, grid handlers skip their work, and Enter moves through the cells via SelectNext.
 */
using C1.Win.C1FlexGrid;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Commitments.Lib
{
    public partial class ControlPositionDatas : ControlStandard, IControlDefaultAccountingUnit
    {
        /// <summary>
        /// Cells and columns are addressed by these names, so each must match a column name in the
        /// grid's column layout.
        /// </summary>
        private const string _COL_AMOUNT_GROSS = "ColumnAmountGross";
        private const string _COL_AMOUNT_NET = "ColumnAmountNet";
        private const string _COL_AMOUNT_SINGLE = "ColumnAmountSingle";
        private const string _COL_AMOUNT_SPLIT = "ColumnAmountSplit";
        private const string _COL_AMOUNT_TYPE = "ColumnAmountType";
        private const string _COL_PERCENT = "ColumnPercent";
        private const string _COL_QUANTITY = "ColumnQuantity";
        private const string _COL_RESOLVED = "ColumnResolved";
        private const string _COL_TEXT = "ColumnText";
        private const string _COL_TO_RESOLVE = "ColumnToResolve";
        private bool _allowAddNew;
        private ICommitment _commitment;
        /// <summary>
        /// Save-and-restore guard: while false, grid handlers return early and Clear, Remove and
        /// the Commitment setter skip their notifications.
        /// </summary>
        private bool _events = true;
        /// <summary>
        /// Position of the current grid row, or null on a header row; it changes only in
        /// UpdateSelected.
        /// </summary>
        private IPosition _selected;

        /// <summary>
        /// Every position with a data row, in the order added; Add and _commitment_AddedPosition
        /// use it to reject duplicates.
        /// </summary>
        private readonly List<IPosition> _positions = new List<IPosition>();

        public ControlPositionDatas()
        {
            InitializeComponent();
            foreach (Column column in _grid.Cols)
            {
                // A caption such as "A;B" keeps "A" as the top header and puts "B" into fixed row
                // 1; parts beyond the fixed row count are dropped.
                string[] cellValues = column.Caption.Split(';');
                column.Caption = cellValues[0];
                for (int i = 1; i < _grid.Rows.Fixed && i < cellValues.Length; i++)
                {
                    column[i] = cellValues[i];
                }
            }

            // Lets equal neighbouring header cells merge, since the grid merges fixed cells only.
            for (int i = 0; i < _grid.Rows.Fixed; i++)
            {
                _grid.Rows[i].AllowMerging = true;
            }
        }

        public event EventHandler<TypedEventArgs<IPosition>> AddedPosition;

        public event EventHandler<TypedEventArgs<IPosition>> RemovedPosition;

        public event EventHandler SelectedChanged;

        [DefaultValue(false)]
        public bool AllowAddNew
        {
            get => _allowAddNew;
            set => _allowAddNew = value;
        }

        /// <summary>
        /// Read when handlers are attached, so changing it after Commitment is set leaves existing
        /// subscriptions as they are.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoPositions
        {
            get;
            set;
        }

        [DefaultValue((string)null)]
        public ICommitment Commitment
        {
            get => _commitment;
            set
            {
                // Assigning the same commitment again, or any commitment after disposal, does
                // nothing.
                if (_commitment == value || IsDisposed)
                {
                    return;
                }

                // Clear detaches all handlers and also sets _commitment to null, which is why the
                // new value is stored only afterwards.
                bool save = _events;
                _events = false;
                Clear();
                _commitment = value;
                // The grid's new-row line is offered only when AllowAddNew is set and there is a
                // commitment to attach new positions to.
                _grid.AllowAddNew = _allowAddNew && _commitment != null;

                if (AutoPositions && _commitment != null)
                {
                    // Add accepts these because _commitment was already set to their commitment.
                    foreach (IPosition position in _commitment.GetAvailablePositions())
                    {
                        Add(position);
                    }

                    _commitment.AddedPosition += _commitment_AddedPosition;
                }

                // Recomputes Selected from the grid's current row and raises SelectedChanged if it
                // differs.
                UpdateSelected();

                _events = save;

                if (_events)
                {
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Used without null checks to format and parse amounts in UpdateRow, GetData and
        /// CalculateAmounts, so it must be set before any position is added; only RoundAmount falls
        /// back when it is null.
        /// </summary>
        public IAccountingUnit DefaultAccountingUnit
        {
            get;
            set;
        }

        public bool ReadOnly
        {
            get => !_grid.AllowEditing;
            set
            {
                if (value != ReadOnly)
                {
                    _grid.AllowEditing = !value;
                    OnPropertyChanged(nameof(ReadOnly));
                }
            }
        }

        public IPosition Selected
        {
            get => _selected;
            set
            {
                // Moving the grid row raises RowColChange, which updates _selected through
                // UpdateSelected when _events is true.
                if (value == null)
                {
                    _grid.Row = -1;
                }
                else
                {
                    // The position must already have a row; GetRow returns null otherwise.
                    _grid.Row = GetRow(value).Index;
                }
            }
        }

        public void Add(IPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            // Compared by reference to the current commitment, so a position for another
            // commitment, or any position while no commitment is set, is rejected.
            if (position.Commitment != _commitment)
            {
                throw new ArgumentException("Position gehört zur falschen Disposition");
            }

            if (_positions.Contains(position))
            {
                throw new ArgumentException("Position wurde bereits hinzugefügt.");
            }

            AddRow(position);
            // For the first position the first data cell is selected so that a current row exists.
            if (_positions.Count == 1)
            {
                _grid.Select(_grid.Rows.Fixed, _grid.Cols.Fixed);
            }
            UpdateSelected();
            OnChanged();
        }

        public void Clear()
        {
            bool save = _events;
            _events = false;
            // Handlers are detached before the list and _commitment are cleared, because SetEvents
            // walks both.
            SetEvents(false);
            // Cuts the rows down to the header rows, dropping every data row.
            _grid.Rows.Count = _grid.Rows.Fixed;
            _positions.Clear();
            _selected = null;
            _commitment = null;
            _events = save;
            if (_events)
            {
                OnChanged();
            }
        }

        /// <summary>
        /// Built from the row's current cell values, so it reflects user edits rather than the
        /// position's own properties.
        /// </summary>
        public IPositionData GetData(IPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            Row row = GetRow(position);
            if (row == null)
            {
                throw new ArgumentException("Position muss zuerst hinzugefügt werden", nameof(position));
            }

            return GetData(row);
        }


        public List<IPosition> GetPositions()
        {
            // A copy, so callers can change the list without touching the control's state.
            return new List<IPosition>(_positions);
        }

        public void Remove(IPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException();
            }
            if (!_positions.Contains(position))
            {
                throw new ArgumentException("! Contains");
            }
            bool save = _events;
            _events = false;

            // The handler is detached first, and the row is found before the grid drops it since
            // GetRow searches the grid's rows.
            SetEvents(position, false);
            _positions.Remove(position);
            _grid.Rows.Remove(GetRow(position));

            _events = save;
            if (_events)
            {
                // RemovedPosition and Changed are raised only if events were enabled on entry.
                OnRemovedPosition(position);
                OnChanged();
            }
        }

        public void SetPercent(IPosition position, decimal percent)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            Row row = GetRow(position);
            if (row == null)
            {
                throw new ArgumentException("Position wurde noch nicht hinzugefügt.");
            }

            // The percent lives only in the grid cell; the position itself is not updated.
            row[_COL_PERCENT] = percent;

            CalculateAmounts(row);
        }

        private void AddRow(IPosition position)
        {
            // No duplicate check here; callers make sure the position is not yet listed.
            // AddedPosition is raised after the row is filled and handlers are attached.
            _positions.Add(position);
            Row row = _grid.Rows.Add();
            UpdateRow(row, position);
            SetEvents(position, true);
            OnAddedPosition(position);
        }

        private void CalculateAmounts(Row row)
        {
            PositionData data = GetData(row);
            // An empty percent cell counts as 0 and an empty amount-type cell as net.
            decimal percent = (decimal)(row[_COL_PERCENT] ?? decimal.Zero);
            bool amountType = (bool)(row[_COL_AMOUNT_TYPE] ?? false);

            // Worked example: quantity 5, resolved 2 and single amount 10 give openQuantity 3, so
            // a base of 30.
            int openQuantity = data.Quantity - data.ResolvedQuantity;

            decimal net, split, gross;
            if (amountType)
            {
                // Gross mode with 20 percent: gross 30, net = round(30 / 1.2) = 25, split = 5.
                gross = openQuantity * data.Amount;
                net = RoundAmount(DefaultAccountingUnit, gross / (decimal.One + percent / new decimal(100)));
                split = gross - net;
            }
            else
            {
                // Net mode with 20 percent: net 30, split = round(20 * 30 / 100) = 6, gross = 36.
                net = openQuantity * data.Amount;
                split = RoundAmount(DefaultAccountingUnit, percent * net / new decimal(100));
                gross = net + split;
            }

            // Overwrites the resolvable quantity written by UpdateRow with quantity minus resolved
            // from the cells.
            row[_COL_TO_RESOLVE] = data.Quantity - data.ResolvedQuantity;
            row[_COL_AMOUNT_NET] = DefaultAccountingUnit.ToString(net);
            row[_COL_AMOUNT_SPLIT] = DefaultAccountingUnit.ToString(split);
            row[_COL_AMOUNT_GROSS] = DefaultAccountingUnit.ToString(gross);
        }



        private PositionData GetData(Row row)
        {
            IPosition position = GetPosition(row);
            // The quantity cells are unboxed straight to int, so they must hold int values.
            int quantity = (int)row[_COL_QUANTITY];
            int resolved = (int)row[_COL_RESOLVED];
            decimal amount = DefaultAccountingUnit.Parse((string)row[_COL_AMOUNT_SINGLE], true);
            // Only a cell holding true means gross; null or false means net.
            AmountType amountType = true.Equals(row[_COL_AMOUNT_TYPE]) ? AmountType.Gross : AmountType.Net;
            string text = (string)row[_COL_TEXT];
            if (text.IsNotNull())
            {
                text = text.Trim();
            }

            return new PositionData(position, quantity, resolved, amount, amountType, text);
        }

        private static IPosition GetPosition(Row row)
        {
            // The row's UserData holds the position; it is null on header rows.
            return (IPosition)row.UserData;
        }

        private IPosition GetPosition(int rowIndex)
        {
            // Header rows and the row index -1 used when nothing is selected give no position.
            if (rowIndex < _grid.Rows.Fixed)
            {
                return null;
            }
            return GetPosition(_grid.Rows[rowIndex]);
        }

        private Row GetRow(IPosition position)
        {
            // Linear search over the data rows, matching UserData by reference; null when the
            // position has no row.
            return _grid
                    .Rows.Cast<Row>()
                    .Where(row => row.Index >= _grid.Rows.Fixed)
                    .FirstOrDefault(row => row.UserData == position);
        }

        private void Grid_RowColChange(object sender, EventArgs e)
        {
            if (!_events)
            {
                return;
            }

            UpdateSelected();
        }

        private void OnAddedPosition(IPosition position)
        {
            AddedPosition?.Invoke(this, new TypedEventArgs<IPosition>(position));
        }

        private void OnRemovedPosition(IPosition position)
        {
            RemovedPosition?.Invoke(this, new TypedEventArgs<IPosition>(position));
        }

        private void OnSelectedChanged()
        {
            SelectedChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ProcessAmount(Row row)
        {
            // Parses and reformats the single-amount text so it shows in the unit's format, then
            // recalculates the current row, which is the row passed by its only caller.
            row[_COL_AMOUNT_SINGLE] = DefaultAccountingUnit.ToString(DefaultAccountingUnit.Parse((string)row[_COL_AMOUNT_SINGLE], true));
            CalculateAmounts(_grid.Rows[_grid.Row]);
        }

        private static decimal RoundAmount(IAccountingUnit unit, decimal d)
        {
            // Without an accounting unit, amounts are rounded to two decimals.
            if (unit == null)
            {
                return Math.Round(d, 2);
            }
            return unit.Round(d);
        }

        private void SelectNext()
        {
            int newCol;
            // Enter from the single amount jumps to the text column, and from the resolved column
            // skips the next column.
            if (_grid.Cols[_COL_AMOUNT_SINGLE] == _grid.Cols[_grid.Col])
            {
                newCol = _grid.Cols[_COL_TEXT].Index;
            }
            else if (_grid.Cols[_COL_RESOLVED] == _grid.Cols[_grid.Col])
            {
                newCol = _grid.Col + 2;
            }
            else
            {
                newCol = _grid.Col + 1;
            }
            int row = _grid.Row;
            // Moving past the text column wraps to column 0 of the next row.
            if (newCol > _grid.Cols[_COL_TEXT].Index)
            {
                newCol = 0;
                row++;
            }
            if (row < _grid.Rows.Count)
            {
                _grid.Select(row, newCol);
            }
            else
            {
                // At the last row the control raises Leave; if the grid still has focus and data
                // rows, selection goes to row 0.
                OnLeave(EventArgs.Empty);
                if (_grid.Focused && _grid.Rows.Count > _grid.Rows.Fixed)
                {
                    _grid.Select(0, newCol);
                }
            }
        }

        private void SetEvents(bool register)
        {
            if (_commitment != null)
            {
                if (register)
                {
                    if (AutoPositions)
                    {
                        _commitment.AddedPosition += _commitment_AddedPosition;
                    }
                }
                else
                {
                    // Detaching runs whatever AutoPositions is now, so a handler attached earlier
                    // is removed even if the flag changed since.
                    _commitment.AddedPosition -= _commitment_AddedPosition;
                }
            }
            foreach (IPosition position in _positions)
            {
                SetEvents(position, register);
            }
        }

        private void SetEvents(IPosition position, bool register)
        {
            if (register)
            {
                position.Changed += position_Changed;
                // Deleted is followed only with AutoPositions, so deleting a position removes its
                // row only then.
                if (AutoPositions)
                {
                    position.Deleted += position_Deleted;
                }
            }
            else
            {
                position.Changed -= position_Changed;
                position.Deleted -= position_Deleted;
            }
        }

        private void UpdateRow(Row row, IPosition position)
        {
            // The percent cell is left as it is, so a row keeps its percent when the position is
            // refreshed.
            row.UserData = position;
            row[_COL_QUANTITY] = position.Quantity;
            row[_COL_RESOLVED] = position.QuantityResolved;
            row[_COL_TO_RESOLVE] = position.QuantityResolvable;
            row[_COL_AMOUNT_TYPE] = (position.AmountType == AmountType.Gross);
            row[_COL_AMOUNT_SINGLE] = DefaultAccountingUnit.ToString(position.Amount);
            row[_COL_TEXT] = position.Text;
            CalculateAmounts(row);
        }

        private void UpdateSelected()
        {
            IPosition position = GetPosition(_grid.Row);
            if (position != _selected)
            {
                // SetContext is called with the new position, then SelectedChanged is raised, only
                // on a real change.
                _selected = position;
                SetContext(_selected);
                OnSelectedChanged();
            }
        }

        private void _commitment_AddedPosition(object sender, TypedEventArgs<IPosition> e)
        {
            IPosition position = e.Argument;
            // Duplicates are ignored; unlike Add, this path neither updates Selected nor raises
            // Changed.
            if (!_positions.Contains(position))
            {
                AddRow(position);
            }
        }

        private void _grid_AfterAddRow(object sender, RowColEventArgs e)
        {
            if (!_events)
            {
                return;
            }

            Row row = _grid.Rows[e.Row];
            if (GetPosition(row) == null)
            {
                // A row created through the grid's new-row line is bound to a fresh Position of
                // the current commitment; that position is not put into _positions.
                UpdateRow(row, new Position(_commitment));
            }
        }

        private void _grid_AfterEdit(object sender, RowColEventArgs e)
        {
            if (!_events)
            {
                return;
            }

            // Edits to quantity, resolved, single amount or amount type recompute the amounts; any
            // edit, text included, raises Changed.
            switch (_grid.Cols[e.Col].Name)
            {
                case _COL_QUANTITY:
                case _COL_RESOLVED:
                    CalculateAmounts(_grid.Rows[_grid.Row]);
                    break;

                case _COL_AMOUNT_SINGLE:
                    ProcessAmount(_grid.Rows[_grid.Row]);
                    break;

                case _COL_AMOUNT_TYPE:
                    CalculateAmounts(_grid.Rows[_grid.Row]);
                    break;
            }

            OnChanged();
        }

        private void _grid_KeyDown(object sender, KeyEventArgs e)
        {
            // The amount-type column is handled outside an editor, so Enter there is caught by the
            // grid's KeyDown rather than KeyDownEdit.
            if (e.KeyCode == Keys.Return && _grid.Col == _grid.Cols[_COL_AMOUNT_TYPE].Index)
            {
                e.Handled = true;
                SelectNext();
            }
        }

        private void _grid_KeyDownEdit(object sender, KeyEditEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                SelectNext();
            }
        }

        private void _grid_KeyUpEdit(object sender, KeyEditEventArgs e)
        {
            if (e.Col == _grid.Cols[_COL_TEXT].Index)
            {
                // Calls LimitEditorTextTo(600) after each key release in the text column's editor.
                _grid.LimitEditorTextTo(600);
            }
        }

        private void _grid_Leave(object sender, EventArgs e)
        {
            OnLeave(e);
        }

        private void _grid_LeaveEdit(object sender, RowColEventArgs e)
        {
            // Re-enables the context menu that StartEdit turned off for the time of the edit.
            if (ContextMenuStrip != null)
            {
                ContextMenuStrip.Enabled = true;
            }
        }

        private void _grid_StartEdit(object sender, RowColEventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                ContextMenuStrip.Enabled = false;
            }
        }

        private void position_Changed(object sender, EventArgs e)
        {
            IPosition position = (IPosition)sender;
            // Rewrites the whole row from the position, replacing any edited cell values except
            // the percent.
            UpdateRow(GetRow(position), position);
        }

        private void position_Deleted(object sender, EventArgs e)
        {
            IPosition position = (IPosition)sender;
            // Goes through Remove, so RemovedPosition and Changed are raised when events are
            // enabled.
            Remove(position);
        }
    }
}
