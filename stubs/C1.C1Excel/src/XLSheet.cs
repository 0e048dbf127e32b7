// Stand-in for ComponentOne C1Excel's XLSheet, written for this project from its callers
// (248 AllokistParser, 385 tabular imports): the cells of one sheet, 0-based row and column.
using System.Collections.Generic;

namespace C1.C1Excel
{
    public class XLSheet
    {
        private readonly Dictionary<long, XLCell> _cells = new Dictionary<long, XLCell>();

        internal XLSheet()
        {
            Rows = new XLRowCollection();
        }

        /// <summary>
        /// The rows from row 0 to the last one that holds a cell.
        /// </summary>
        public XLRowCollection Rows { get; }

        /// <summary>
        /// The cell at the position, never null: where the sheet holds none, a new empty cell that
        /// joins the sheet once its value is set.
        /// </summary>
        public XLCell this[int row, int col] => GetCell(row, col) ?? new XLCell(this, row, col);

        /// <summary>
        /// The cell the sheet holds at the position, or null where it holds none.
        /// </summary>
        public XLCell GetCell(int row, int col)
        {
            XLCell cell;
            return _cells.TryGetValue(Key(row, col), out cell) ? cell : null;
        }

        internal void Store(int row, int col, object value)
        {
            new XLCell(this, row, col).Value = value;
        }

        internal void Attach(XLCell cell)
        {
            _cells[Key(cell.Row, cell.Column)] = cell;
            Rows.Extend(cell.Row + 1);
        }

        private static long Key(int row, int col)
        {
            return ((long) row << 32) | (uint) col;
        }
    }
}
