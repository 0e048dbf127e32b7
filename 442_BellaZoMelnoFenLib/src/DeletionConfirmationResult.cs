using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The verdict of a deletion confirmer on objects to delete: whether they may be deleted and,
    /// if not, why.
    /// </summary>
    public sealed class DeletionConfirmationResult
    {
        public DeletionConfirmationResult(params object[] objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            Objects = objects.ToList();
        }

        public bool CanDelete { get; set; }

        public string Message { get; set; }

        public IList<object> Objects { get; }
    }
}
