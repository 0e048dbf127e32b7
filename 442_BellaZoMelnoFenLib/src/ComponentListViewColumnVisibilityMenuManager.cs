using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Lets the user show and hide columns of a list view: each managed column gets a check item
    /// below the menu item; a hidden column is taken out of the list view and put back at its
    /// place among the managed columns when shown again.
    /// </summary>
    public class ComponentListViewColumnVisibilityMenuManager : Component
    {
        private readonly List<ManagedColumn> _columns = new List<ManagedColumn>();

        /// <summary>
        /// Raised when a managed column is hidden or shown, or a hidden one is added or removed.
        /// </summary>
        public event EventHandler HiddenColumnsChanged;

        /// <summary>
        /// True once both the list view and the menu item are set.
        /// </summary>
        public bool IsReady => ListView != null && ToolStripMenuItem != null;

        public ListView ListView { get; set; }

        public ToolStripMenuItem ToolStripMenuItem { get; set; }

        /// <summary>
        /// Adds a managed column at the end, shown or hidden.
        /// </summary>
        public ColumnHeader AddColumn(string text, int width, HorizontalAlignment alignment, bool visible)
        {
            Condition.IsValidOperationIf(IsReady, "ListView und Menüeintrag müssen gesetzt sein.");

            var column = new ColumnHeader { Text = text, Width = width, TextAlign = alignment };
            var item = new ToolStripMenuItem(text) { CheckOnClick = true, Checked = visible };
            var managed = new ManagedColumn(column, item);
            item.CheckedChanged += (sender, e) => SetVisible(column, item.Checked);
            _columns.Add(managed);
            ToolStripMenuItem.DropDownItems.Add(item);

            if (visible)
            {
                Show(managed);
            }
            else
            {
                OnHiddenColumnsChanged();
            }
            return column;
        }

        public bool Contains(ColumnHeader column) => _columns.Any(c => c.Column == column);

        /// <summary>
        /// Removes a managed column from the list view and the menu.
        /// </summary>
        public void Remove(ColumnHeader column)
        {
            var managed = GetManaged(column);
            _columns.Remove(managed);
            ToolStripMenuItem?.DropDownItems.Remove(managed.Item);
            if (managed.Visible)
            {
                ListView?.Columns.Remove(column);
            }
            else
            {
                OnHiddenColumnsChanged();
            }
        }

        public void SetVisible(ColumnHeader column, bool visible)
        {
            var managed = GetManaged(column);
            if (managed.Visible == visible)
            {
                return;
            }

            if (visible)
            {
                Show(managed);
            }
            else
            {
                ListView.Columns.Remove(column);
                managed.Visible = false;
            }
            managed.Item.Checked = visible;
            OnHiddenColumnsChanged();
        }

        protected virtual void OnHiddenColumnsChanged() => HiddenColumnsChanged?.Invoke(this, EventArgs.Empty);

        private ManagedColumn GetManaged(ColumnHeader column)
        {
            Condition.ArgumentIsNotNull(column, nameof(column));
            var managed = _columns.SingleOrDefault(c => c.Column == column);
            Condition.ArgumentIs(column, c => managed != null, nameof(column), "Die Spalte wird nicht verwaltet.");
            return managed;
        }

        /// <summary>
        /// Inserts the column before the next shown managed column that follows it.
        /// </summary>
        private void Show(ManagedColumn managed)
        {
            var next = _columns.Skip(_columns.IndexOf(managed) + 1).FirstOrDefault(c => c.Visible);
            var index = next == null ? ListView.Columns.Count : ListView.Columns.IndexOf(next.Column);
            ListView.Columns.Insert(index, managed.Column);
            managed.Visible = true;
        }

        private sealed class ManagedColumn
        {
            public ManagedColumn(ColumnHeader column, ToolStripMenuItem item)
            {
                Column = column;
                Item = item;
            }

            public ColumnHeader Column { get; }

            public ToolStripMenuItem Item { get; }

            public bool Visible { get; set; }
        }
    }
}
