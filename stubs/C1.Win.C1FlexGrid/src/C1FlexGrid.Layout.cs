// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the geometry of
// the grid (shown rows, column positions, scrolling, hit testing and sizing rows and columns to
// their contents). Fixed rows stay at the top and fixed columns at the left; the other rows scroll
// by whole rows, the other columns by pixels.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid.Util.BaseControls;

    public partial class C1FlexGrid
    {
        private const int ResizeZone = 3;
        private static readonly Graphics MeasureGraphics = Graphics.FromImage(new Bitmap(1, 1));
        private readonly List<Row> _shownRows = new List<Row>();
        private VScrollBar _vScroll;
        private HScrollBar _hScroll;
        private bool _layoutDirty = true;
        private bool _inLayout;
        private bool _inScrollUpdate;
        private int _topIndex;
        private int _scrollX;
        private int[] _colLeft = new int[0];
        private int[] _colWidth = new int[0];
        private int _fixedWidth;
        private int _fixedHeight;
        private int _scrollWidth;
        private Rectangle _view;
        private bool _hasNodes;

        /// <summary>The first scrolled row on display, or -1.</summary>
        public int TopRow
        {
            // TopRow can only be read in this stub, while in C1FlexGrid it can also be set to
            // scroll a row to the top.
            get
            {
                EnsureLayout();
                return _shownRows.Count == 0 ? -1 : _shownRows[Math.Min(_topIndex, _shownRows.Count - 1)].Index;
            }
        }

        /// <summary>The first scrolled column on display, or -1.</summary>
        public int LeftCol
        {
            // LeftCol can only be read in this stub, while in C1FlexGrid it can also be set to
            // scroll a column to the left edge.
            get
            {
                EnsureLayout();
                for (var c = Cols.Fixed; c < Cols.Count; c++)
                {
                    if (_colWidth[c] > 0 && _colLeft[c] + _colWidth[c] > _fixedWidth + _scrollX)
                    {
                        return c;
                    }
                }

                return -1;
            }
        }

        /// <summary>The cell's rectangle in client coordinates (empty for a row or column not shown).</summary>
        public Rectangle GetCellRect(int row, int col)
        {
            EnsureLayout();
            var top = RowTop(row);
            if (top == null || col < 0 || col >= Cols.Count || _colWidth[col] == 0)
            {
                return Rectangle.Empty;
            }

            return new Rectangle(ColScreenLeft(col), top.Value, _colWidth[col], Rows[row].HeightDisplay);
        }

        /// <summary>Scrolls so that the cell is on display.</summary>
        public void ShowCell(int row, int col)
        {
            EnsureLayout();
            if (row >= Rows.Fixed && row < Rows.Count && Rows[row].ShownPosition >= 0)
            {
                var position = Rows[row].ShownPosition;
                if (position < _topIndex)
                {
                    _topIndex = position;
                }
                else
                {
                    var height = 0;
                    for (var p = position; p >= _topIndex; p--)
                    {
                        height += _shownRows[p].HeightDisplay;
                        if (height > _view.Height - _fixedHeight && p < position)
                        {
                            _topIndex = p + 1;
                            break;
                        }
                    }
                }
            }

            if (col >= Cols.Fixed && col < Cols.Count && _colWidth[col] > 0)
            {
                var left = _colLeft[col] - _fixedWidth;
                var viewWidth = Math.Max(0, _view.Width - _fixedWidth);
                if (left < _scrollX)
                {
                    _scrollX = left;
                }
                else if (left + _colWidth[col] > _scrollX + viewWidth)
                {
                    _scrollX = Math.Min(left, left + _colWidth[col] - viewWidth);
                }
            }

            UpdateScrollBars();
            Repaint();
        }

        public HitTestInfo HitTest() => HitTest(PointToClient(MousePosition));

        public HitTestInfo HitTest(int x, int y) => HitTest(new Point(x, y));

        public HitTestInfo HitTest(Point point)
        {
            EnsureLayout();
            if (!_view.Contains(point))
            {
                return new HitTestInfo(HitTestTypeEnum.None, -1, -1);
            }

            var row = RowAt(point.Y);
            var col = ColAt(point.X);
            if (row < 0 || col < 0)
            {
                return new HitTestInfo(HitTestTypeEnum.None, row, col);
            }

            if (row < Rows.Fixed)
            {
                var right = ColScreenLeft(col) + _colWidth[col];
                if (Math.Abs(point.X - right) <= ResizeZone)
                {
                    return new HitTestInfo(HitTestTypeEnum.ColumnResize, row, col);
                }

                if (point.X - ColScreenLeft(col) <= ResizeZone && PreviousShownCol(col) >= 0)
                {
                    return new HitTestInfo(HitTestTypeEnum.ColumnResize, row, PreviousShownCol(col));
                }

                return new HitTestInfo(col < Cols.Fixed ? HitTestTypeEnum.RowHeader : HitTestTypeEnum.ColumnHeader, row, col);
            }

            // The tree's buttons work in a fixed column too.
            var cell = GetCellRect(row, col);
            if (TreeButtonRect(row, col, cell).Contains(point))
            {
                return new HitTestInfo(HitTestTypeEnum.TreeButton, row, col);
            }

            if (col < Cols.Fixed)
            {
                return new HitTestInfo(HitTestTypeEnum.RowHeader, row, col);
            }

            if (HasCheckBox(row, col) && CheckBoxRect(row, col, cell).Contains(point))
            {
                return new HitTestInfo(HitTestTypeEnum.Checkbox, row, col);
            }

            return new HitTestInfo(HitTestTypeEnum.Cell, row, col);
        }

        public void AutoSizeCol(int col) => AutoSizeCol(col, 0);

        public void AutoSizeCols() => AutoSizeCols(0);

        /// <summary>Sizes every column to its widest text plus extraSpace pixels.</summary>
        public void AutoSizeCols(int extraSpace)
        {
            BeginUpdate();
            for (var c = 0; c < Cols.Count; c++)
            {
                AutoSizeCol(c, extraSpace);
            }

            EndUpdate();
        }

        /// <summary>Sizes the row to the highest text of its cells (texts wrap where the style says so or hold line breaks).</summary>
        public void AutoSizeRow(int row)
        {
            var height = Rows.DefaultSize;
            for (var c = 0; c < Cols.Count; c++)
            {
                if (!Cols[c].Visible)
                {
                    continue;
                }

                var text = GetDataDisplay(row, c);
                if (text.Length == 0)
                {
                    continue;
                }

                var style = ResolveStyle(row, c);
                var width = Cols[c].WidthDisplay - 4;
                var size = style.WordWrap || text.Contains("\n")
                    ? MeasureGraphics.MeasureString(text, style.Font, Math.Max(1, width))
                    : MeasureGraphics.MeasureString(text, style.Font);
                height = Math.Max(height, (int)Math.Ceiling(size.Height) + 4);
            }

            Rows[row].Height = height;
        }

        public void AutoSizeRows()
        {
            BeginUpdate();
            for (var r = 0; r < Rows.Count; r++)
            {
                AutoSizeRow(r);
            }

            EndUpdate();
        }

        internal void OnLayoutChanged()
        {
            _layoutDirty = true;
            Repaint();
        }

        /// <summary>Brings the shown rows, the column positions and the scroll bars up to date.</summary>
        internal void EnsureLayout()
        {
            if (!_layoutDirty || _inLayout)
            {
                return;
            }

            _inLayout = true;
            try
            {
                _layoutDirty = false;
                BuildShownRows();
                BuildColumns();
                UpdateScrollBars();
            }
            finally
            {
                _inLayout = false;
            }
        }

        private void AutoSizeCol(int col, int extraSpace)
        {
            var column = Cols[col];
            var width = 0;
            var treeColumn = col == Tree.Column && col >= 0;
            for (var r = 0; r < Rows.Count; r++)
            {
                var row = Rows[r];
                if (!row.Visible)
                {
                    continue;
                }

                var text = GetDataDisplay(r, col);
                var extra = 0;
                if (treeColumn && r >= Rows.Fixed)
                {
                    extra += TreeIndent(row);
                }

                if (HasCheckBox(r, col))
                {
                    extra += 16;
                }

                if (text.Length > 0)
                {
                    var style = ResolveStyle(r, col);
                    extra += (int)Math.Ceiling(MeasureGraphics.MeasureString(text, style.Font).Width);
                }

                width = Math.Max(width, extra);
            }

            if (width > 0)
            {
                column.Width = width + 6 + extraSpace;
            }
        }

        private void BuildShownRows()
        {
            _shownRows.Clear();
            _hasNodes = false;
            var hiding = false;
            var hideLevel = 0;
            for (var i = 0; i < Rows.Count; i++)
            {
                var row = Rows[i];
                row.ShownPosition = -1;
                row.HiddenValue = false;
                if (i < Rows.Fixed)
                {
                    continue;
                }

                if (hiding)
                {
                    if (row.IsNode && row.LevelValue <= hideLevel)
                    {
                        hiding = false;
                    }
                    else
                    {
                        row.HiddenValue = true;
                        continue;
                    }
                }

                _hasNodes |= row.IsNode;
                if (row.IsNode && row.CollapsedValue)
                {
                    hiding = true;
                    hideLevel = row.LevelValue;
                }

                if (row.VisibleValue)
                {
                    row.ShownPosition = _shownRows.Count;
                    _shownRows.Add(row);
                }
            }

            _fixedHeight = 0;
            for (var i = 0; i < Rows.Fixed && i < Rows.Count; i++)
            {
                if (Rows[i].VisibleValue)
                {
                    _fixedHeight += Rows[i].HeightDisplay;
                }
            }
        }

        private void BuildColumns()
        {
            var count = Cols.Count;
            _colLeft = new int[count];
            _colWidth = new int[count];
            var x = 0;
            var lastShown = -1;
            for (var c = 0; c < count; c++)
            {
                if (c == Cols.Fixed)
                {
                    _fixedWidth = x;
                }

                _colLeft[c] = x;
                _colWidth[c] = Cols[c].Visible ? Math.Max(0, Cols[c].WidthDisplay) : 0;
                if (_colWidth[c] > 0)
                {
                    lastShown = c;
                }

                x += _colWidth[c];
            }

            if (Cols.Fixed >= count)
            {
                _fixedWidth = x;
            }

            _view = ViewRectangle(false, false);
            if (_extendLastCol && lastShown >= 0 && x < _view.Width)
            {
                _colWidth[lastShown] += _view.Width - x;
                x = _view.Width;
            }

            _scrollWidth = Math.Max(0, x - _fixedWidth);
        }

        private Rectangle ViewRectangle(bool vertical, bool horizontal)
        {
            var rectangle = ClientRectangle;
            if (_borderStyle != BorderStyleEnum.None)
            {
                rectangle.Inflate(-1, -1);
            }

            if (vertical)
            {
                rectangle.Width -= SystemInformation.VerticalScrollBarWidth;
            }

            if (horizontal)
            {
                rectangle.Height -= SystemInformation.HorizontalScrollBarHeight;
            }

            rectangle.Width = Math.Max(0, rectangle.Width);
            rectangle.Height = Math.Max(0, rectangle.Height);
            return rectangle;
        }

        private void InitializeScrollBars()
        {
            _vScroll = new VScrollBar { Visible = false, TabStop = false, Cursor = Cursors.Default };
            _hScroll = new HScrollBar { Visible = false, TabStop = false, Cursor = Cursors.Default };
            _vScroll.ValueChanged += (sender, e) =>
            {
                if (!_inScrollUpdate)
                {
                    FinishEditingCore(false);
                    _topIndex = _vScroll.Value;
                    Repaint();
                }
            };
            _hScroll.ValueChanged += (sender, e) =>
            {
                if (!_inScrollUpdate)
                {
                    FinishEditingCore(false);
                    _scrollX = _hScroll.Value;
                    Repaint();
                }
            };
            Controls.Add(_vScroll);
            Controls.Add(_hScroll);
        }

        private void UpdateScrollBars()
        {
            var rowsHeight = 0;
            foreach (var row in _shownRows)
            {
                rowsHeight += row.HeightDisplay;
            }

            var needV = false;
            var needH = false;
            for (var pass = 0; pass < 2; pass++)
            {
                var view = ViewRectangle(needV, needH);
                needV = (_scrollBars & ScrollBars.Vertical) != 0 && _fixedHeight + rowsHeight > view.Height;
                needH = (_scrollBars & ScrollBars.Horizontal) != 0 && _fixedWidth + _scrollWidth > view.Width;
            }

            _view = ViewRectangle(needV, needH);

            // The last top row that still fills the view.
            var maxTop = _shownRows.Count;
            var height = 0;
            while (maxTop > 0 && height + _shownRows[maxTop - 1].HeightDisplay <= Math.Max(1, _view.Height - _fixedHeight))
            {
                height += _shownRows[--maxTop].HeightDisplay;
            }

            maxTop = Math.Min(maxTop, Math.Max(0, _shownRows.Count - 1));
            _topIndex = Math.Max(0, Math.Min(_topIndex, maxTop));
            var maxScrollX = Math.Max(0, _fixedWidth + _scrollWidth - _view.Width);
            _scrollX = Math.Max(0, Math.Min(_scrollX, maxScrollX));

            _inScrollUpdate = true;
            try
            {
                var pageRows = Math.Max(1, _shownRows.Count - maxTop);
                _vScroll.Visible = needV;
                if (needV)
                {
                    _vScroll.SetBounds(_view.Right, _view.Top, SystemInformation.VerticalScrollBarWidth, _view.Height);
                    _vScroll.Minimum = 0;
                    _vScroll.Maximum = maxTop + pageRows - 1;
                    _vScroll.LargeChange = pageRows;
                    _vScroll.SmallChange = 1;
                    _vScroll.Value = _topIndex;
                }

                _hScroll.Visible = needH;
                if (needH)
                {
                    _hScroll.SetBounds(_view.Left, _view.Bottom, _view.Width, SystemInformation.HorizontalScrollBarHeight);
                    _hScroll.Minimum = 0;
                    _hScroll.Maximum = Math.Max(0, _fixedWidth + _scrollWidth - 1);
                    _hScroll.LargeChange = Math.Max(1, _view.Width);
                    _hScroll.SmallChange = 20;
                    _hScroll.Value = _scrollX;
                }
            }
            finally
            {
                _inScrollUpdate = false;
            }
        }

        private void ScrollRows(int delta)
        {
            EnsureLayout();
            _topIndex = Math.Max(0, _topIndex + delta);
            UpdateScrollBars();
            Repaint();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _layoutDirty = true;
            EnsureLayout();
            Invalidate();
        }

        /// <summary>The row's top in client coordinates, also for rows scrolled out of view; null for a row not shown.</summary>
        private int? RowTop(int row)
        {
            if (row < 0 || row >= Rows.Count)
            {
                return null;
            }

            var y = _view.Top;
            if (row < Rows.Fixed)
            {
                if (!Rows[row].VisibleValue)
                {
                    return null;
                }

                for (var i = 0; i < row; i++)
                {
                    y += Rows[i].VisibleValue ? Rows[i].HeightDisplay : 0;
                }

                return y;
            }

            var position = Rows[row].ShownPosition;
            if (position < 0)
            {
                return null;
            }

            y += _fixedHeight;
            if (position >= _topIndex)
            {
                for (var p = _topIndex; p < position; p++)
                {
                    y += _shownRows[p].HeightDisplay;
                }
            }
            else
            {
                for (var p = position; p < _topIndex; p++)
                {
                    y -= _shownRows[p].HeightDisplay;
                }
            }

            return y;
        }

        private int ColScreenLeft(int col) => _view.Left + _colLeft[col] - (col >= Cols.Fixed ? _scrollX : 0);

        private int RowAt(int y)
        {
            var top = _view.Top;
            for (var i = 0; i < Rows.Fixed && i < Rows.Count; i++)
            {
                if (!Rows[i].VisibleValue)
                {
                    continue;
                }

                var height = Rows[i].HeightDisplay;
                if (y >= top && y < top + height)
                {
                    return i;
                }

                top += height;
            }

            top = _view.Top + _fixedHeight;
            for (var p = _topIndex; p < _shownRows.Count && top < _view.Bottom; p++)
            {
                var height = _shownRows[p].HeightDisplay;
                if (y >= top && y < top + height)
                {
                    return _shownRows[p].Index;
                }

                top += height;
            }

            return -1;
        }

        private int ColAt(int x)
        {
            for (var c = 0; c < Cols.Count; c++)
            {
                if (_colWidth[c] == 0)
                {
                    continue;
                }

                var left = ColScreenLeft(c);
                if (c >= Cols.Fixed && left + _colWidth[c] <= _view.Left + _fixedWidth)
                {
                    continue;
                }

                if (x >= left && x < left + _colWidth[c])
                {
                    return c;
                }
            }

            return -1;
        }

        private int PreviousShownCol(int col)
        {
            for (var c = col - 1; c >= 0; c--)
            {
                if (_colWidth[c] > 0)
                {
                    return c;
                }
            }

            return -1;
        }

        /// <summary>The indent of the tree column's text in a row: the node's level, plus room for the tree button.</summary>
        private int TreeIndent(Row row)
        {
            if (Tree.Column < 0 || Tree.Style == TreeStyleFlags.None || row.Index < Rows.Fixed || !HasNodes())
            {
                return 0;
            }

            return Math.Max(0, row.Node.Level) * Tree.Indent + 14;
        }

        private Rectangle TreeButtonRect(int row, int col, Rectangle cell)
        {
            if (col != Tree.Column || (Tree.Style & TreeStyleFlags.Symbols) == 0 || !Rows[row].IsNode || TreeEnd(row) == row + 1)
            {
                return Rectangle.Empty;
            }

            var x = cell.Left + 2 + Rows[row].LevelValue * Tree.Indent;
            return new Rectangle(x, cell.Top + (cell.Height - 9) / 2, 9, 9);
        }

        private Rectangle CheckBoxRect(int row, int col, Rectangle cell)
        {
            var left = cell.Left + 3 + (col == Tree.Column ? TreeIndent(Rows[row]) : 0);
            if (GetDataDisplay(row, col).Length == 0 && col != Tree.Column)
            {
                left = cell.Left + (cell.Width - 13) / 2;
            }

            return new Rectangle(left, cell.Top + (cell.Height - 13) / 2, 13, 13);
        }

        private bool HasNodes()
        {
            EnsureLayout();
            return _hasNodes;
        }
    }
}
