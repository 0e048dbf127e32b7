// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the event
// arguments and handlers of the grid's events.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Windows.Forms;

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
    public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);
    public delegate void GridChangedEventHandler(object sender, GridChangedEventArgs e);

    /// <summary>A cell (or a row with Col -1, a column with Row -1); Cancel stops the action of a Before/Start event.</summary>
    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }

    /// <summary>A key pressed in the cell editor; Handled stops the grid's own handling of it.</summary>
    public class KeyEditEventArgs : KeyEventArgs
    {
        public KeyEditEventArgs(int col, Keys keyData) : base(keyData)
        {
            Col = col;
        }

        public int Col { get; }
    }

    /// <summary>Raised before an edited text is written to the cell; Cancel keeps the editor open.</summary>
    public class ValidateEditEventArgs : RowColEventArgs
    {
        public ValidateEditEventArgs(int row, int col) : base(row, col)
        {
        }
    }

    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange oldRange, CellRange newRange)
        {
            OldRange = oldRange;
            NewRange = newRange;
        }

        public CellRange OldRange { get; }
        public CellRange NewRange { get; }
        public bool Cancel { get; set; }
    }

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order)
        {
            Col = col;
            Order = order;
        }

        public int Col { get; }
        public SortFlags Order { get; }
        public bool Cancel { get; set; }
    }

    public class DragRowColEventArgs : EventArgs
    {
        public DragRowColEventArgs(int col, int position)
        {
            Col = col;
            Position = position;
        }

        public int Col { get; }
        public int Position { get; }
    }

    public class GridChangedEventArgs : EventArgs
    {
        public GridChangedEventArgs(GridChangedTypeEnum type, int r1)
        {
            GridChangedType = type;
            this.r1 = r1;
        }

        public GridChangedTypeEnum GridChangedType { get; }
        public int r1 { get; }
    }
}
