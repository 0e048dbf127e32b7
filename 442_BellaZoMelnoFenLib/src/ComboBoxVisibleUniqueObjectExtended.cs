using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A drop-down list of objects shown by number and name; each object is held once, in the
    /// order added. Changed is raised on every selection.
    /// </summary>
    public class ComboBoxVisibleUniqueObjectExtended : ComboBox
    {
        public ComboBoxVisibleUniqueObjectExtended()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public event EventHandler Changed;

        /// <summary>
        /// Raised when another object is selected.
        /// </summary>
        public event EventHandler SelectedChanged;

        /// <summary>
        /// The drop-down list is at least this wide.
        /// </summary>
        public int MinDropDownWidth { get; set; }

        /// <summary>
        /// How the box sizes itself in a layout that sizes automatically (set by designers).
        /// </summary>
        public AutoSizeMode AutoSizeMode { get; set; }

        /// <summary>
        /// The selection cannot be changed by the user.
        /// </summary>
        public bool ReadOnly
        {
            get { return !Enabled; }
            set { Enabled = !value; }
        }

        /// <summary>
        /// The selected object, or null; an object that the list doesn't hold selects none.
        /// </summary>
        public INumberNameDescriptionObject Selected
        {
            get { return (SelectedItem as Entry)?.Object; }
            set
            {
                var entry = value == null ? null : FindEntry(value);
                if (entry == null)
                {
                    // SelectedIndex -1 raises no selection event when nothing is selected, so the
                    // change is reported here.
                    var wasSelected = SelectedIndex >= 0;
                    SelectedIndex = -1;
                    if (!wasSelected)
                    {
                        OnChanged(EventArgs.Empty);
                    }
                }
                else if (SelectedItem == entry)
                {
                    OnChanged(EventArgs.Empty);
                }
                else
                {
                    SelectedItem = entry;
                }
            }
        }

        /// <summary>
        /// Adds the object, unless it is already in the list.
        /// </summary>
        public void Add(INumberNameDescriptionObject o)
        {
            Condition.ArgumentIsNotNull(o, nameof(o));
            if (!Contains(o))
            {
                Items.Add(new Entry(o));
            }
        }

        public void Add(IEnumerable<INumberNameDescriptionObject> objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            BeginUpdate();
            try
            {
                foreach (var o in objects)
                {
                    Add(o);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        public void Add<T>(IEnumerable<T> objects) where T : INumberNameDescriptionObject =>
            Add(objects.Cast<INumberNameDescriptionObject>());

        public void Clear() => Items.Clear();

        public bool Contains(INumberNameDescriptionObject o) => FindEntry(o) != null;

        /// <summary>
        /// Adds the objects of the list, in their order, to the given list and returns it.
        /// </summary>
        /// <summary>
        /// The objects of the entries, in the order of the list.
        /// </summary>
        public IEnumerable<INumberNameDescriptionObject> GetValues() => Items.OfType<Entry>().Select(e => e.Object).ToList();

        public List<T> CopyValues<T>(List<T> list)
        {
            Condition.ArgumentIsNotNull(list, nameof(list));
            list.AddRange(Items.OfType<Entry>().Select(e => (T)e.Object));
            return list;
        }

        public void Remove(INumberNameDescriptionObject o)
        {
            var entry = FindEntry(o);
            if (entry != null)
            {
                Items.Remove(entry);
            }
        }

        protected virtual void OnChanged(EventArgs e) => Changed?.Invoke(this, e);

        protected override void OnDropDown(EventArgs e)
        {
            DropDownWidth = Math.Max(Width, MinDropDownWidth);
            base.OnDropDown(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            OnChanged(e);
            SelectedChanged?.Invoke(this, e);
        }

        private Entry FindEntry(INumberNameDescriptionObject o) => Items.OfType<Entry>().FirstOrDefault(e => ReferenceEquals(e.Object, o));

        /// <summary>
        /// One list entry, shown as "number name".
        /// </summary>
        private sealed class Entry
        {
            public Entry(INumberNameDescriptionObject o)
            {
                Object = o;
            }

            public INumberNameDescriptionObject Object { get; }

            public override string ToString() =>
                string.IsNullOrEmpty(Object.Number) ? Object.Name : Object.Number + " " + Object.Name;
        }
    }
}
