// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: editing (the
// grid's own text box and drop-down list, or a column's Editor control), the keyboard and mouse
// (cursor moves, selection, check boxes, the outline's buttons, keys and double-clicks, resizing,
// dragging and sorting columns), the clipboard and the automatic search.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    public partial class C1FlexGrid
    {
        private TextBox _textEditor;
        private ComboBox _comboEditor;
        private Control _editor;
        private int _editRow = -1;
        private int _editCol = -1;
        private bool _finishing;
        private int _resizeCol = -1;
        private int _resizeStartX;
        private int _resizeStartWidth;
        private int _headerCol = -1;
        private int _headerRow = -1;
        private System.Drawing.Point _headerPoint;
        private bool _draggingCol;
        private bool _selecting;
        private string _searchText = string.Empty;
        private DateTime _searchTime;

        /// <summary>The control editing the current cell, or null while no cell is edited.</summary>
        public Control Editor => _editor;

        public bool StartEditing() => StartEditing(_row, _col);

        /// <summary>Moves the cursor to the cell and opens its editor; false when the cell cannot be edited or a handler
        /// of BeforeEdit or StartEdit cancelled.</summary>
        public bool StartEditing(int row, int col) => BeginEditCore(row, col, null);

        /// <summary>Writes the editor's text (an IC1EmbeddedEditor's value) to the cell and closes the editor.</summary>
        public void FinishEditing() => FinishEditingCore(false);

        /// <summary>Closes the editor; with cancel the cell keeps its value.</summary>
        public void FinishEditing(bool cancel) => FinishEditingCore(cancel);

        internal void CancelEditing()
        {
            if (_editor != null)
            {
                FinishEditingCore(true);
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Return:
                case Keys.Escape:
                case Keys.Tab:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        /// <summary>A character typed into the grid starts an edit (OnKeyPress), as the grid's own keys do, and is no
        /// mnemonic of a button of its window.</summary>
        protected override bool IsInputChar(char charCode) => true;

        /// <summary>Keys pressed in the editor (also in an inner control of a column's Editor) come here first.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (_editor != null && _editor.ContainsFocus && HandleEditorKey(keyData))
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || _editor != null)
            {
                return;
            }

            e.Handled = HandleTreeKey(e) || HandleGridKey(e);
            if (e.Handled && (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space || e.KeyCode == Keys.Tab || IsTreeKey(e.KeyCode)))
            {
                e.SuppressKeyPress = true;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || _editor != null || char.IsControl(e.KeyChar) || _row < 0 || _col < 0)
            {
                return;
            }

            if (CanEdit(_row, _col) && !HasCheckBox(_row, _col))
            {
                e.Handled = BeginEditCore(_row, _col, e.KeyChar.ToString());
            }
            else if (AutoSearch != AutoSearchEnum.None)
            {
                e.Handled = true;
                SearchTyped(e.KeyChar);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!ContainsFocus)
            {
                Focus();
            }

            if (_editor != null && !FinishEditingCore(false))
            {
                return;
            }

            var hit = HitTest(e.Location);
            if (e.Button != MouseButtons.Left)
            {
                if (hit.Row >= Rows.Fixed && hit.Column >= 0 && !Selection.Contains(hit.Row, Math.Max(hit.Column, Cols.Fixed)))
                {
                    SelectCore(hit.Row, Math.Max(hit.Column, Cols.Fixed), hit.Row, Math.Max(hit.Column, Cols.Fixed), false);
                }

                return;
            }

            switch (hit.Type)
            {
                case HitTestTypeEnum.ColumnResize:
                    _resizeCol = hit.Column;
                    _resizeStartX = e.X;
                    _resizeStartWidth = Cols[hit.Column].WidthDisplay;
                    break;
                case HitTestTypeEnum.TreeButton:
                    SelectCore(hit.Row, Math.Max(hit.Column, Cols.Fixed), hit.Row, Math.Max(hit.Column, Cols.Fixed), false);
                    SetCollapsed(Rows[hit.Row], !Rows[hit.Row].CollapsedValue);
                    break;
                case HitTestTypeEnum.Checkbox:
                    if (SelectCore(hit.Row, hit.Column, hit.Row, hit.Column, false))
                    {
                        ToggleCheck(hit.Row, hit.Column);
                    }

                    break;
                case HitTestTypeEnum.ColumnHeader:
                    _headerCol = hit.Column;
                    _headerRow = hit.Row;
                    _headerPoint = e.Location;
                    break;
                case HitTestTypeEnum.RowHeader:
                    if (hit.Row >= Rows.Fixed && Cols.Count > Cols.Fixed)
                    {
                        SelectCore(hit.Row, Cols.Fixed, hit.Row, Cols.Count - 1, false);
                    }

                    break;
                case HitTestTypeEnum.Cell:
                    if ((ModifierKeys & Keys.Shift) != 0 && _row >= Rows.Fixed && IsRangeMode)
                    {
                        SelectCore(_row, _col, hit.Row, hit.Column, false);
                    }
                    else
                    {
                        SelectCore(hit.Row, hit.Column, hit.Row, hit.Column, false);
                    }

                    _selecting = true;
                    break;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_resizeCol >= 0)
            {
                Cols[_resizeCol].Width = Math.Max(4, _resizeStartWidth + e.X - _resizeStartX);
                EnsureLayout();
                Update();
                return;
            }

            if (_headerCol >= 0 && !_draggingCol && Math.Abs(e.X - _headerPoint.X) > 4 && _headerCol >= Cols.Fixed
                && AllowDragging != AllowDraggingEnum.None && Cols[_headerCol].AllowDragging)
            {
                _draggingCol = true;
                Cursor = Cursors.Hand;
                return;
            }

            if (_selecting && e.Button == MouseButtons.Left && IsRangeMode)
            {
                var hit = HitTest(e.Location);
                if (hit.Row >= Rows.Fixed && hit.Column >= Cols.Fixed)
                {
                    SelectCore(_row, _col, hit.Row, hit.Column, false);
                }

                return;
            }

            if (e.Button == MouseButtons.None && !_draggingCol)
            {
                Cursor = HitTest(e.Location).Type == HitTestTypeEnum.ColumnResize ? Cursors.VSplit : Cursors.Default;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _selecting = false;
            if (_resizeCol >= 0)
            {
                var col = _resizeCol;
                _resizeCol = -1;
                OnAfterResizeColumn(new RowColEventArgs(-1, col));
                return;
            }

            if (_headerCol < 0)
            {
                return;
            }

            var source = _headerCol;
            var headerRow = _headerRow;
            _headerCol = -1;
            if (_draggingCol)
            {
                _draggingCol = false;
                Cursor = Cursors.Default;
                var target = ColAt(e.X);
                if (target >= Cols.Fixed && target != source)
                {
                    Cols.Move(source, target);
                    OnAfterDragColumn(new DragRowColEventArgs(source, target));
                }

                return;
            }

            if (AllowSorting != AllowSortingEnum.None && headerRow >= 0 && HitTest(e.Location).Column == source)
            {
                SortByClick(source);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_editor != null && !FinishEditingCore(false))
            {
                return;
            }

            ScrollRows(-e.Delta / 120 * SystemInformation.MouseWheelScrollLines);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            var hit = HitTest();
            // A double-click on a node row's cell that it doesn't edit opens or closes the node.
            if (hit.Type == HitTestTypeEnum.Cell && _editor == null && (!CanEdit(hit.Row, hit.Column) || hit.Column == Tree.Column)
                && SetNodeCollapsed(hit.Row, !Rows[hit.Row].CollapsedValue))
            {
                return;
            }

            if (hit.Type != HitTestTypeEnum.Cell || _editor != null || !CanEdit(hit.Row, hit.Column) || HasCheckBox(hit.Row, hit.Column))
            {
                return;
            }

            var items = ComboItems(hit.Column);
            if ((EditOptions & EditFlags.CycleOnDoubleClick) != 0 && items.Length > 0 && Cols[hit.Column].Editor == null)
            {
                var position = Array.IndexOf(items, GetDataDisplay(hit.Row, hit.Column));
                var before = new RowColEventArgs(hit.Row, hit.Column);
                OnBeforeEdit(before);
                if (!before.Cancel)
                {
                    SetData(hit.Row, hit.Column, items[(position + 1) % items.Length]);
                    OnAfterEdit(new RowColEventArgs(hit.Row, hit.Column));
                }

                return;
            }

            BeginEditCore(hit.Row, hit.Column, null);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Repaint();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Repaint();
        }

        private bool IsRangeMode => _selectionMode == SelectionModeEnum.Default || _selectionMode == SelectionModeEnum.RowRange
                                    || _selectionMode == SelectionModeEnum.ListBox;

        private bool CanEdit(int row, int col)
        {
            return AllowEditing && row >= Rows.Fixed && col >= Cols.Fixed && row < Rows.Count && col < Cols.Count
                   && Rows[row].AllowEditing && Cols[col].AllowEditing && Cols[col].Visible && Rows[row].Visible;
        }

        private bool BeginEditCore(int row, int col, string typed)
        {
            if (row < 0 || col < 0 || row >= Rows.Count || col >= Cols.Count)
            {
                return false;
            }

            if (_editor != null)
            {
                if (row == _editRow && col == _editCol)
                {
                    return true;
                }

                if (!FinishEditingCore(false))
                {
                    return false;
                }
            }

            if (!CanEdit(row, col) || HasCheckBox(row, col))
            {
                return false;
            }

            if ((_row != row || _col != col) && !SelectCore(row, col, row, col, true))
            {
                return false;
            }

            var before = new RowColEventArgs(row, col);
            OnBeforeEdit(before);
            if (before.Cancel)
            {
                return false;
            }

            var editor = Cols[col].Editor ?? Rows[row].Editor ?? OwnEditor(col);
            var text = typed ?? GetDataDisplay(row, col);
            if (editor == _comboEditor)
            {
                var position = _comboEditor.Items.IndexOf(text);
                _comboEditor.SelectedIndex = position;
                for (var i = 0; typed != null && position < 0 && i < _comboEditor.Items.Count; i++)
                {
                    if (_comboEditor.Items[i].ToString().StartsWith(typed, StringComparison.CurrentCultureIgnoreCase))
                    {
                        _comboEditor.SelectedIndex = position = i;
                    }
                }
            }
            else if (!(editor is IC1EmbeddedEditor))
            {
                // An editor holding objects is preset by its callers (BeforeEdit, StartEdit).
                editor.Text = text;
            }

            var start = new RowColEventArgs(row, col);
            OnStartEdit(start);
            if (start.Cancel)
            {
                return false;
            }

            EnsureLayout();
            ShowCell(row, col);
            var cell = GetCellRect(row, col);
            var range = GetMergedRange(row, col);
            var rect = range.IsSingleCell ? cell : RangeRectangle(range, cell);
            if (editor.Parent != this)
            {
                // A column's editor control moves into the grid for good and is shown over the edited cell only.
                Controls.Add(editor);
            }

            _editor = editor;
            _editRow = row;
            _editCol = col;
            editor.Bounds = new System.Drawing.Rectangle(rect.Left, rect.Top, Math.Max(20, rect.Width - 1), Math.Max(editor == _comboEditor ? editor.Height : 10, rect.Height - 1));
            editor.Visible = true;
            editor.BringToFront();
            editor.Focus();
            editor.KeyUp += Editor_KeyUp;
            editor.Leave += Editor_Leave;
            if (editor == _textEditor)
            {
                if (typed != null)
                {
                    _textEditor.SelectionStart = _textEditor.TextLength;
                }
                else
                {
                    _textEditor.SelectAll();
                }
            }
            else if (typed != null && editor is ComboBox list && list.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                // The typed key goes on in the editor: a list selects the first entry it starts, a box keeps typing after it.
                var position = list.FindString(typed);
                if (position >= 0)
                {
                    list.SelectedIndex = position;
                }
            }
            else if (typed != null && editor is ComboBox box)
            {
                box.Select(box.Text.Length, 0);
            }
            else if (typed != null && editor is TextBoxBase textBox)
            {
                textBox.Select(textBox.TextLength, 0);
            }

            Repaint();
            return true;
        }

        internal bool FinishEditingCore(bool cancel)
        {
            if (_editor == null || _finishing)
            {
                return true;
            }

            _finishing = true;
            try
            {
                var row = _editRow;
                var col = _editCol;
                object value = null;
                if (!cancel)
                {
                    var validate = new ValidateEditEventArgs(row, col);
                    OnValidateEdit(validate);
                    if (validate.Cancel)
                    {
                        _editor?.Focus();
                        return false;
                    }

                    if (_editor == null)
                    {
                        return true;
                    }

                    if (_editor is IC1EmbeddedEditor embedded)
                    {
                        value = embedded.C1EditorGetValue();
                    }
                    else
                    {
                        var text = _editor == _comboEditor ? _comboEditor.SelectedItem?.ToString() ?? _comboEditor.Text : _editor.Text;
                        var type = Cols[col].DataType;
                        value = text;
                        if (type != null && !TryConvert(text, type, out value))
                        {
                            if (_editor == _textEditor)
                            {
                                _editor.Focus();
                                return false;
                            }

                            value = text;
                        }
                    }
                }

                CloseEditor();
                if (!cancel && row < Rows.Count && col < Cols.Count)
                {
                    SetData(row, col, value, false);
                }

                OnLeaveEdit(new RowColEventArgs(row, col));
                if (!cancel)
                {
                    OnAfterEdit(new RowColEventArgs(row, col));
                }

                return true;
            }
            finally
            {
                _finishing = false;
            }
        }

        private void CloseEditor()
        {
            var editor = _editor;
            var hadFocus = editor.ContainsFocus;
            editor.KeyUp -= Editor_KeyUp;
            editor.Leave -= Editor_Leave;
            _editor = null;
            _editRow = _editCol = -1;
            editor.Visible = false;
            if (hadFocus)
            {
                Focus();
            }

            Repaint();
        }

        private Control OwnEditor(int col)
        {
            var items = ComboItems(col);
            if (items.Length > 0)
            {
                if (_comboEditor == null)
                {
                    _comboEditor = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Visible = false };
                    Controls.Add(_comboEditor);
                }

                _comboEditor.Items.Clear();
                _comboEditor.Items.AddRange(items.Cast<object>().ToArray());
                _comboEditor.Font = ResolveStyle(Math.Max(_row, 0), col).Font;
                return _comboEditor;
            }

            if (_textEditor == null)
            {
                _textEditor = new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle, Visible = false };
                Controls.Add(_textEditor);
            }

            _textEditor.MaxLength = 32767;
            _textEditor.Font = ResolveStyle(Math.Max(_row, 0), col).Font;
            return _textEditor;
        }

        private string[] ComboItems(int col) => (Cols[col].ComboList ?? string.Empty).Split('|').Where(s => s.Length > 0).ToArray();

        private void DisposeEditors()
        {
            _textEditor?.Dispose();
            _comboEditor?.Dispose();
        }

        private void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            if (_editor == sender)
            {
                var args = new KeyEditEventArgs(_editCol, e.KeyData);
                OnKeyUpEdit(args);
                e.Handled |= args.Handled;
            }
        }

        private void Editor_Leave(object sender, EventArgs e)
        {
            if (_finishing)
            {
                return;
            }

            Action commit = () =>
            {
                if (_editor == sender && !_editor.ContainsFocus && !Focused)
                {
                    if (!FinishEditingCore(false))
                    {
                        FinishEditingCore(true);
                    }
                }
            };
            if (IsHandleCreated)
            {
                BeginInvoke(commit);
            }
            else
            {
                commit();
            }
        }

        private bool HandleEditorKey(Keys keyData)
        {
            var args = new KeyEditEventArgs(_editCol, keyData);
            OnKeyDownEdit(args);
            if (args.Handled)
            {
                return true;
            }

            if (_editor == null)
            {
                return true;
            }

            var shift = (keyData & Keys.Shift) != 0;
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Escape:
                    FinishEditingCore(true);
                    return true;
                case Keys.Return:
                    if (FinishEditingCore(false))
                    {
                        MoveByKeyAction(KeyActionEnter, false);
                    }

                    return true;
                case Keys.Tab:
                    if (FinishEditingCore(false))
                    {
                        MoveByTab(shift);
                    }

                    return true;
                case Keys.Up:
                case Keys.Down:
                    if (_editor != _textEditor)
                    {
                        return false;
                    }

                    if (FinishEditingCore(false))
                    {
                        MoveCursor((keyData & Keys.KeyCode) == Keys.Up ? -1 : 1, 0, false);
                        ContinueEditing();
                    }

                    return true;
                case Keys.Left:
                case Keys.Right:
                    var left = (keyData & Keys.KeyCode) == Keys.Left;
                    if ((EditOptions & EditFlags.ExitOnLeftRightKeys) == 0 || _editor != _textEditor || _textEditor.SelectionLength > 0
                        || (left ? _textEditor.SelectionStart > 0 : _textEditor.SelectionStart < _textEditor.TextLength))
                    {
                        return false;
                    }

                    if (FinishEditingCore(false))
                    {
                        MoveCursor(0, left ? -1 : 1, false);
                        ContinueEditing();
                    }

                    return true;
                default:
                    return false;
            }
        }

        private void ContinueEditing()
        {
            if (PreserveEditMode)
            {
                StartEditing();
            }
        }

        private static bool IsTreeKey(Keys key) => key == Keys.Add || key == Keys.Oemplus || key == Keys.Subtract || key == Keys.OemMinus;

        /// <summary>The keys of the outline on the current node row: + opens it, - closes it (in a cell they don't edit);
        /// Right opens a closed node, Left in the outline's column closes an open one (else they move the cursor).</summary>
        private bool HandleTreeKey(KeyEventArgs e)
        {
            var typed = !e.Control && !e.Alt && (!CanEdit(_row, _col) || _col == Tree.Column);
            switch (e.KeyCode)
            {
                case Keys.Add:
                case Keys.Oemplus:
                    return typed && SetNodeCollapsed(_row, false);
                case Keys.Subtract:
                case Keys.OemMinus:
                    return typed && SetNodeCollapsed(_row, true);
                case Keys.Right:
                    return !e.Shift && SetNodeCollapsed(_row, false);
                case Keys.Left:
                    return !e.Shift && _col == Tree.Column && SetNodeCollapsed(_row, true);
                default:
                    return false;
            }
        }

        /// <summary>Closes or opens the node row (in a shown outline) that heads rows; false where that changes nothing.</summary>
        private bool SetNodeCollapsed(int row, bool collapsed) =>
            Tree.Column >= 0 && row >= Rows.Fixed && row < Rows.Count && TreeEnd(row) != row + 1 && SetCollapsed(Rows[row], collapsed);

        private bool HandleGridKey(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    MoveCursor(-1, 0, e.Shift);
                    return true;
                case Keys.Down:
                    MoveCursor(1, 0, e.Shift);
                    return true;
                case Keys.Left:
                    MoveCursor(0, -1, e.Shift);
                    return true;
                case Keys.Right:
                    MoveCursor(0, 1, e.Shift);
                    return true;
                case Keys.PageUp:
                case Keys.PageDown:
                    EnsureLayout();
                    var page = Math.Max(1, (_view.Height - _fixedHeight) / Math.Max(1, Rows.DefaultSize) - 1);
                    MoveCursor(e.KeyCode == Keys.PageUp ? -page : page, 0, e.Shift);
                    return true;
                case Keys.Home:
                case Keys.End:
                    var home = e.KeyCode == Keys.Home;
                    MoveCursor(e.Control ? (home ? -Rows.Count : Rows.Count) : 0, e.Control ? 0 : (home ? -Cols.Count : Cols.Count), e.Shift);
                    return true;
                case Keys.Return:
                    MoveByKeyAction(KeyActionEnter, false);
                    return true;
                case Keys.Tab:
                    MoveByTab(e.Shift);
                    return true;
                case Keys.F2:
                    return StartEditing();
                case Keys.Space:
                    if (_row >= 0 && _col >= 0 && HasCheckBox(_row, _col))
                    {
                        ToggleCheck(_row, _col);
                        return true;
                    }

                    return false;
                // With AutoClipboard this stub copies only (Ctrl+C, Ctrl+Insert) and pastes only
                // with Ctrl+V, unlike C1FlexGrid, which with AutoClipboard also cuts (Ctrl+X) and
                // deletes (Delete) the selection.
                case Keys.C:
                case Keys.Insert:
                    if (AutoClipboard && e.Control && !e.Shift && !e.Alt)
                    {
                        CopySelection();
                        return true;
                    }

                    return false;
                case Keys.V:
                    if (AutoClipboard && e.Control && !e.Shift && !e.Alt)
                    {
                        Paste();
                        return true;
                    }

                    return false;
                default:
                    return false;
            }
        }

        /// <summary>Moves the cursor by rows (over the shown rows) and columns (over the visible scrolling ones); with extend
        /// the other end of the selection moves. Down from the last row adds a row when AllowAddNew is set.</summary>
        private void MoveCursor(int rows, int cols, bool extend)
        {
            EnsureLayout();
            if (_shownRows.Count == 0 && !(AllowAddNew && AllowEditing && rows > 0))
            {
                return;
            }

            extend &= IsRangeMode && _row >= Rows.Fixed;
            var fromRow = extend ? _rowSel : _row;
            var fromCol = extend ? _colSel : _col;
            var position = fromRow >= Rows.Fixed && fromRow < Rows.Count ? Rows[fromRow].ShownPosition : -1;
            int newRow;
            if (position < 0)
            {
                newRow = _shownRows.Count > 0 ? _shownRows[0].Index : -1;
            }
            else if (rows > 0 && position == _shownRows.Count - 1 && AllowAddNew && AllowEditing && !extend)
            {
                var added = Rows.Add();
                OnAfterAddRow(new RowColEventArgs(added.Index, Math.Max(fromCol, Cols.Fixed)));
                newRow = added.Index;
            }
            else
            {
                newRow = _shownRows[Math.Max(0, Math.Min(_shownRows.Count - 1, position + rows))].Index;
            }

            var newCol = fromCol < Cols.Fixed ? FirstScrollCol() : fromCol;
            for (var step = Math.Sign(cols); step != 0 && cols != 0; cols -= step)
            {
                var next = NextShown(newCol, step);
                if (next == null || next < Cols.Fixed)
                {
                    break;
                }

                newCol = next.Value;
            }

            if (newRow < 0)
            {
                return;
            }

            if (extend)
            {
                SelectCore(_row, _col, newRow, newCol, false);
                ShowCell(newRow, newCol);
            }
            else
            {
                SelectCore(newRow, newCol, newRow, newCol, true);
            }
        }

        private int FirstScrollCol()
        {
            EnsureLayout();
            var next = NextShown(Cols.Fixed - 1, 1);
            return next ?? -1;
        }

        private void MoveByTab(bool backwards)
        {
            if (KeyActionTab == KeyActionEnum.None)
            {
                Parent?.SelectNextControl(this, !backwards, true, true, true);
                return;
            }

            MoveByKeyAction(KeyActionTab, backwards);
        }

        private void MoveByKeyAction(KeyActionEnum action, bool backwards)
        {
            switch (action)
            {
                case KeyActionEnum.MoveDown:
                    MoveCursor(backwards ? -1 : 1, 0, false);
                    break;
                case KeyActionEnum.MoveAcross:
                case KeyActionEnum.MoveAcrossOut:
                    EnsureLayout();
                    var next = _col < 0 ? FirstScrollCol() : NextShown(_col, backwards ? -1 : 1);
                    if (next != null && next >= Cols.Fixed)
                    {
                        SelectCore(_row, next.Value, _row, next.Value, true);
                        break;
                    }

                    var position = _row >= Rows.Fixed ? Rows[_row].ShownPosition : -1;
                    var target = position + (backwards ? -1 : 1);
                    if (target >= 0 && target < _shownRows.Count)
                    {
                        var col = backwards ? LastScrollCol() : FirstScrollCol();
                        SelectCore(_shownRows[target].Index, col, _shownRows[target].Index, col, true);
                    }
                    else if (action == KeyActionEnum.MoveAcrossOut)
                    {
                        Parent?.SelectNextControl(this, !backwards, true, true, true);
                    }

                    break;
            }
        }

        private int LastScrollCol()
        {
            var previous = NextShown(Cols.Count, -1);
            return previous != null && previous >= Cols.Fixed ? previous.Value : -1;
        }

        private void ToggleCheck(int row, int col)
        {
            if (!CanEdit(row, col))
            {
                return;
            }

            var before = new RowColEventArgs(row, col);
            OnBeforeEdit(before);
            if (before.Cancel)
            {
                return;
            }

            var state = GetCellCheck(row, col);
            CheckEnum next;
            switch (state)
            {
                case CheckEnum.Checked:
                    next = CheckEnum.Unchecked;
                    break;
                case CheckEnum.TSChecked:
                    next = CheckEnum.TSUnchecked;
                    break;
                case CheckEnum.TSUnchecked:
                case CheckEnum.TSGrayed:
                    next = CheckEnum.TSChecked;
                    break;
                default:
                    next = CheckEnum.Checked;
                    break;
            }

            if (Rows[row].Checks.ContainsKey(Cols[col]))
            {
                SetCellCheck(row, col, next);
            }
            else
            {
                SetData(row, col, next == CheckEnum.Checked);
            }

            OnCellChecked(new RowColEventArgs(row, col));
            OnAfterEdit(new RowColEventArgs(row, col));
        }

        /// <summary>Clicking a column header sorts by it, ascending first; BeforeSort can cancel, AfterSort follows.</summary>
        private void SortByClick(int col)
        {
            var column = Cols[col];
            var order = column.Sort == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
            var before = new SortColEventArgs(col, order);
            OnBeforeSort(before);
            if (before.Cancel)
            {
                return;
            }

            SortAllLevels(order, col);
            SetSortColumn(column, order);
            OnAfterSort(new SortColEventArgs(col, order));
        }

        private void CopySelection()
        {
            var selection = Selection;
            if (selection.TopRow < 0)
            {
                return;
            }

            var text = new StringBuilder();
            for (var r = selection.TopRow; r <= selection.BottomRow; r++)
            {
                if (!Rows[r].Visible)
                {
                    continue;
                }

                var cells = Enumerable.Range(selection.LeftCol, selection.RightCol - selection.LeftCol + 1)
                                      .Where(c => Cols[c].Visible)
                                      .Select(c => HasCheckBox(r, c) ? GetCellCheck(r, c).ToString() : GetDataDisplay(r, c));
                text.Append(string.Join("\t", cells)).Append("\r\n");
            }

            try
            {
                Clipboard.SetText(text.ToString());
            }
            catch (Exception exception) when (exception is System.Runtime.InteropServices.ExternalException || exception is ArgumentException
                                              || exception is NotSupportedException)
            {
            }
        }

        private void Paste()
        {
            string text;
            try
            {
                text = Clipboard.GetText();
            }
            catch (Exception exception) when (exception is System.Runtime.InteropServices.ExternalException || exception is NotSupportedException)
            {
                return;
            }

            if (string.IsNullOrEmpty(text) || _row < Rows.Fixed || _col < Cols.Fixed)
            {
                return;
            }

            var lines = text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
            var row = _row;
            foreach (var line in lines)
            {
                if (row >= Rows.Count)
                {
                    break;
                }

                var col = _col;
                foreach (var cell in line.Split('\t'))
                {
                    while (col < Cols.Count && !Cols[col].Visible)
                    {
                        col++;
                    }

                    if (col >= Cols.Count)
                    {
                        break;
                    }

                    if (CanEdit(row, col) && !HasCheckBox(row, col))
                    {
                        var before = new RowColEventArgs(row, col);
                        OnBeforeEdit(before);
                        if (!before.Cancel)
                        {
                            SetData(row, col, cell);
                            OnAfterEdit(new RowColEventArgs(row, col));
                        }
                    }

                    col++;
                }

                row++;
            }
        }

        /// <summary>Collects the typed characters (a pause of a second starts anew) and moves to the next shown row whose cell in
        /// the cursor column starts with them: from the top or from the cursor row on.</summary>
        private void SearchTyped(char typed)
        {
            EnsureLayout();
            // The typed text starts anew after a fixed pause of one second in this stub, unlike
            // C1FlexGrid, where the AutoSearchDelay property sets that pause.
            if (DateTime.Now - _searchTime > TimeSpan.FromSeconds(1))
            {
                _searchText = string.Empty;
            }

            _searchTime = DateTime.Now;
            _searchText += typed;
            var col = _col >= 0 ? _col : FirstScrollCol();
            if (col < 0 || _shownRows.Count == 0)
            {
                return;
            }

            var start = AutoSearch == AutoSearchEnum.FromCursor && _row >= Rows.Fixed && Rows[_row].ShownPosition >= 0
                ? Rows[_row].ShownPosition
                : 0;
            for (var i = 0; i < _shownRows.Count; i++)
            {
                var row = _shownRows[(start + i) % _shownRows.Count];
                if (GetDataDisplay(row.Index, col).StartsWith(_searchText, true, CultureInfo.CurrentCulture))
                {
                    SelectCore(row.Index, col, row.Index, col, true);
                    return;
                }
            }
        }
    }
}
