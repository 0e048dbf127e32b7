// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the ranges the
// code merges into one cell (MergedRanges).
namespace C1.Win.C1FlexGrid
{
    using System.Collections;
    using System.Collections.Generic;

    public class CellRangeCollection : IEnumerable<CellRange>
    {
        private readonly C1FlexGrid _grid;
        private readonly List<CellRange> _ranges = new List<CellRange>();

        internal CellRangeCollection(C1FlexGrid grid)
        {
            _grid = grid;
        }

        public int Add(CellRange range)
        {
            _ranges.Add(range);
            _grid.Repaint();
            return _ranges.Count - 1;
        }

        public void Clear()
        {
            _ranges.Clear();
            _grid.Repaint();
        }

        public IEnumerator<CellRange> GetEnumerator() => _ranges.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
