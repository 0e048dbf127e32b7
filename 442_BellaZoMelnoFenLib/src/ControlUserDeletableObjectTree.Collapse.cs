namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlUserDeletableObjectTree
    {
        /// <summary>
        /// Collapses the node of the object, if it is in the tree.
        /// </summary>
        public void CollapseNode(IUserDeletableObject obj)
        {
            if (obj != null && _nodes.TryGetValue(obj, out var node))
            {
                node.Collapse();
            }
        }
    }
}
