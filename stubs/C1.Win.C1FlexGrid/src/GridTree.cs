// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the outline
// settings (the column showing the tree, its indent and look) and sorting by tree level.
namespace C1.Win.C1FlexGrid
{
    using System.Linq;

    public class GridTree
    {
        private readonly C1FlexGrid _grid;
        private int _column = -1;
        private int _indent = 16;
        private TreeStyleFlags _style = TreeStyleFlags.CompleteLeaf;

        internal GridTree(C1FlexGrid grid)
        {
            _grid = grid;
        }

        /// <summary>The column showing the outline; -1 shows none.</summary>
        public int Column
        {
            get => _column;
            set
            {
                _column = value;
                _grid.Repaint();
            }
        }

        public int Indent
        {
            get => _indent;
            set
            {
                _indent = value;
                _grid.Repaint();
            }
        }

        public TreeStyleFlags Style
        {
            get => _style;
            set
            {
                _style = value;
                _grid.Repaint();
            }
        }

        /// <summary>Sorts the nodes of one level among their siblings by the values in columns col1 to col2.</summary>
        public void Sort(int level, SortFlags order, int col1, int col2)
        {
            if (level <= 0)
            {
                _grid.TreeSortChildren(-1, order, col1, col2);
                return;
            }

            var parents = _grid.Rows.Where(r => r.Index >= _grid.Rows.Fixed && r.IsNode && r.LevelValue == level - 1).ToList();
            foreach (var parent in parents)
            {
                _grid.TreeSortChildren(parent.Index, order, col1, col2);
            }
        }
    }
}
