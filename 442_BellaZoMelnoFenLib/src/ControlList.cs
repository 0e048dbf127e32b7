/*
 * Wraps ControlUserDeletableObjectList and passes the column, sort, check and selection settings
 * straight through. Values read from the list or checked are unwrapped with Unwrap. On every
 * change of the inner list, the Value of each ListedObject in its Context is put into that Context
 * too, and then the control raises its own Changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A list of the application: the objects in columns of a list filling the control (the one
    /// a drag and drop over the control hits), optionally with check boxes, ordered by a column.
    /// </summary>
    public partial class ControlList : ControlStandard
    {
        private readonly ControlUserDeletableObjectList _list;

        public ControlList()
        {
            _list = new ControlUserDeletableObjectList { Name = "_list", Dock = DockStyle.Fill };
            _list.Changed += (sender, e) =>
            {
                // Objects of any kind are listed wrapped; their context functions need them too.
                var values = _list.Context.GetAll<ListedObject>().Select(o => o.Value).Except(_list.Context.GetAll<object>()).ToList();
                // An empty result skips the context update.
                if (values.Any())
                {
                    _list.Context.AddRange(values);
                }
                OnChanged();
            };
            Controls.Add(_list);
        }

        [DefaultValue(false)]
        public bool AllowSort
        {
            get { return _list.AllowSort; }
            set { _list.AllowSort = value; }
        }

        public bool CheckBoxes
        {
            get { return _list.CheckBoxes; }
            set { _list.CheckBoxes = value; }
        }

        public HorizontalAlignment[] ColumnAlignments
        {
            get { return _list.ColumnAlignments; }
            set { _list.ColumnAlignments = value; }
        }

        public string[] ColumnCaptions
        {
            get { return _list.ColumnCaptions; }
            set { _list.ColumnCaptions = value; }
        }

        public int ColumnCount
        {
            get { return _list.ColumnCount; }
            set { _list.ColumnCount = value; }
        }

        public string[] ColumnFormats
        {
            get { return _list.ColumnFormats; }
            set { _list.ColumnFormats = value; }
        }

        /// <summary>
        /// Hands the comparer on to the inner list under the column name.
        /// </summary>
        public void SetComparer(string columnName, System.Collections.IComparer comparer) => _list.SetComparer(columnName, comparer);

        public string[] ColumnNames
        {
            get { return _list.ColumnNames; }
            set { _list.ColumnNames = value; }
        }

        public int[] ColumnWidths
        {
            get { return _list.ColumnWidths; }
            set { _list.ColumnWidths = value; }
        }

        public ICustomFormatter Formatter
        {
            get { return _list.Formatter; }
            set { _list.Formatter = value; }
        }

        public ImageList ImageList
        {
            get { return _list.ImageList; }
            set { _list.ImageList = value; }
        }

        [DefaultValue(null)]
        public string OrderingColumn
        {
            get { return _list.OrderingColumn; }
            set { _list.OrderingColumn = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public INumberNameDescriptionObject Selected
        {
            get { return _list.Selected; }
            set { _list.Selected = value; }
        }

        public void AddRange(IEnumerable<INumberNameDescriptionObject> objects) => _list.AddRange(objects);

        /// <summary>
        /// Checked rows come back as their unwrapped objects.
        /// </summary>
        public IEnumerable<object> GetChecked() => _list.GetChecked().Select(Unwrap).ToList();

        /// <summary>
        /// Unwrapping happens before the type filter, so T is matched against the unwrapped values.
        /// </summary>
        public List<T> GetValues<T>() => _list.GetValues().Select(Unwrap).OfType<T>().ToList();

        /// <summary>
        /// Compares the caller's objects with each row's unwrapped value and passes the matching
        /// rows themselves on. objects is enumerated once per row.
        /// </summary>
        public void SetChecked(IEnumerable<object> objects) => _list.SetChecked(_list.GetValues().Where(o => objects.Contains(Unwrap(o))).ToList());
    }
}
