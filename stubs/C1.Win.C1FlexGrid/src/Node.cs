// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the outline
// view of a row. The tree lives in the row order: a node row heads the rows below it down to the
// next node row of its level or a higher one; plain rows belong to the node row above them.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Linq;

    public class Node
    {
        internal Node(Row row)
        {
            Row = row;
        }

        public Row Row { get; }

        public int Level
        {
            get => Row.IsNode ? Row.LevelValue : Grid.TreeParentLevel(Row.Index) + 1;
            set
            {
                Row.LevelValue = value;
                Grid.OnLayoutChanged();
            }
        }

        public bool Collapsed
        {
            get => Row.IsNode && Row.CollapsedValue;
            set => Grid.SetCollapsed(Row, value);
        }

        public bool Expanded
        {
            get => !Collapsed;
            set => Collapsed = !value;
        }

        /// <summary>The number of rows and nodes directly below this node.</summary>
        public int Children => Grid.TreeChildren(Row.Index).Count;

        public Node[] Nodes => Grid.TreeChildren(Row.Index).Select(i => Grid.Rows[i].Node).ToArray();

        private C1FlexGrid Grid => Row.Grid;

        public Node GetNode(NodeTypeEnum nodeType)
        {
            var index = Grid.TreeGetNode(Row.Index, nodeType);
            return index < 0 ? null : Grid.Rows[index].Node;
        }

        /// <summary>Inserts a new node row at the place named and writes data (when given) into its tree cell.</summary>
        public Node AddNode(NodeTypeEnum nodeType, object data)
        {
            var row = Grid.TreeAddNode(Row.Index, nodeType);
            if (data != null)
            {
                Grid.SetData(row.Index, Math.Max(0, Grid.Tree.Column), data);
            }

            return row.Node;
        }

        /// <summary>Removes the row and every row below it in the tree.</summary>
        public void RemoveNode() => Grid.TreeRemove(Row.Index);

        public void Move(NodeMoveEnum moveTo) => Move(moveTo, null);

        public void Move(NodeMoveEnum moveTo, Node targetNode) => Grid.TreeMove(Row, moveTo, targetNode?.Row);

        /// <summary>Sorts the child nodes (with their rows) by the values in columns col1 to col2.</summary>
        public void Sort(SortFlags order, int col1, int col2) => Grid.TreeSortChildren(Row.Index, order, col1, col2);
    }
}
