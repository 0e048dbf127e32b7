/*
 * Carries the two users of a drag-and-drop between user entries, the one dragged and the one it
 * lands on; the constructor checks that neither is null.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ManageUser
{
    public class DragDropUserData
    {
        public DragDropUserData(User userDragSource, User userDropDestination)
        {
            Condition.ArgumentIsNotNull(userDragSource, nameof(userDragSource));
            Condition.ArgumentIsNotNull(userDropDestination, nameof(userDropDestination));

            UserDragSource = userDragSource;
            UserDropDestination = userDropDestination;
        }

        public User UserDragSource { get;  }

        public User UserDropDestination { get; }
    }
}
