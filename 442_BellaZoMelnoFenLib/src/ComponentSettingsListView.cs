/*
 * Remembers list view column widths in a static dictionary for the life of the process; nothing is
 * written to disk. Every width change stores the full set of widths under a key built from the
 * window's type and the list view's name. The next list view with that key gets them back when its
 * handle is created.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Keeps the column widths of a list view while the program runs: a list view of the same
    /// name in a window of the same type gets the widths its predecessor was left with.
    /// </summary>
    public class ComponentSettingsListView : Component
    {
        /// <summary>
        /// Shared by all instances and keyed as a full type name, a slash and the list view name.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, int[]> _widths = new System.Collections.Generic.Dictionary<string, int[]>();
        private ListView _listView;

        public ComponentSettingsListView()
        {
        }

        public ComponentSettingsListView(IContainer container)
        {
            container?.Add(this);
        }

        [DefaultValue(null)]
        public ListView ListView
        {
            get { return _listView; }
            set
            {
                if (_listView != null)
                {
                    _listView.HandleCreated -= ListView_HandleCreated;
                    _listView.ColumnWidthChanged -= ListView_ColumnWidthChanged;
                }
                _listView = value;
                if (_listView != null)
                {
                    _listView.HandleCreated += ListView_HandleCreated;
                    _listView.ColumnWidthChanged += ListView_ColumnWidthChanged;
                }
            }
        }

        /// <summary>
        /// Uses the parent's type when the list view isn't on a form; with neither, the key is just
        /// "/" plus the name.
        /// </summary>
        private string Key => (_listView.FindForm()?.GetType().FullName ?? _listView.Parent?.GetType().FullName) + "/" + _listView.Name;

        private void ListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            var widths = new int[_listView.Columns.Count];
            for (var i = 0; i < widths.Length; i++)
            {
                widths[i] = _listView.Columns[i].Width;
            }
            // The whole array is replaced on each change, so the entry always holds every column's
            // current width.
            _widths[Key] = widths;
        }

        private void ListView_HandleCreated(object sender, System.EventArgs e)
        {
            // Stored widths are applied only while the column count still matches, so a list view
            // whose columns changed keeps its designer widths.
            if (_widths.TryGetValue(Key, out var widths) && widths.Length == _listView.Columns.Count)
            {
                for (var i = 0; i < widths.Length; i++)
                {
                    _listView.Columns[i].Width = widths[i];
                }
            }
        }
    }
}
