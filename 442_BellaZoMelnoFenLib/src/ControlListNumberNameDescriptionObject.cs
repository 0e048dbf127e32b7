/*
 * A details list view of INumberNameDescriptionObject rows whose cell texts come from Formatter,
 * which is the control itself unless another is set. A change of selection goes through
 * UpdateSelection into the Context, which then holds exactly the selected objects, and raises
 * Changed; checking a row also raises Changed. The _updating counter marks batches of programmatic
 * changes. While it is above zero, selection handling and Changed are held back, and the batch
 * reports once at its end. Rows are matched to objects by reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A list of objects in columns (by default number and name), optionally with check boxes; the
    /// column texts come from a formatter that is asked with the column's format and the object.
    /// </summary>
    public class ControlListNumberNameDescriptionObject : ControlStandard, ICustomFormatter, ISimpleSearch
    {
        private readonly ListView _listView;
        /// <summary>
        /// These arrays apply by column index. A column beyond an array's end gets an empty
        /// caption, width 100, left alignment or a null format.
        /// </summary>
        private HorizontalAlignment[] _columnAlignments = { HorizontalAlignment.Left, HorizontalAlignment.Left };
        private string[] _columnCaptions = { "Nummer", "Name" };
        private string[] _columnFormats = { "number", "name" };
        /// <summary>
        /// Comparers by column name, used when a column header is clicked with AllowSort on.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, System.Collections.IComparer> _comparers = new System.Collections.Generic.Dictionary<string, System.Collections.IComparer>();
        private int[] _columnWidths = { 92, 312 };
        private ICustomFormatter _formatter;
        private int _columnCount;
        /// <summary>
        /// Set only while ItemUnSelected is raised, so Selected returns the object being left.
        /// </summary>
        private INumberNameDescriptionObject _leaving;
        /// <summary>
        /// A nesting counter rather than a flag, so batches inside batches stay held back until the
        /// outermost one ends.
        /// </summary>
        private int _updating;

        public ControlListNumberNameDescriptionObject()
        {
            _listView = new ListView
            {
                Name = "_listView", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false
            };
            _listView.SelectedIndexChanged += ListView_SelectedIndexChanged;
            // The drag starts from the control itself, carrying the data built by GetDragData.
            _listView.ItemDrag += (sender, e) => DoDragDrop(GetDragData((ListViewItem)e.Item), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            // Drag events of the inner list view are raised as the control's own, so handlers on
            // the control see drops on the list.
            _listView.DragEnter += (sender, e) => OnDragEnter(e);
            _listView.DragOver += (sender, e) => OnDragOver(e);
            _listView.DragDrop += (sender, e) => OnDragDrop(e);
            _listView.DragLeave += (sender, e) => OnDragLeave(e);
            _listView.ItemChecked += (sender, e) => RaiseChanged();
            _listView.ColumnClick += ListView_ColumnClick;
            Controls.Add(_listView);
            _formatter = this;
            // Builds the two default columns; the field initializers above don't call
            // UpdateColumns.
            ColumnCount = 2;
        }

        /// <summary>
        /// Raised when the selection leaves an object for another one, before it changes: while
        /// it is raised, <see cref="Selected"/> is still the object left.
        /// </summary>
        public event EventHandler ItemUnSelected;

        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set
            {
                base.AllowDrop = value;
                // The inner list view is what receives the drop, so it must allow drops too.
                _listView.AllowDrop = value;
            }
        }

        [DefaultValue(false)]
        public bool AllowSort { get; set; }

        /// <summary>
        /// The caption of the column that identifies the objects.
        /// </summary>
        [DefaultValue(null)]
        public string CaptionVid { get; set; }

        [DefaultValue(false)]
        public bool CheckBoxes
        {
            get { return _listView.CheckBoxes; }
            set { _listView.CheckBoxes = value; }
        }

        public HorizontalAlignment[] ColumnAlignments
        {
            get { return _columnAlignments; }
            set { _columnAlignments = value ?? new HorizontalAlignment[0]; UpdateColumns(); }
        }

        public string[] ColumnCaptions
        {
            get { return _columnCaptions; }
            set { _columnCaptions = value ?? new string[0]; UpdateColumns(); }
        }

        [DefaultValue(2)]
        public int ColumnCount
        {
            get { return _columnCount; }
            // Rebuilds the headers only; existing rows keep their cell texts.
            set { _columnCount = value; UpdateColumns(); }
        }

        /// <summary>
        /// The format of each column, handed to the formatter: "number", "name" and "description"
        /// by default.
        /// </summary>
        public string[] ColumnFormats
        {
            get { return _columnFormats; }
            set { _columnFormats = value ?? new string[0]; UpdateColumns(); }
        }

        public string[] ColumnNames { get; set; } = { "number", "name" };

        public int[] ColumnWidths
        {
            get { return _columnWidths; }
            set { _columnWidths = value ?? new int[0]; UpdateColumns(); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICustomFormatter Formatter
        {
            get { return _formatter; }
            // Null falls back to the control's own Format, and every row is recreated so the new
            // texts show.
            set { _formatter = value ?? this; Refill(); }
        }

        /// <summary>
        /// The image of an object's row.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<INumberNameDescriptionObject, int> ImageIndexer { get; set; }

        [DefaultValue(null)]
        public ImageList ImageList
        {
            get { return _listView.SmallImageList; }
            set { _listView.SmallImageList = value; }
        }

        [DefaultValue(true)]
        public bool MultiSelect
        {
            get { return _listView.MultiSelect; }
            set { _listView.MultiSelect = value; }
        }

        /// <summary>
        /// The focused (first selected) object; setting it selects that object alone.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public INumberNameDescriptionObject Selected
        {
            // While ItemUnSelected runs, _leaving takes precedence over the rows' selection, which
            // may already show the new object.
            get { return _leaving ?? _listView.SelectedItems.Cast<ListViewItem>().Select(i => (INumberNameDescriptionObject)i.Tag).FirstOrDefault(); }
            set
            {
                // Held in a batch so the per-row selection events don't each report;
                // UpdateSelection then runs once after the loop.
                _updating++;
                try
                {
                    foreach (ListViewItem item in _listView.Items)
                    {
                        // Null clears the whole selection; matching is by reference, not Equals.
                        item.Selected = value != null && ReferenceEquals(item.Tag, value);
                        if (item.Selected)
                        {
                            item.EnsureVisible();
                        }
                    }
                }
                finally
                {
                    _updating--;
                }
                UpdateSelection();
            }
        }

        public void Add(INumberNameDescriptionObject obj)
        {
            Condition.ArgumentIsNotNull(obj, nameof(obj));
            // Adding the same instance again is ignored, and Add raises no Changed.
            if (!Contains(obj))
            {
                _listView.Items.Add(CreateItem(obj));
            }
        }

        public void AddRange(IEnumerable<INumberNameDescriptionObject> objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            // BeginUpdate keeps the list view from redrawing for each row; EndUpdate runs in
            // finally even if an Add fails.
            _listView.BeginUpdate();
            try
            {
                foreach (var obj in objects)
                {
                    Add(obj);
                }
            }
            finally
            {
                _listView.EndUpdate();
            }
        }

        /// <summary>
        /// Empties the list; a change is reported where a selected or checked object goes with
        /// it (the selection and the checks are what Changed reports).
        /// </summary>
        public void Clear()
        {
            // Read before clearing, since afterwards both counts are zero.
            var changed = _listView.SelectedItems.Count > 0 || _listView.CheckedItems.Count > 0;
            _listView.Items.Clear();
            if (changed)
            {
                RaiseChanged();
            }
        }

        public bool Contains(object obj) => FindItem(obj) != null;

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Anything else is shown through ToString, and null as an empty string.
            if (!(arg is INumberNameDescriptionObject obj))
            {
                return arg?.ToString() ?? string.Empty;
            }
            // The format is compared case-insensitively; null and unknown formats give the name.
            switch ((format ?? string.Empty).ToLowerInvariant())
            {
                case "number":
                    return obj.Number;
                case "description":
                    return obj.Description;
                default:
                    return obj.Name;
            }
        }

        public IEnumerable<INumberNameDescriptionObject> GetChecked() =>
            _listView.CheckedItems.Cast<ListViewItem>().Select(i => (INumberNameDescriptionObject)i.Tag).ToList();

        public IEnumerable<INumberNameDescriptionObject> GetSelected() =>
            _listView.SelectedItems.Cast<ListViewItem>().Select(i => (INumberNameDescriptionObject)i.Tag).ToList();

        public IEnumerable<INumberNameDescriptionObject> GetValues() =>
            _listView.Items.Cast<ListViewItem>().Select(i => (INumberNameDescriptionObject)i.Tag).ToList();

        /// <summary>
        /// The listed objects of type T.
        /// </summary>
        public List<T> GetValues<T>() => GetValues().OfType<T>().ToList();

        public void Remove(object obj)
        {
            var item = FindItem(obj);
            if (item != null)
            {
                _listView.Items.Remove(item);
                // Every removal reports a change, whether or not the row was selected or checked.
                RaiseChanged();
            }
        }

        public bool Search(string text)
        {
            if (string.IsNullOrEmpty(text) || _listView.Items.Count == 0)
            {
                return false;
            }
            // The search starts after the first selected row and wraps around. With 5 rows and row
            // 3 selected, it tries rows 4, 0, 1, 2 and 3 in that order.
            var start = _listView.SelectedIndices.Count > 0 ? _listView.SelectedIndices[0] + 1 : 0;
            for (var i = 0; i < _listView.Items.Count; i++)
            {
                var item = _listView.Items[(start + i) % _listView.Items.Count];
                // Matches any cell text as a substring, ignoring case by the current culture.
                if (item.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => s.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0))
                {
                    // The found row becomes the only selection, which reports through the usual
                    // UpdateSelection path.
                    Selected = (INumberNameDescriptionObject)item.Tag;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks exactly the given objects.
        /// </summary>
        public void SetChecked(IEnumerable<object> objects)
        {
            // Materialized once so it can be looked up for each row. The lookup uses Equals
            // through List.Contains, unlike the reference matching elsewhere.
            var toCheck = objects.ToList();
            // Held in a batch so ItemChecked doesn't report for each row; one Changed follows.
            _updating++;
            try
            {
                foreach (ListViewItem item in _listView.Items)
                {
                    item.Checked = toCheck.Contains(item.Tag);
                }
            }
            finally
            {
                _updating--;
            }
            RaiseChanged();
        }

        public void SetFormatter(ICustomFormatter formatter) => Formatter = formatter;

        private ListViewItem CreateItem(INumberNameDescriptionObject obj)
        {
            // At least one cell text is built even with a ColumnCount of zero or less, matching
            // the one column UpdateColumns always creates.
            var texts = Enumerable.Range(0, Math.Max(1, ColumnCount))
                .Select(i => _formatter.Format(i < _columnFormats.Length ? _columnFormats[i] : null, obj, null) ?? string.Empty)
                .ToArray();
            // ImageIndex is -1 when ImageIndexer isn't set.
            return new ListViewItem(texts) { Tag = obj, ImageIndex = ImageIndexer?.Invoke(obj) ?? -1 };
        }

        /// <summary>
        /// Sorts the column of the name by the objects of the rows, compared by the comparer.
        /// </summary>
        public void SetComparer(string columnName, System.Collections.IComparer comparer)
        {
            Condition.ArgumentIsNotNull(columnName, nameof(columnName));
            // Setting the same column name again replaces its comparer.
            _comparers[columnName] = comparer;
        }

        private ListViewItem FindItem(object obj) => _listView.Items.Cast<ListViewItem>().FirstOrDefault(i => ReferenceEquals(i.Tag, obj));

        private void ListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (!AllowSort)
            {
                return;
            }
            // The clicked index is looked up in ColumnNames, which is kept apart from
            // ColumnFormats and ColumnCaptions.
            var column = e.Column < ColumnNames.Length ? ColumnNames[e.Column] : null;
            // With a comparer for that name, rows are ordered by their objects; otherwise by the
            // clicked cell's text in current-culture order. The order is always ascending and
            // stable, so clicking the same header again gives the same order.
            var items = column != null && _comparers.TryGetValue(column, out var comparer)
                ? _listView.Items.Cast<ListViewItem>().OrderBy(i => i.Tag, Comparer<object>.Create(comparer.Compare)).ToArray()
                : _listView.Items.Cast<ListViewItem>().OrderBy(i => i.SubItems[e.Column].Text, StringComparer.CurrentCulture).ToArray();
            // The same row instances are reinserted in the new order.
            _listView.Items.Clear();
            _listView.Items.AddRange(items);
        }

        /// <summary>
        /// A drag carries the object dragged and, as an ArrayList, the selected objects with it.
        /// </summary>
        private DataObject GetDragData(ListViewItem item)
        {
            // The selected objects, plus the dragged one if it isn't selected.
            var objects = new System.Collections.ArrayList(_listView.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).ToList());
            if (!objects.Contains(item.Tag))
            {
                objects.Add(item.Tag);
            }
            // The dragged object is also the default data, so a target asking for its type gets
            // that object alone.
            var data = new DataObject(item.Tag);
            data.SetData(typeof(System.Collections.ArrayList), objects);
            return data;
        }

        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Another row is selected by passing through no selection; the change counts once the
            // selection settles on an object.
            if (_updating == 0 && IsHandleCreated)
            {
                // Posted to run after the current event, once the selection has settled. Inside a
                // batch, or before the handle exists, UpdateSelection runs directly; inside a
                // batch it returns at once.
                BeginInvoke(new MethodInvoker(UpdateSelection));
            }
            else
            {
                UpdateSelection();
            }
        }

        private void UpdateSelection()
        {
            var selected = GetSelected().ToList();
            // An empty selection is ignored, so the Context keeps the last selected objects; an
            // unchanged selection reports nothing.
            if (_updating > 0 || selected.Count == 0 || selected.SequenceEqual(Context.GetAll<INumberNameDescriptionObject>()))
            {
                return;
            }
            // The object left is the first object of the old selection; ItemUnSelected fires only
            // when it isn't part of the new one.
            var left = Context.GetAll<INumberNameDescriptionObject>().FirstOrDefault();
            if (left != null && !selected.Contains(left))
            {
                _leaving = left;
                try
                {
                    ItemUnSelected?.Invoke(this, EventArgs.Empty);
                }
                finally
                {
                    // Cleared in finally, so Selected reads the rows again even if a handler
                    // throws.
                    _leaving = null;
                }
            }
            var update = Context.BeginUpdate();
            Context.Clear();
            foreach (var obj in selected)
            {
                Context.Add(obj);
            }
            Context.EndUpdate(update);
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            // Raised only outside a batch; a batch reports once, after it ends.
            if (_updating == 0)
            {
                OnChanged();
            }
        }

        private void Refill()
        {
            // Copied first because the rows are cleared before being re-added; checks and
            // selection of the old rows aren't carried over.
            var values = GetValues().ToList();
            _listView.Items.Clear();
            AddRange(values);
        }

        private void UpdateColumns()
        {
            // Returns early while the list view doesn't exist yet.
            if (_listView == null)
            {
                return;
            }
            _listView.Columns.Clear();
            // Headers are rebuilt from scratch, always at least one.
            for (var i = 0; i < Math.Max(1, ColumnCount); i++)
            {
                _listView.Columns.Add(
                    i < _columnCaptions.Length ? _columnCaptions[i] : string.Empty,
                    i < _columnWidths.Length ? _columnWidths[i] : 100,
                    i < _columnAlignments.Length ? _columnAlignments[i] : HorizontalAlignment.Left);
            }
        }
    }
}
