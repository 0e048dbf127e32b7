using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A tree of stored objects: each object stands under the object it belongs to (its parent,
    /// when that is in the tree), optionally with check boxes; deleted objects are not shown.
    /// </summary>
    public partial class ControlUserDeletableObjectTree : ControlStandard
    {
        private readonly Dictionary<IUserDeletableObject, TreeNode> _nodes = new Dictionary<IUserDeletableObject, TreeNode>();
        private readonly TreeView _treeView;
        private int _updating;
        private IUserDeletableObject _selectedBeforeUpdate;

        public ControlUserDeletableObjectTree()
        {
            _treeView = new TreeView { Name = "_treeView", Dock = DockStyle.Fill, HideSelection = false };
            _treeView.AfterSelect += (sender, e) => SelectionChanged();
            // A right-click selects the node it is on, so that the menu offers that object's functions.
            _treeView.NodeMouseClick += (sender, e) => _treeView.SelectedNode = e.Button == MouseButtons.Right ? e.Node : _treeView.SelectedNode;
            _treeView.AfterCheck += TreeView_AfterCheck;
            _treeView.BeforeCheck += (sender, e) => e.Cancel = ReadOnly && e.Action != TreeViewAction.Unknown;
            _treeView.DoubleClick += (sender, e) => OnDoubleClick(e);
            _treeView.NodeMouseDoubleClick += (sender, e) => OnDemand(new TypedEventArgs<object>(e.Node.Tag));
            // A node dragged hands on its object, as a list's item does (the budget window moves
            // its positions and rows so).
            _treeView.ItemDrag += (sender, e) => DoDragDrop(((TreeNode)e.Item).Tag, DragDropEffects.Move | DragDropEffects.Link);
            Controls.Add(_treeView);
            Disposed += (sender, e) => Unwatch();
        }

        /// <summary>
        /// Raised when the user checks or unchecks an object.
        /// </summary>
        public event EventHandler CheckChanged;

        [DefaultValue(false)]
        public bool CheckBoxes
        {
            get { return _treeView.CheckBoxes; }
            set { _treeView.CheckBoxes = value; }
        }

        /// <summary>
        /// The image of an object in the image list; null for none.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ImageIndexCalculator ImageIndex { get; set; }

        [DefaultValue(null)]
        public ImageList ImageList
        {
            get { return _treeView.ImageList; }
            set { _treeView.ImageList = value; }
        }

        [DefaultValue(false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Decides which children (objects under a parent) are shown; null shows all. An object
        /// without a parent, such as the client above its types, is always shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Predicate<IChild> RelevantChild { get; set; }

        [Browsable(false)]
        public IUserDeletableObject Selected => _treeView.SelectedNode?.Tag as IUserDeletableObject;

        public void Add(IUserDeletableObject obj)
        {
            Condition.ArgumentIsNotNull(obj, nameof(obj));
            var parent = (obj as UserDeletableObject)?.ParentObject as IUserDeletableObject;
            if (_nodes.ContainsKey(obj) || obj.IsDeleted || (obj is IChild child && parent != null && RelevantChild != null && !RelevantChild(child)))
            {
                return;
            }
            var node = new TreeNode(obj.ToString()) { Tag = obj };
            if (ImageIndex != null)
            {
                node.ImageIndex = node.SelectedImageIndex = ImageIndex(obj);
            }
            if (parent != null && _nodes.TryGetValue(parent, out var parentNode))
            {
                parentNode.Nodes.Add(node);
            }
            else
            {
                _treeView.Nodes.Add(node);
            }
            _nodes.Add(obj, node);
            if (obj is IChangeableObject changeable)
            {
                changeable.Changed -= Object_Changed;
                changeable.Changed += Object_Changed;
            }
            if (obj is UserDeletableObject deletable)
            {
                deletable.Deleted -= Object_Deleted;
                deletable.Deleted += Object_Deleted;
            }
            AfterTreeNodeCreated?.Invoke(this, new TypedEventArgs<TreeNode>(node));
            // Objects added before their parent move under it now.
            foreach (var orphan in _treeView.Nodes.Cast<TreeNode>().Where(n => n != node && ((n.Tag as UserDeletableObject)?.ParentObject == obj)).ToList())
            {
                _treeView.Nodes.Remove(orphan);
                node.Nodes.Add(orphan);
            }
        }

        public void Add<T>(IEnumerable<T> objects) where T : IUserDeletableObject
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            _treeView.BeginUpdate();
            try
            {
                foreach (var obj in objects)
                {
                    Add(obj);
                }
            }
            finally
            {
                _treeView.EndUpdate();
            }
        }

        public override void BeginUpdate()
        {
            _selectedBeforeUpdate = Updating ? _selectedBeforeUpdate : Selected;
            base.BeginUpdate();
            _treeView.BeginUpdate();
        }

        public void Check(IUserDeletableObject obj) => SetChecked(obj, true);

        public void Clear()
        {
            Unwatch();
            _nodes.Clear();
            _treeView.Nodes.Clear();
        }

        public void CollapseAll() => _treeView.CollapseAll();

        public bool Contains(IUserDeletableObject obj) => obj != null && _nodes.ContainsKey(obj);

        /// <summary>
        /// A selection made or lost during the update (a tree filled anew and an object selected
        /// in it) is reported with the update's other changes, once the update is done.
        /// </summary>
        public override void EndUpdate()
        {
            _treeView.EndUpdate();
            if (Selected != _selectedBeforeUpdate)
            {
                OnChanged();
            }
            base.EndUpdate();
        }

        public void EnsureVisible(IUserDeletableObject obj)
        {
            if (obj != null && _nodes.TryGetValue(obj, out var node))
            {
                node.EnsureVisible();
            }
        }

        public void Expand(IUserDeletableObject obj)
        {
            if (obj != null && _nodes.TryGetValue(obj, out var node))
            {
                node.Expand();
            }
        }

        public void ExpandAll() => _treeView.ExpandAll();

        public IEnumerable<IUserDeletableObject> GetChecked() => _nodes.Where(n => n.Value.Checked).Select(n => n.Key).ToList();

        public IEnumerable<IUserDeletableObject> GetExpanded() => _nodes.Where(n => n.Value.IsExpanded).Select(n => n.Key).ToList();

        public List<T> GetValues<T>() => _nodes.Keys.OfType<T>().ToList();

        public void Remove(IUserDeletableObject obj)
        {
            if (obj != null && _nodes.TryGetValue(obj, out var node))
            {
                foreach (var descendant in _nodes.Where(n => IsBelow(n.Value, node)).Select(n => n.Key).ToList())
                {
                    _nodes.Remove(descendant);
                }
                node.Remove();
                _nodes.Remove(obj);
            }
        }

        public void Select(IUserDeletableObject obj)
        {
            _treeView.SelectedNode = obj != null && _nodes.TryGetValue(obj, out var node) ? node : null;
        }

        public void SetChecked(IUserDeletableObject obj, bool check)
        {
            if (obj != null && _nodes.TryGetValue(obj, out var node))
            {
                _updating++;
                try
                {
                    node.Checked = check;
                }
                finally
                {
                    _updating--;
                }
            }
        }

        /// <summary>
        /// The selected object is the context's, whose functions the tree's menu offers.
        /// </summary>
        private void SelectionChanged()
        {
            if (Selected != null)
            {
                Context.Set((object)Selected);
            }
            else
            {
                Context.Clear();
            }
            OnChanged();
        }

        private static bool IsBelow(TreeNode node, TreeNode ancestor)
        {
            for (var parent = node.Parent; parent != null; parent = parent.Parent)
            {
                if (parent == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An object changed (e.g. a new version of its data) shows its text anew and stands under
        /// its parent now, e.g. a row moved into another one.
        /// </summary>
        private void Object_Changed(object sender, EventArgs e)
        {
            if (!(sender is IUserDeletableObject obj) || !_nodes.TryGetValue(obj, out var node))
            {
                return;
            }
            node.Text = obj.ToString();
            AfterTreeNodeCreated?.Invoke(this, new TypedEventArgs<TreeNode>(node));
            var parent = (obj as UserDeletableObject)?.ParentObject as IUserDeletableObject;
            var parentNode = parent != null && _nodes.TryGetValue(parent, out var found) ? found : null;
            if (node.Parent != parentNode)
            {
                var selected = _treeView.SelectedNode == node;
                node.Remove();
                (parentNode?.Nodes ?? _treeView.Nodes).Add(node);
                _treeView.SelectedNode = selected ? node : _treeView.SelectedNode;
            }
        }

        /// <summary>
        /// A deleted object (e.g. by a function of the tree's menu) leaves the tree, on the tree's
        /// thread.
        /// </summary>
        private void Object_Deleted(object sender, EventArgs e)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(new MethodInvoker(() => Remove(sender as IUserDeletableObject)));
            }
        }

        private void Unwatch()
        {
            foreach (var changeable in _nodes.Keys.OfType<IChangeableObject>())
            {
                changeable.Changed -= Object_Changed;
            }
            foreach (var deletable in _nodes.Keys.OfType<UserDeletableObject>())
            {
                deletable.Deleted -= Object_Deleted;
            }
        }

        private void TreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_updating == 0)
            {
                CheckChanged?.Invoke(this, EventArgs.Empty);
                OnChanged();
            }
        }
    }
}
