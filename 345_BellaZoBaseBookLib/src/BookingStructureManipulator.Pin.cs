using System.Collections.Generic;

namespace BellaZo.Base.BookLib
{
    public sealed partial class BookingStructureManipulator
    {
        /// <summary>
        /// Decides whether the branch is completed now. A branch without a side (the empty line of
        /// a new entry) and a branch without any account that is no percent line (a balancing line,
        /// which the completion of the other branches sets) are no input of the completion: they
        /// are pinned as they are, so that the completion goes on with the next branch.
        /// </summary>
        private static bool Pin(Branch branch, ICollection<Branch> pinned)
        {
            if (branch.Side == null || (branch.IsEmpty && branch.Source == null))
            {
                pinned.Add(branch);
                return false;
            }
            return true;
        }
    }
}
