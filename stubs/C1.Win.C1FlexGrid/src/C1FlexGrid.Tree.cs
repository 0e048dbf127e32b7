// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the outline tree
// kept in the row order, and sorting. A node row at level L heads the rows below it down to the next
// node row of level L or higher; a plain row belongs to the node row above it.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public partial class C1FlexGrid
    {
        /// <summary>Sorts the rows below the headers by the values of columns col1 to col2. In an outline the top level
        /// nodes are sorted, each keeping its rows below it.</summary>
        public void Sort(SortFlags order, int col1, int col2) => TreeSortChildren(-1, order, col1, col2);

        /// <summary>Closes or opens the node row; false where that changes nothing.</summary>
        internal bool SetCollapsed(Row row, bool collapsed)
        {
            // A node that heads no rows has nothing to hide: it stays expanded.
            if (!row.IsNode || row.CollapsedValue == collapsed || (collapsed && TreeEnd(row.Index) == row.Index + 1))
            {
                return false;
            }

            if (Editor != null)
            {
                FinishEditingCore(false);
            }

            row.CollapsedValue = collapsed;
            OnLayoutChanged();
            if (collapsed && _row > row.Index && _row < TreeEnd(row.Index))
            {
                SelectCore(row.Index, _col, row.Index, _colSel, false);
            }

            OnAfterCollapse(new RowColEventArgs(row.Index, Math.Max(0, Tree.Column)));
            return true;
        }

        /// <summary>The index after the last row belonging to the row at index.</summary>
        internal int TreeEnd(int index)
        {
            var row = Rows[index];
            if (!row.IsNode)
            {
                return index + 1;
            }

            var end = index + 1;
            while (end < Rows.Count && !(Rows[end].IsNode && Rows[end].LevelValue <= row.LevelValue))
            {
                end++;
            }

            return end;
        }

        /// <summary>The node row above that the row belongs to, or -1.</summary>
        internal int TreeParent(int index)
        {
            var row = Rows[index];
            for (var i = index - 1; i >= Rows.Fixed; i--)
            {
                if (Rows[i].IsNode && (!row.IsNode || Rows[i].LevelValue < row.LevelValue))
                {
                    return i;
                }
            }

            return -1;
        }

        internal int TreeParentLevel(int index)
        {
            var parent = index >= Rows.Fixed ? TreeParent(index) : -1;
            return parent < 0 ? -1 : Rows[parent].LevelValue;
        }

        /// <summary>The rows directly below the node row at parent (-1: the top level).</summary>
        internal List<int> TreeChildren(int parent)
        {
            var result = new List<int>();
            var start = parent < 0 ? Rows.Fixed : parent + 1;
            var end = parent < 0 ? Rows.Count : TreeEnd(parent);
            for (var i = start; i < end; i = TreeEnd(i))
            {
                result.Add(i);
            }

            return result;
        }

        internal int TreeGetNode(int index, NodeTypeEnum nodeType)
        {
            if (nodeType == NodeTypeEnum.Parent)
            {
                return TreeParent(index);
            }

            if (nodeType == NodeTypeEnum.FirstChild || nodeType == NodeTypeEnum.LastChild)
            {
                if (!Rows[index].IsNode)
                {
                    return -1;
                }

                var children = TreeChildren(index);
                return children.Count == 0 ? -1 : nodeType == NodeTypeEnum.FirstChild ? children[0] : children[children.Count - 1];
            }

            var siblings = TreeChildren(TreeParent(index));
            var position = siblings.IndexOf(index);
            switch (nodeType)
            {
                case NodeTypeEnum.FirstSibling:
                    return siblings.Count > 0 ? siblings[0] : -1;
                case NodeTypeEnum.NextSibling:
                    return position >= 0 && position + 1 < siblings.Count ? siblings[position + 1] : -1;
                case NodeTypeEnum.PreviousSibling:
                    return position > 0 ? siblings[position - 1] : -1;
                default:
                    return -1;
            }
        }

        internal Row TreeAddNode(int index, NodeTypeEnum nodeType)
        {
            var level = Rows[index].Node.Level;
            int insertAt;
            switch (nodeType)
            {
                case NodeTypeEnum.FirstChild:
                    // After the plain rows of the node, which would otherwise fall under the new node.
                    insertAt = index + 1;
                    var end = TreeEnd(index);
                    while (insertAt < end && !Rows[insertAt].IsNode)
                    {
                        insertAt++;
                    }

                    level++;
                    break;
                case NodeTypeEnum.LastChild:
                    insertAt = TreeEnd(index);
                    level++;
                    break;
                case NodeTypeEnum.NextSibling:
                    insertAt = TreeEnd(index);
                    break;
                case NodeTypeEnum.PreviousSibling:
                    insertAt = index;
                    break;
                default:
                    throw new ArgumentException("A node can be added as first or last child or as next or previous sibling.", nameof(nodeType));
            }

            var row = Rows.Insert(insertAt);
            row.LevelValue = level;
            row.IsNode = true;
            return row;
        }

        internal void TreeRemove(int index) => Rows.RemoveRange(index, TreeEnd(index) - index);

        internal void TreeMove(Row row, NodeMoveEnum moveTo, Row target)
        {
            var index = row.Index;
            var end = TreeEnd(index);
            switch (moveTo)
            {
                case NodeMoveEnum.ChildOf:
                    if (target == null || (target.Index >= index && target.Index < end))
                    {
                        return;
                    }

                    if (row.IsNode)
                    {
                        var delta = target.Node.Level + 1 - row.LevelValue;
                        for (var i = index; i < end; i++)
                        {
                            Rows[i].LevelValue += delta;
                        }

                        Rows.MoveRange(index, end, TreeEnd(target.Index));
                    }
                    else
                    {
                        Rows.MoveRange(index, end, target.Index + 1);
                    }

                    break;
                case NodeMoveEnum.Last:
                    var parent = TreeParent(index);
                    var parentEnd = parent < 0 ? Rows.Count : TreeEnd(parent);
                    if (row.IsNode)
                    {
                        Rows.MoveRange(index, end, parentEnd);
                    }
                    else if (parent >= 0)
                    {
                        // A plain row stays before the child nodes, below which it would belong to them.
                        var dest = parent + 1;
                        while (dest < parentEnd && (!Rows[dest].IsNode || dest == index))
                        {
                            dest++;
                        }

                        Rows.MoveRange(index, end, dest);
                    }

                    break;
                case NodeMoveEnum.Down:
                    var next = TreeGetNode(index, NodeTypeEnum.NextSibling);
                    if (next >= 0)
                    {
                        Rows.MoveRange(index, end, TreeEnd(next));
                    }

                    break;
            }
        }

        /// <summary>Sorts the units below parent (-1: the top level) by columns col1..col2, each with its rows. Plain rows
        /// heading a node stay in front, as they belong to it only there.</summary>
        internal void TreeSortChildren(int parent, SortFlags order, int col1, int col2)
        {
            var children = TreeChildren(parent);
            if (children.Count < 2)
            {
                return;
            }

            var leading = 0;
            if (children.Any(i => Rows[i].IsNode))
            {
                while (leading < children.Count && !Rows[children[leading]].IsNode)
                {
                    leading++;
                }
            }

            var first = Math.Min(Math.Max(0, col1), Cols.Count - 1);
            var last = Math.Min(Math.Max(first, col2), Cols.Count - 1);
            var descending = (order & SortFlags.Descending) != 0;
            var units = children.Skip(leading).Select(i => Rows[i]).ToList();
            var sorted = units.Select((row, position) => new { row, position })
                              .OrderBy(u => u.row, Comparer<Row>.Create((a, b) => CompareRows(a, b, first, last, descending)))
                              .ThenBy(u => u.position)
                              .Select(u => u.row)
                              .ToList();
            if (sorted.SequenceEqual(units))
            {
                return;
            }

            var start = children[leading];
            var reorderedRows = new List<Row>();
            foreach (var unit in sorted)
            {
                var unitStart = unit.Index;
                var unitEnd = TreeEnd(unitStart);
                for (var i = unitStart; i < unitEnd; i++)
                {
                    reorderedRows.Add(Rows[i]);
                }
            }

            Rows.Reorder(start, reorderedRows);
        }

        /// <summary>Sorts every level of the outline (a click on a column header).</summary>
        private void SortAllLevels(SortFlags order, int col)
        {
            BeginUpdate();
            TreeSortChildren(-1, order, col, col);
            foreach (var node in Rows.Where(r => r.Index >= Rows.Fixed && r.IsNode).ToList())
            {
                TreeSortChildren(node.Index, order, col, col);
            }

            EndUpdate();
        }

        private int CompareRows(Row a, Row b, int col1, int col2, bool descending)
        {
            for (var c = col1; c <= col2; c++)
            {
                var result = CompareValues(GetData(a.Index, c), GetData(b.Index, c), a.Index, b.Index, c);
                if (result != 0)
                {
                    return descending ? -result : result;
                }
            }

            return 0;
        }

        private int CompareValues(object x, object y, int rowX, int rowY, int col)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }

            if (x.GetType() == y.GetType() && x is IComparable comparable)
            {
                return comparable.CompareTo(y);
            }

            return string.Compare(GetDataDisplay(rowX, col), GetDataDisplay(rowY, col), StringComparison.CurrentCulture);
        }
    }
}
