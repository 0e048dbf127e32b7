using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1List;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An editable combo box whose entries are values with column texts (the first column is
    /// shown); the column layout (captions, widths, alignments) is kept for the drop-down.
    /// </summary>
    public partial class ComboBoxMelnoFen : ComboBox
    {
        public ComboBoxMelnoFen()
        {
            DropDownStyle = ComboBoxStyle.DropDown;
            TextChanged += (sender, e) => OnChanged();
        }

        public event EventHandler Changed;

        /// <summary>
        /// Raised when another entry is selected.
        /// </summary>
        public event EventHandler SelectedChanged;

        public AlignHorzEnum[] Alignments { get; set; } = new AlignHorzEnum[0];

        public string[] Captions { get; set; } = new string[0];

        /// <summary>
        /// The number of columns of an entry that the list shows.
        /// </summary>
        public int ColumnCount { get; set; } = 1;

        /// <summary>
        /// The number of entries shown in the drop-down; 0 for the default.
        /// </summary>
        [DefaultValue(0)]
        public int DisplayLimit
        {
            get { return MaxDropDownItems == 8 ? 0 : MaxDropDownItems; }
            set { MaxDropDownItems = value > 0 ? value : 8; }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return !Enabled; }
            set { Enabled = !value; }
        }

        /// <summary>
        /// The value of the selected entry, or null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Selected
        {
            get { return (SelectedItem as Entry)?.Value; }
            set
            {
                var entry = Items.OfType<Entry>().FirstOrDefault(e => Equals(e.Value, value));
                if (entry == null)
                {
                    SelectedIndex = -1;
                }
                else
                {
                    SelectedItem = entry;
                }
            }
        }

        public int[] Widths { get; set; } = new int[0];

        /// <summary>
        /// Adds a value shown by its text.
        /// </summary>
        public void Add(object value) => Add(value, new[] { value?.ToString() ?? string.Empty });

        /// <summary>
        /// Adds a value with its column texts.
        /// </summary>
        public void Add(object value, params string[] columns)
        {
            Condition.ArgumentIsNotNull(columns, nameof(columns));
            Items.Add(new Entry(value, columns));
        }

        public void Clear() => Items.Clear();

        protected virtual void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedChanged?.Invoke(this, e);
            OnChanged();
        }

        private sealed class Entry
        {
            public Entry(object value, string[] columns)
            {
                Value = value;
                Columns = columns;
            }

            public string[] Columns { get; }

            public object Value { get; }

            public override string ToString() => Columns.Length > 0 ? Columns[0] : Value?.ToString() ?? string.Empty;
        }
    }
}
