// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: a grid row
// holding its cells' data, styles and check states, and its place in the outline tree.
namespace C1.Win.C1FlexGrid
{
    using System.Collections.Generic;

    public class Row : RowCol
    {
        private Node _node;
        private bool _isNode;
        private int _height = -1;

        internal Row(C1FlexGrid grid) : base(grid)
        {
        }

        public object this[int col]
        {
            get => Grid.GetData(Index, col);
            set => Grid.SetData(Index, col, value);
        }

        public object this[string columnName]
        {
            get => Grid.GetData(Index, Grid.Cols.IndexOf(columnName));
            set => Grid.SetData(Index, Grid.Cols.IndexOf(columnName), value);
        }

        /// <summary>False also while a collapsed node above hides the row.</summary>
        public override bool Visible
        {
            get => base.Visible && !HiddenByTree;
            set => base.Visible = value;
        }

        internal int Height
        {
            get => _height;
            set
            {
                _height = value;
                Grid.OnLayoutChanged();
            }
        }

        internal int HeightDisplay => _height >= 0 ? _height : Grid.Rows.DefaultSize;

        /// <summary>An outline row: it shows a tree button in Tree.Column and heads the rows below it down to the
        /// next node row of its level or a higher one.</summary>
        public bool IsNode
        {
            get => _isNode;
            set
            {
                if (_isNode != value)
                {
                    _isNode = value;
                    Grid.OnLayoutChanged();
                }
            }
        }

        public Node Node => _node ?? (_node = new Node(this));

        public override void Move(int indexNew) => Grid.Rows.Move(Index, indexNew);

        internal Dictionary<Column, object> Data { get; } = new Dictionary<Column, object>();

        internal Dictionary<Column, CellStyle> CellStyles { get; } = new Dictionary<Column, CellStyle>();

        internal Dictionary<Column, CheckEnum> Checks { get; } = new Dictionary<Column, CheckEnum>();

        internal int LevelValue { get; set; }

        internal bool CollapsedValue { get; set; }

        internal bool HiddenByTree
        {
            get
            {
                Grid.EnsureLayout();
                return HiddenValue;
            }
        }

        internal bool HiddenValue { get; set; }

        internal int ShownPosition { get; set; } = -1;
    }
}
