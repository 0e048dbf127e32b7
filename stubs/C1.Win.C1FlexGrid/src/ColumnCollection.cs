// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the grid's
// columns; the first Fixed columns do not scroll.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class ColumnCollection : IEnumerable<Column>
    {
        private readonly C1FlexGrid _grid;
        private readonly List<Column> _cols = new List<Column>();
        private int _fixed;
        private int _defaultSize = 75;

        internal ColumnCollection(C1FlexGrid grid)
        {
            _grid = grid;
        }

        public Column this[int index] => _cols[index];

        /// <summary>The column of that name, or null.</summary>
        public Column this[string name]
        {
            get
            {
                var index = IndexOf(name);
                return index < 0 ? null : _cols[index];
            }
        }

        public int Count
        {
            get => _cols.Count;
            set
            {
                if (value < _cols.Count)
                {
                    for (var i = _cols.Count - 1; i >= value; i--)
                    {
                        Remove(i);
                    }
                }

                while (_cols.Count < value)
                {
                    Insert(_cols.Count);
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

        /// <summary>
        /// DefaultSize is internal in this stub, whereas C1FlexGrid exposes Cols.DefaultSize as a
        /// public property, so code outside this assembly cannot read or set it here.
        /// </summary>
        internal int DefaultSize
        {
            get => _defaultSize;
            set
            {
                _defaultSize = value;
                _grid.OnLayoutChanged();
            }
        }

        public Column Add() => Insert(_cols.Count);

        public Column Insert(int index)
        {
            var column = new Column(_grid);
            _cols.Insert(index, column);
            Renumber(index);
            _grid.OnColsChanged(index);
            return column;
        }

        public void Remove(int index)
        {
            _grid.CancelEditing();
            var column = _cols[index];
            _cols.RemoveAt(index);
            column.IndexValue = -1;
            foreach (var row in _grid.Rows)
            {
                row.Data.Remove(column);
                row.CellStyles.Remove(column);
                row.Checks.Remove(column);
            }

            Renumber(index);
            _grid.OnColsChanged(index);
        }

        public void Remove(Column column)
        {
            if (column != null && column.IndexValue >= 0 && column.IndexValue < _cols.Count && _cols[column.IndexValue] == column)
            {
                Remove(column.IndexValue);
            }
        }

        public bool Contains(string name) => IndexOf(name) >= 0;

        public IEnumerator<Column> GetEnumerator() => _cols.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal int IndexOf(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return -1;
            }

            var index = _cols.FindIndex(c => c.Name == name);
            return index >= 0 ? index : _cols.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Move is internal in this stub, whereas C1FlexGrid offers Move publicly on its column
        /// collection.
        /// </summary>
        internal void Move(int indexOld, int indexNew)
        {
            if (indexOld == indexNew)
            {
                return;
            }

            _grid.CancelEditing();
            var column = _cols[indexOld];
            _cols.RemoveAt(indexOld);
            _cols.Insert(Math.Max(0, Math.Min(indexNew, _cols.Count)), column);
            Renumber(0);
            _grid.OnColsChanged(Math.Min(indexOld, indexNew));
        }

        private void Renumber(int from)
        {
            for (var i = from; i < _cols.Count; i++)
            {
                _cols[i].IndexValue = i;
            }
        }
    }
}
