using System.Collections.Generic;

namespace BellaZo.Base.BookLib
{
    public sealed partial class BookingStructureManipulator
    {
        /// <summary>
        /// Decides whether the branch is completed now. A branch without a side (the empty line of
        /// a new entry) has nothing to complete: it is pinned as it is, so that the completion
        /// goes on with the next branch.
        /// </summary>
        private static bool Pin(Branch branch, ICollection<Branch> pinned)
        {
            if (branch.Side == null)
            {
                pinned.Add(branch);
                return false;
            }
            return true;
        }
    }
}
