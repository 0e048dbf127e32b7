/*
 * Browses extensions. Add merges new extensions into _extensions and rebuilds the tree from
 * scratch. Picking a node sets Selected, which docks that extension's Control into the right-hand
 * panel. While an extension that also implements IExtensionStatus is selected, its StatusChanged
 * and ProgressChanged are relayed as this control's own events, and Status and Progress read
 * through to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Lists extensions in a tree, by group (IExtensionStatus) and then by Rank, and shows the
    /// selected extension's control beside it. The selected extension's status and progress are
    /// handed on.
    /// </summary>
    public class ControlExtensionContainerExplorer : UserControl
    {
        private readonly List<IExtension> _extensions = new List<IExtension>();
        private readonly Panel _panel;
        private readonly TreeView _treeView;
        private IExtension _selected;

        public ControlExtensionContainerExplorer()
        {
            _panel = new Panel { Dock = DockStyle.Fill, Name = "_panel" };
            _treeView = new TreeView { Dock = DockStyle.Left, Width = 240, HideSelection = false, Name = "_treeView" };
            // Group nodes have no Tag, so selecting one sets Selected to null and empties the
            // panel.
            _treeView.AfterSelect += (sender, e) => Selected = e.Node?.Tag as IExtension;
            // Controls added later dock first, so the tree takes the left edge, the splitter sits
            // beside it and the panel fills the rest.
            Controls.Add(_panel);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(_treeView);
        }

        public event EventHandler ProgressChanged;

        public event EventHandler StatusChanged;

        /// <summary>
        /// Returns a copy, so callers can't change the internal list.
        /// </summary>
        public IEnumerable<IExtension> Extensions => _extensions.ToList();

        public int Progress => (_selected as IExtensionStatus)?.Progress ?? 0;

        public IExtension Selected
        {
            get { return _selected; }
            set
            {
                // Also ends the round trip when setting the tree node below fires AfterSelect
                // again.
                if (value == _selected)
                {
                    return;
                }

                if (value != null && !_extensions.Contains(value))
                {
                    throw new ArgumentException("Die Erweiterung ist nicht enthalten.", nameof(value));
                }

                // The previous extension's events are unhooked, so it no longer raises this
                // control's events.
                if (_selected is IExtensionStatus old)
                {
                    old.StatusChanged -= Extension_StatusChanged;
                    old.ProgressChanged -= Extension_ProgressChanged;
                }

                _selected = value;
                _panel.Controls.Clear();
                if (_selected != null)
                {
                    var control = _selected.Control;
                    control.Dock = DockStyle.Fill;
                    _panel.Controls.Add(control);
                    if (_selected is IExtensionStatus state)
                    {
                        state.StatusChanged += Extension_StatusChanged;
                        state.ProgressChanged += Extension_ProgressChanged;
                    }
                    // With null, the tree selection is left as it is.
                    _treeView.SelectedNode = FindNode(_treeView.Nodes, _selected);
                }

                // Both events are raised on every change of selection, including a change to null,
                // so listeners re-read Status and Progress.
                StatusChanged?.Invoke(this, EventArgs.Empty);
                ProgressChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Status => (_selected as IExtensionStatus)?.Status ?? string.Empty;

        public void Add(List<IExtension> extensions)
        {
            Condition.ArgumentIsNotNull(extensions, nameof(extensions));

            // Extensions already present are skipped, so adding the same list twice lists each
            // extension once.
            _extensions.AddRange(extensions.Where(e => !_extensions.Contains(e)));

            _treeView.BeginUpdate();
            _treeView.Nodes.Clear();
            // Extensions without a group, or not implementing IExtensionStatus, fall into the
            // empty-key group, whose nodes sit at the root. Other groups become parent nodes in
            // key order.
            foreach (var group in _extensions.GroupBy(e => (e as IExtensionStatus)?.Group ?? string.Empty).OrderBy(g => g.Key))
            {
                var nodes = string.IsNullOrEmpty(group.Key) ? _treeView.Nodes : _treeView.Nodes.Add(group.Key).Nodes;
                foreach (var extension in group.OrderBy(e => e.Rank).ThenBy(e => e.Caption))
                {
                    nodes.Add(new TreeNode(extension.Caption) { Tag = extension });
                }
            }
            _treeView.ExpandAll();
            _treeView.EndUpdate();
        }

        /// <summary>
        /// Depth-first search that returns the first node whose Tag is the extension, or null.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, IExtension extension)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == extension)
                {
                    return node;
                }

                var found = FindNode(node.Nodes, extension);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private void Extension_ProgressChanged(object sender, EventArgs e) => ProgressChanged?.Invoke(this, EventArgs.Empty);

        private void Extension_StatusChanged(object sender, EventArgs e) => StatusChanged?.Invoke(this, EventArgs.Empty);
    }
}
