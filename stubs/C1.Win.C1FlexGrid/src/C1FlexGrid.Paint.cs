// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: drawing the grid
// with GDI+ (cell styles, selection, merged and spilled cells, outline buttons, check boxes) and
// printing it.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid.Util.BaseControls;

    public partial class C1FlexGrid
    {
        private static readonly Color LineColor = Color.FromArgb(218, 220, 224);

        /// <summary>Prints the grid on the default printer: the document name and header above, the footer below the cells.
        /// False when there is no printer or printing failed.</summary>
        public bool Print(string documentName, string header, string footer)
        {
            try
            {
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    return false;
                }

                using (var document = new PrintDocument())
                {
                    document.DocumentName = documentName ?? string.Empty;
                    if (!document.PrinterSettings.IsValid)
                    {
                        return false;
                    }

                    var next = Rows.Fixed;
                    document.BeginPrint += (sender, e) => next = Rows.Fixed;
                    document.PrintPage += (sender, e) => next = PrintPage(e, header, footer, next);
                    document.Print();
                }

                return true;
            }
            catch (Exception exception) when (exception is InvalidPrinterException || exception is InvalidOperationException
                                              || exception is System.ComponentModel.Win32Exception || exception is ArgumentException
                                              || exception is DllNotFoundException || exception is TypeInitializationException)
            {
                return false;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            EnsureLayout();
            var g = e.Graphics;
            using (var background = new SolidBrush(BackColor))
            {
                g.FillRectangle(background, ClientRectangle);
            }

            var fixedRows = new List<KeyValuePair<Row, int>>();
            var y = _view.Top;
            for (var i = 0; i < Rows.Fixed && i < Rows.Count; i++)
            {
                if (Rows[i].VisibleValue)
                {
                    fixedRows.Add(new KeyValuePair<Row, int>(Rows[i], y));
                    y += Rows[i].HeightDisplay;
                }
            }

            var scrollRows = new List<KeyValuePair<Row, int>>();
            y = _view.Top + _fixedHeight;
            for (var p = _topIndex; p < _shownRows.Count && y < _view.Bottom; p++)
            {
                scrollRows.Add(new KeyValuePair<Row, int>(_shownRows[p], y));
                y += _shownRows[p].HeightDisplay;
            }

            var fixedCols = Enumerable.Range(0, Math.Min(Cols.Fixed, Cols.Count)).Where(c => _colWidth[c] > 0).ToList();
            var scrollCols = Enumerable.Range(Cols.Fixed, Math.Max(0, Cols.Count - Cols.Fixed))
                                       .Where(c => _colWidth[c] > 0 && ColScreenLeft(c) + _colWidth[c] > _view.Left + _fixedWidth
                                                   && ColScreenLeft(c) < _view.Right)
                                       .ToList();
            var scrollArea = Rectangle.FromLTRB(_view.Left + _fixedWidth, _view.Top + _fixedHeight, _view.Right, _view.Bottom);
            var fixedRowsArea = Rectangle.FromLTRB(_view.Left + _fixedWidth, _view.Top, _view.Right, _view.Top + _fixedHeight);
            var fixedColsArea = Rectangle.FromLTRB(_view.Left, _view.Top + _fixedHeight, _view.Left + _fixedWidth, _view.Bottom);
            var cornerArea = Rectangle.FromLTRB(_view.Left, _view.Top, _view.Left + _fixedWidth, _view.Top + _fixedHeight);
            PaintRegion(g, scrollRows, scrollCols, scrollArea);
            PaintRegion(g, scrollRows, fixedCols, fixedColsArea);
            PaintRegion(g, fixedRows, scrollCols, fixedRowsArea);
            PaintRegion(g, fixedRows, fixedCols, cornerArea);
            g.ResetClip();

            if (_borderStyle != BorderStyleEnum.None)
            {
                var border = ClientRectangle;
                border.Width -= 1;
                border.Height -= 1;
                g.DrawRectangle(SystemPens.ControlDark, border);
            }

            base.OnPaint(e);
        }

        private void PaintRegion(Graphics g, List<KeyValuePair<Row, int>> rows, List<int> cols, Rectangle area)
        {
            if (rows.Count == 0 || cols.Count == 0 || area.Width <= 0 || area.Height <= 0)
            {
                return;
            }

            g.SetClip(area);
            var painted = new HashSet<long>();
            foreach (var pair in rows)
            {
                var row = pair.Key;
                var top = pair.Value;
                for (var i = 0; i < cols.Count; i++)
                {
                    var col = cols[i];
                    if (painted.Contains(Key(row.Index, col)))
                    {
                        continue;
                    }

                    var cell = new Rectangle(ColScreenLeft(col), top, _colWidth[col], row.HeightDisplay);
                    var range = GetMergedRange(row.Index, col);
                    if (!range.IsSingleCell)
                    {
                        var rect = RangeRectangle(range, cell);
                        for (var r = range.TopRow; r <= range.BottomRow; r++)
                        {
                            for (var c = range.LeftCol; c <= range.RightCol; c++)
                            {
                                painted.Add(Key(r, c));
                            }
                        }

                        var origin = Rows[range.TopRow].ShownPosition >= 0 || range.TopRow < Rows.Fixed ? range.TopRow : row.Index;
                        PaintCell(g, origin, range.LeftCol, rect, rect, true);
                        continue;
                    }

                    var textRect = cell;
                    if (_allowMerging == AllowMergingEnum.Spill && row.Index >= Rows.Fixed && col >= Cols.Fixed)
                    {
                        textRect = SpillRectangle(g, row, cols, i, cell, painted);
                    }

                    PaintCell(g, row.Index, col, cell, textRect, textRect.Width == cell.Width);
                }
            }
        }

        /// <summary>Lets a text too long for its cell run on over the empty cells right of it (Spill); those are drawn first.</summary>
        private Rectangle SpillRectangle(Graphics g, Row row, List<int> cols, int position, Rectangle cell, HashSet<long> painted)
        {
            var text = GetDataDisplay(row.Index, cols[position]);
            if (text.Length == 0 || HasCheckBox(row.Index, cols[position]))
            {
                return cell;
            }

            var style = ResolveStyle(row.Index, cols[position]);
            var needed = (int)Math.Ceiling(g.MeasureString(text, style.Font).Width) + 4;
            var rect = cell;
            var last = position;
            while (last + 1 < cols.Count && rect.Width < needed)
            {
                var col = cols[last + 1];
                if (GetDataDisplay(row.Index, col).Length > 0 || HasCheckBox(row.Index, col) || !GetMergedRange(row.Index, col).IsSingleCell)
                {
                    break;
                }

                rect = Rectangle.Union(rect, new Rectangle(ColScreenLeft(col), cell.Top, _colWidth[col], cell.Height));
                last++;
            }

            // The cells run over get their background first; only the last keeps its right grid line.
            for (var i = position + 1; i <= last; i++)
            {
                var neighbour = new Rectangle(ColScreenLeft(cols[i]), cell.Top, _colWidth[cols[i]], cell.Height);
                PaintCell(g, row.Index, cols[i], neighbour, neighbour, i == last);
                painted.Add(Key(row.Index, cols[i]));
            }

            return rect;
        }

        private Rectangle RangeRectangle(CellRange range, Rectangle cell)
        {
            var rect = cell;
            for (var r = range.TopRow; r <= range.BottomRow; r++)
            {
                var top = RowTop(r);
                if (top == null)
                {
                    continue;
                }

                for (var c = range.LeftCol; c <= range.RightCol; c++)
                {
                    if (c < Cols.Count && _colWidth[c] > 0)
                    {
                        rect = Rectangle.Union(rect, new Rectangle(ColScreenLeft(c), top.Value, _colWidth[c], Rows[r].HeightDisplay));
                    }
                }
            }

            return rect;
        }

        /// <summary>The merged range holding the cell: one of MergedRanges, or equal neighbours in the fixed cells of rows and
        /// columns that allow merging (modes FixedOnly and RestrictRows).</summary>
        internal CellRange GetMergedRange(int row, int col)
        {
            foreach (var range in MergedRanges)
            {
                if (range.Contains(row, col) && range.BottomRow < Rows.Count && range.RightCol < Cols.Count)
                {
                    return range;
                }
            }

            var fixedRow = row < Rows.Fixed;
            var fixedCol = col < Cols.Fixed;
            var mode = AllowMergingFixed;
            if ((fixedRow || fixedCol) && (mode == AllowMergingEnum.FixedOnly || mode == AllowMergingEnum.RestrictRows))
            {
                var text = GetDataDisplay(row, col);
                if (text.Length > 0)
                {
                    if (Rows[row].AllowMerging)
                    {
                        var left = col;
                        var right = col;
                        while (NextShown(left, -1) is int c && (c < Cols.Fixed) == fixedCol && GetDataDisplay(row, c) == text)
                        {
                            left = c;
                        }

                        while (NextShown(right, 1) is int c && (c < Cols.Fixed) == fixedCol && GetDataDisplay(row, c) == text)
                        {
                            right = c;
                        }

                        if (left != right)
                        {
                            return new CellRange(this, row, left, row, right);
                        }
                    }

                    if (Cols[col].AllowMerging)
                    {
                        var top = row;
                        var bottom = row;
                        while (top - 1 >= 0 && (top - 1 < Rows.Fixed) == fixedRow && GetDataDisplay(top - 1, col) == text)
                        {
                            top--;
                        }

                        while (bottom + 1 < Rows.Count && (bottom + 1 < Rows.Fixed) == fixedRow && GetDataDisplay(bottom + 1, col) == text)
                        {
                            bottom++;
                        }

                        if (top != bottom)
                        {
                            return new CellRange(this, top, col, bottom, col);
                        }
                    }
                }
            }

            return new CellRange(this, row, col, row, col);
        }

        private int? NextShown(int col, int step)
        {
            for (var c = col + step; c >= 0 && c < Cols.Count; c += step)
            {
                if (_colWidth[c] > 0)
                {
                    return c;
                }
            }

            return null;
        }

        private void PaintCell(Graphics g, int row, int col, Rectangle rect, Rectangle textRect, bool rightLine)
        {
            var fixedCell = row < Rows.Fixed || col < Cols.Fixed;
            var style = ResolveStyle(row, col);
            var highlighted = !fixedCell && IsCellHighlighted(row, col);
            var back = highlighted ? Styles.Highlight.BackColor : style.BackColor;
            var fore = highlighted ? Styles.Highlight.ForeColor : style.ForeColor;
            using (var brush = new SolidBrush(back))
            {
                g.FillRectangle(brush, rect);
            }

            var content = Rectangle.FromLTRB(textRect.Left + 2, textRect.Top + 1, textRect.Right - 2, textRect.Bottom - 1);
            if (row >= Rows.Fixed && col == Tree.Column)
            {
                var indent = TreeIndent(Rows[row]);
                var button = TreeButtonRect(row, col, rect);
                if (!button.IsEmpty)
                {
                    g.FillRectangle(Brushes.White, button);
                    g.DrawRectangle(SystemPens.ControlDark, button);
                    var middle = button.Top + button.Height / 2;
                    g.DrawLine(Pens.Black, button.Left + 2, middle, button.Right - 2, middle);
                    if (Rows[row].CollapsedValue)
                    {
                        var center = button.Left + button.Width / 2;
                        g.DrawLine(Pens.Black, center, button.Top + 2, center, button.Bottom - 2);
                    }
                }
                else if (indent > 0 && (Tree.Style & TreeStyleFlags.Lines) != 0)
                {
                    using (var pen = new Pen(SystemColors.ControlDark) { DashStyle = DashStyle.Dot })
                    {
                        var x = rect.Left + 6 + Math.Max(0, Rows[row].Node.Level) * Tree.Indent;
                        var middle = rect.Top + rect.Height / 2;
                        g.DrawLine(pen, x, middle, x + 6, middle);
                    }
                }

                content.X += indent;
                content.Width -= indent;
            }

            if (HasCheckBox(row, col))
            {
                var box = CheckBoxRect(row, col, rect);
                DrawCheckBox(g, box, GetCellCheck(row, col));
                content.X = Math.Max(content.X, box.Right + 3);
                content.Width = textRect.Right - 2 - content.X;
            }

            var text = GetDataDisplay(row, col);
            if (text.Length > 0 && content.Width > 0)
            {
                using (var format = CreateFormat(style, row, col))
                using (var brush = new SolidBrush(fore))
                {
                    g.DrawString(text, style.Font, brush, content, format);
                }
            }

            var line = fixedCell ? SystemPens.ControlDark : null;
            using (var gridLine = new Pen(LineColor))
            {
                var pen = line ?? gridLine;
                if (rightLine)
                {
                    g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                }

                g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }

            if (row == _row && col == _col && FocusRect != FocusRectEnum.None && !IsRowSelectionMode && Focused && Editor == null)
            {
                using (var pen = new Pen(SystemColors.WindowFrame) { DashStyle = DashStyle.Dot })
                {
                    g.DrawRectangle(pen, rect.Left, rect.Top, rect.Width - 2, rect.Height - 2);
                }
            }
        }

        private static void DrawCheckBox(Graphics g, Rectangle box, CheckEnum check)
        {
            var grayed = check == CheckEnum.TSGrayed;
            g.FillRectangle(grayed ? SystemBrushes.Control : Brushes.White, box);
            g.DrawRectangle(SystemPens.ControlDarkDark, box.Left, box.Top, box.Width - 1, box.Height - 1);
            if (check == CheckEnum.Checked || check == CheckEnum.TSChecked || grayed)
            {
                using (var pen = new Pen(grayed ? SystemColors.GrayText : SystemColors.ControlText, 2))
                {
                    g.DrawLines(pen, new[]
                    {
                        new Point(box.Left + 3, box.Top + 6),
                        new Point(box.Left + 5, box.Top + 9),
                        new Point(box.Right - 4, box.Top + 3)
                    });
                }
            }
        }

        private StringFormat CreateFormat(ResolvedStyle style, int row, int col)
        {
            var format = new StringFormat { Trimming = StringTrimming.EllipsisCharacter };
            if (!style.WordWrap)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }

            var align = style.TextAlign;
            if (align == TextAlignEnum.GeneralCenter)
            {
                var value = GetData(row, col);
                var numeric = row >= Rows.Fixed && ((value != null && IsNumericType(value.GetType()))
                                                    || (value == null && Cols[col].DataType != null && IsNumericType(Cols[col].DataType)));
                format.Alignment = numeric ? StringAlignment.Far : StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                return format;
            }

            var name = align.ToString();
            format.Alignment = name.StartsWith("Left") ? StringAlignment.Near : name.StartsWith("Center") ? StringAlignment.Center : StringAlignment.Far;
            format.LineAlignment = name.EndsWith("Top") ? StringAlignment.Near : name.EndsWith("Center") ? StringAlignment.Center : StringAlignment.Far;
            return format;
        }

        private bool IsCellHighlighted(int row, int col)
        {
            if (_row < 0 || (HighLight == HighLightEnum.WithFocus && !ContainsFocus))
            {
                return false;
            }

            var selection = Selection;
            if (IsRowSelectionMode)
            {
                return selection.ContainsRow(row);
            }

            return !(row == _row && col == _col) && selection.Contains(row, col);
        }

        /// <summary>The look of a cell: its own style, then the row's, the column's (below the headers) and the built-in
        /// Normal or Fixed style give each attribute, the first that sets it wins.</summary>
        private ResolvedStyle ResolveStyle(int row, int col)
        {
            var fixedRow = row < Rows.Fixed;
            var fixedCell = fixedRow || col < Cols.Fixed;
            var column = Cols[col];
            var cell = GetCellStyle(row, col);
            var rowStyle = Rows[row].Style;
            var colStyle = fixedRow ? null : column.Style;
            var baseStyle = fixedCell ? Styles.Fixed : Styles.Normal;
            var align = cell?.GetTextAlign() ?? rowStyle?.GetTextAlign()
                        ?? (fixedRow ? column.TextAlignFixedValue : colStyle?.GetTextAlign())
                        ?? baseStyle.GetTextAlign() ?? TextAlignEnum.GeneralCenter;
            return new ResolvedStyle
            {
                BackColor = cell?.GetBackColor() ?? rowStyle?.GetBackColor() ?? colStyle?.GetBackColor() ?? baseStyle.BackColor,
                ForeColor = cell?.GetForeColor() ?? rowStyle?.GetForeColor() ?? colStyle?.GetForeColor() ?? baseStyle.ForeColor,
                Font = cell?.GetFont() ?? rowStyle?.GetFont() ?? colStyle?.GetFont() ?? baseStyle.GetFont() ?? Styles.Normal.Font,
                TextAlign = align,
                WordWrap = cell?.GetWordWrap() ?? rowStyle?.GetWordWrap() ?? colStyle?.GetWordWrap() ?? baseStyle.WordWrap
            };
        }

        /// <summary>Prints one page from row next on (the fixed rows head every page); returns the first row of the next page.</summary>
        private int PrintPage(PrintPageEventArgs e, string header, string footer, int next)
        {
            var g = e.Graphics;
            var bounds = e.MarginBounds;
            var titleFont = new Font(Font.FontFamily, Font.Size + 2, FontStyle.Bold);
            var y = bounds.Top;
            if (!string.IsNullOrEmpty(header))
            {
                g.DrawString(header, titleFont, Brushes.Black, bounds.Left, y);
                y += (int)Math.Ceiling(g.MeasureString(header, titleFont).Height) + 4;
            }

            var footerHeight = string.IsNullOrEmpty(footer) ? 0 : (int)Math.Ceiling(g.MeasureString(footer, Font).Height) + 4;
            var cols = Enumerable.Range(0, Cols.Count).Where(c => Cols[c].Visible && Cols[c].WidthDisplay > 0).ToList();
            var totalWidth = cols.Sum(c => Cols[c].WidthDisplay);
            var scale = totalWidth > bounds.Width ? (float)bounds.Width / totalWidth : 1f;
            var state = g.Save();
            g.TranslateTransform(bounds.Left, y);
            g.ScaleTransform(scale, scale);
            var bottom = (bounds.Bottom - footerHeight - y) / scale;
            var top = 0;
            var printed = 0;
            var rows = Rows.Where(r => r.Index < Rows.Fixed && r.VisibleValue).Concat(Rows.Skip(next).Where(r => r.Visible)).ToList();
            foreach (var row in rows)
            {
                if (row.Index >= Rows.Fixed && top + row.HeightDisplay > bottom && printed > 0)
                {
                    break;
                }

                var x = 0;
                foreach (var c in cols)
                {
                    var rect = new Rectangle(x, top, Cols[c].WidthDisplay, row.HeightDisplay);
                    var style = ResolveStyle(row.Index, c);
                    using (var brush = new SolidBrush(style.BackColor))
                    {
                        g.FillRectangle(brush, rect);
                    }

                    using (var format = CreateFormat(style, row.Index, c))
                    using (var brush = new SolidBrush(style.ForeColor))
                    {
                        var check = HasCheckBox(row.Index, c) ? GetCellCheck(row.Index, c) : CheckEnum.None;
                        var text = check == CheckEnum.None ? GetDataDisplay(row.Index, c)
                            : check == CheckEnum.Checked || check == CheckEnum.TSChecked ? "X" : check == CheckEnum.TSGrayed ? "-" : string.Empty;
                        var indent = c == Tree.Column && row.Index >= Rows.Fixed ? Math.Max(0, row.Node.Level) * Tree.Indent : 0;
                        g.DrawString(text, style.Font, brush, Rectangle.FromLTRB(rect.Left + 2 + indent, rect.Top, rect.Right - 2, rect.Bottom), format);
                    }

                    g.DrawRectangle(Pens.Gray, rect);
                    x += Cols[c].WidthDisplay;
                }

                top += row.HeightDisplay;
                if (row.Index >= Rows.Fixed)
                {
                    printed++;
                    next = row.Index + 1;
                }
            }

            g.Restore(state);
            if (footerHeight > 0)
            {
                g.DrawString(footer, Font, Brushes.Black, bounds.Left, bounds.Bottom - footerHeight + 4);
            }

            titleFont.Dispose();
            e.HasMorePages = Rows.Skip(next).Any(r => r.Visible);
            return next;
        }

        private static long Key(int row, int col) => ((long)row << 32) | (uint)col;

        private struct ResolvedStyle
        {
            public Color BackColor;
            public Color ForeColor;
            public Font Font;
            public TextAlignEnum TextAlign;
            public bool WordWrap;
        }
    }
}
