using System;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlUserDeletableObjectTree
    {
        /// <summary>
        /// Raised for each node once it stands in the tree, e.g. to change its text.
        /// </summary>
        public event EventHandler<TypedEventArgs<TreeNode>> AfterTreeNodeCreated;
    }
}
