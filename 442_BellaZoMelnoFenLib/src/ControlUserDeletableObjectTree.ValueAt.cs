using System.Drawing;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlUserDeletableObjectTree
    {
        /// <summary>
        /// The image index of an object's node.
        /// </summary>
        public delegate int ImageIndexCalculator(IUserDeletableObject obj);

        /// <summary>
        /// The object whose node lies at the point of the screen (e.g. of a drag and drop); none
        /// where no node is.
        /// </summary>
        public IUserDeletableObject GetValueAt(int x, int y)
        {
            var point = _treeView.PointToClient(new Point(x, y));
            return _treeView.GetNodeAt(point)?.Tag as IUserDeletableObject;
        }
    }
}
