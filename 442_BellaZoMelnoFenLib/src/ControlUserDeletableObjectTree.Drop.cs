namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlUserDeletableObjectTree
    {
        private bool _forwardsDrag;

        /// <summary>
        /// Drops are taken by the tree filling the control: it raises the control's drag events,
        /// so that the control's DragEnter, DragOver and DragDrop tell of them.
        /// </summary>
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set
            {
                base.AllowDrop = value;
                _treeView.AllowDrop = value;
                if (value && !_forwardsDrag)
                {
                    _forwardsDrag = true;
                    _treeView.DragEnter += (sender, e) => OnDragEnter(e);
                    _treeView.DragOver += (sender, e) => OnDragOver(e);
                    _treeView.DragDrop += (sender, e) => OnDragDrop(e);
                    _treeView.DragLeave += (sender, e) => OnDragLeave(e);
                }
            }
        }
    }
}
