using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The answer of a deletion confirmer for the objects asked about: whether they may be
    /// deleted, and the message telling why not.
    /// </summary>
    public class DeletionConfirmationResult
    {
        public DeletionConfirmationResult(params object[] objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            Objects = objects.ToList();
        }

        public bool CanDelete { get; set; } = true;

        public string Message { get; set; } = string.Empty;

        public IEnumerable<object> Objects { get; }
    }
}
