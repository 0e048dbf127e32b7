/*
 * Shows database connection infos as rows of a details list view, one row per info, with the row's
 * Tag holding the info. Selected mirrors the list view selection and raises SelectionChanged on
 * every change. Marked picks the info drawn in bold. Refilling through Infos keeps both the
 * selection and the mark, because both are matched to rows by reference.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The list of database connections (name, server, database, user); the marked one (the
    /// default) is shown in bold.
    /// </summary>
    public class ControlDatabaseConnectionList : UserControl
    {
        private readonly ListView _listView;
        private DatabaseConnectionInfo[] _infos = new DatabaseConnectionInfo[0];
        private DatabaseConnectionInfo _marked;
        private DatabaseConnectionInfo _selected;

        public ControlDatabaseConnectionList()
        {
            _listView = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HideSelection = false,
                MultiSelect = false
            };
            _listView.Columns.Add("Name", 140);
            _listView.Columns.Add("Server", 100);
            _listView.Columns.Add("Datenbank", 100);
            _listView.Columns.Add("Benutzer", 80);
            _listView.SelectedIndexChanged += (sender, e) =>
            {
                // With MultiSelect off, at most one row is selected; no selection gives null.
                _selected = _listView.SelectedItems.Cast<ListViewItem>().Select(i => (DatabaseConnectionInfo)i.Tag).FirstOrDefault();
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            };
            // The selection given before the list is shown is applied once it is.
            _listView.HandleCreated += (sender, e) => Selected = _selected;
            _listView.DoubleClick += (sender, e) => OnDoubleClick(e);
            Controls.Add(_listView);
        }

        public event EventHandler SelectionChanged;

        public DatabaseConnectionInfo[] Infos
        {
            get { return _infos; }
            set
            {
                // Read before the rows are cleared, since clearing can fire SelectedIndexChanged
                // and reset _selected to null.
                var selected = Selected;
                // A null array is stored as an empty one, so Infos never returns null.
                _infos = value ?? new DatabaseConnectionInfo[0];
                _listView.BeginUpdate();
                _listView.Items.Clear();
                foreach (var info in _infos)
                {
                    _listView.Items.Add(new ListViewItem(new[] { info.Name, info.Host, info.DataBase, info.UserName }) { Tag = info });
                }
                _listView.EndUpdate();
                UpdateMarked();
                // The earlier selection comes back only if the same instance is among the new
                // infos; otherwise nothing is selected.
                Selected = selected;
            }
        }

        public DatabaseConnectionInfo Marked
        {
            get { return _marked; }
            set
            {
                _marked = value;
                UpdateMarked();
            }
        }

        public DatabaseConnectionInfo Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                foreach (ListViewItem item in _listView.Items)
                {
                    // Tag is typed object, so == compares instances, not contents.
                    item.Selected = item.Tag == value;
                    if (item.Selected)
                    {
                        item.Focused = true;
                        item.EnsureVisible();
                    }
                }
            }
        }

        private void UpdateMarked()
        {
            foreach (ListViewItem item in _listView.Items)
            {
                // Each row gets a new font derived from the list view font, bold only for the
                // marked info.
                item.Font = new Font(_listView.Font, item.Tag == _marked ? FontStyle.Bold : FontStyle.Regular);
            }
        }
    }
}
