// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: a block of cells
// from (r1, c1) to (r2, c2), used for the selection, merged ranges and styling cells.
namespace C1.Win.C1FlexGrid
{
    using System;

    public struct CellRange
    {
        public int r1;
        public int c1;
        public int r2;
        public int c2;
        private readonly C1FlexGrid _grid;

        internal CellRange(C1FlexGrid grid, int r1, int c1, int r2, int c2)
        {
            _grid = grid;
            this.r1 = r1;
            this.c1 = c1;
            this.r2 = r2;
            this.c2 = c2;
        }

        public int TopRow => Math.Min(r1, r2);

        public int BottomRow => Math.Max(r1, r2);

        internal int LeftCol => Math.Min(c1, c2);

        internal int RightCol => Math.Max(c1, c2);

        internal bool IsSingleCell => TopRow == BottomRow && LeftCol == RightCol;

        /// <summary>The style of the range's top left cell; setting gives every cell of the range that style.</summary>
        public CellStyle Style
        {
            get => _grid?.GetCellStyle(TopRow, LeftCol);
            set
            {
                for (var r = TopRow; r <= BottomRow; r++)
                {
                    for (var c = LeftCol; c <= RightCol; c++)
                    {
                        _grid.SetCellStyle(r, c, value);
                    }
                }
            }
        }

        /// <summary>A style of this range's cells alone: the one they already share if it was made for them, else a new
        /// one taking over the top left cell's style.</summary>
        public CellStyle StyleNew
        {
            get
            {
                var style = Style;
                if (style != null && _grid.IsOwnedCellStyle(style) && AllCellsHave(style))
                {
                    return style;
                }

                var styleNew = _grid.NewOwnedCellStyle();
                styleNew.MergeWith(style);
                Style = styleNew;
                return styleNew;
            }
        }

        internal bool Contains(int row, int col) => ContainsRow(row) && ContainsCol(col);

        internal bool ContainsRow(int row) => row >= TopRow && row <= BottomRow;

        public bool ContainsCol(int col) => col >= LeftCol && col <= RightCol;

        private bool AllCellsHave(CellStyle style)
        {
            for (var r = TopRow; r <= BottomRow; r++)
            {
                for (var c = LeftCol; c <= RightCol; c++)
                {
                    if (_grid.GetCellStyle(r, c) != style)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
