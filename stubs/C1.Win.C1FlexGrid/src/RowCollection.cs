// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the grid's rows;
// the first Fixed rows are the headers.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class RowCollection : IEnumerable<Row>
    {
        private readonly C1FlexGrid _grid;
        private readonly List<Row> _rows = new List<Row>();
        private int _fixed = 1;
        private int _defaultSize = 17;

        internal RowCollection(C1FlexGrid grid)
        {
            _grid = grid;
            Count = 1;
        }

        public Row this[int index] => _rows[index];

        public int Count
        {
            get => _rows.Count;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                if (value < _rows.Count)
                {
                    RemoveRange(value, _rows.Count - value);
                }

                while (_rows.Count < value)
                {
                    Insert(_rows.Count);
                }
            }
        }

        public int Fixed
        {
            get => _fixed;
            set
            {
                _fixed = Math.Max(0, value);
                if (Count < _fixed)
                {
                    Count = _fixed;
                }

                _grid.OnLayoutChanged();
            }
        }

        public int DefaultSize
        {
            get => _defaultSize;
            set
            {
                _defaultSize = value;
                _grid.OnLayoutChanged();
            }
        }

        public Row Add() => Insert(_rows.Count);

        public Row Insert(int index)
        {
            var row = new Row(_grid);
            _rows.Insert(index, row);
            Renumber(index);
            if (index == 0 && _fixed > 0)
            {
                // A new first row is the caption row: it shows the captions the columns keep.
                foreach (var column in _grid.Cols)
                {
                    row.Data[column] = column.CaptionValue;
                }
            }

            _grid.OnRowsChanged(index);
            return row;
        }

        /// <summary>
        /// Internal in this stub, unlike C1FlexGrid, where Rows.Remove(int) is public.
        /// </summary>
        internal void Remove(int index) => RemoveRange(index, 1);

        public void Remove(Row row)
        {
            if (row != null && row.Grid == _grid && row.IndexValue < _rows.Count && _rows[row.IndexValue] == row)
            {
                Remove(row.IndexValue);
            }
        }

        public void RemoveRange(int index, int count)
        {
            if (count <= 0)
            {
                return;
            }

            _grid.CancelEditing();
            for (var i = index; i < index + count; i++)
            {
                _rows[i].IndexValue = -1;
            }

            _rows.RemoveRange(index, count);
            Renumber(index);
            _grid.OnRowsChanged(index);
        }

        public bool Contains(Row row) => row != null && _rows.Contains(row);

        public IEnumerator<Row> GetEnumerator() => _rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Internal in this stub, unlike C1FlexGrid, where Rows.Move is public; code outside the
        /// stub reaches it through Row.Move.
        /// </summary>
        internal void Move(int indexOld, int indexNew) => MoveRange(indexOld, indexOld + 1, indexNew);

        /// <summary>Moves the rows [start, end) to stand before the row now at dest (dest outside the range).</summary>
        internal void MoveRange(int start, int end, int dest)
        {
            if (dest >= start && dest <= end)
            {
                return;
            }

            _grid.CancelEditing();
            var block = _rows.GetRange(start, end - start);
            _rows.RemoveRange(start, end - start);
            if (dest > start)
            {
                dest -= block.Count;
            }

            _rows.InsertRange(dest, block);
            Renumber(0);
            _grid.OnRowsChanged(Math.Min(start, dest));
        }

        /// <summary>Puts the rows from start on in the given order (a permutation of rows[start, start + count)).</summary>
        internal void Reorder(int start, IList<Row> order)
        {
            for (var i = 0; i < order.Count; i++)
            {
                _rows[start + i] = order[i];
            }

            Renumber(start);
            _grid.OnRowsChanged(start);
        }

        private void Renumber(int from)
        {
            for (var i = from; i < _rows.Count; i++)
            {
                _rows[i].IndexValue = i;
            }
        }
    }
}
