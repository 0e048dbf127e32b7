using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Builds the item tree of a <see cref="MenuStrip"/> by path ("/a/b" is item b below item a;
    /// the empty path is the strip itself). Siblings are kept in the order of their names, so a
    /// name prefix such as "zz_" places an entry last.
    /// </summary>
    public class ComponentMenuBuilder : Component
    {
        private readonly Dictionary<string, ToolStripMenuItem> _items = new Dictionary<string, ToolStripMenuItem>();

        /// <summary>
        /// Raised with the item's path when a menu item is clicked.
        /// </summary>
        public event EventHandler<TypedEventArgs<string>> ItemClicked;

        public MenuStrip MenuStrip { get; set; }

        /// <summary>
        /// Adds an item below its parent path, which must be in the menu. A path already in the
        /// menu stays as it is.
        /// </summary>
        public void AddMenuItem(string path, string caption, string description, Image image, Keys shortcutKeys)
        {
            var parentPath = PathNode.GetParentPath(path);
            Condition.IsValidOperationIf(MenuStrip != null, "Es ist kein Menü gesetzt.");
            Condition.ArgumentIs(path, p => Contains(parentPath), nameof(path), "Der Elternmenüpunkt " + parentPath + " fehlt.");

            if (_items.ContainsKey(path))
            {
                return;
            }

            var item = new ToolStripMenuItem(caption, image)
            {
                Name = path,
                Tag = path,
                ToolTipText = description
            };
            if (shortcutKeys != Keys.None && ToolStripManager.IsValidShortcut(shortcutKeys))
            {
                item.ShortcutKeys = shortcutKeys;
            }
            item.Click += (sender, e) => ItemClicked?.Invoke(this, new TypedEventArgs<string>(path));

            var siblings = parentPath.Length == 0 ? MenuStrip.Items : _items[parentPath].DropDownItems;
            var name = PathNode.GetName(path);
            var index = 0;
            while (index < siblings.Count && !IsAfter(siblings[index], name))
            {
                index++;
            }
            siblings.Insert(index, item);
            _items.Add(path, item);
        }

        /// <summary>
        /// True for the root (empty path) once a strip is set, and for every added path.
        /// </summary>
        public bool Contains(string path) => path == string.Empty ? MenuStrip != null : path != null && _items.ContainsKey(path);

        public ToolStripMenuItem GetMenuItem(string path)
        {
            Condition.ArgumentIs(path, p => _items.ContainsKey(p), nameof(path), "Unbekannter Menüpfad.");
            return _items[path];
        }

        /// <summary>
        /// Enables or disables the item of the path; a path not in the menu is ignored.
        /// </summary>
        public void SetEnabled(string path, bool enabled)
        {
            if (path != null && _items.TryGetValue(path, out var item))
            {
                item.Enabled = enabled;
            }
        }

        private static bool IsAfter(ToolStripItem sibling, string name) =>
            sibling.Tag is string siblingPath && string.CompareOrdinal(PathNode.GetName(siblingPath), name) > 0;
    }
}
