// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: what lies under
// a point of the grid.
namespace C1.Win.C1FlexGrid
{
    public struct HitTestInfo
    {
        internal HitTestInfo(HitTestTypeEnum type, int row, int column)
        {
            Type = type;
            Row = row;
            Column = column;
        }

        public HitTestTypeEnum Type { get; }

        /// <summary>The row under the point, or -1.</summary>
        public int Row { get; }

        /// <summary>The column under the point, or -1.</summary>
        public int Column { get; }
    }
}
