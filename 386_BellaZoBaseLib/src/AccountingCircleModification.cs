using System.Diagnostics.CodeAnalysis;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Repräsentiert die Änderung innerhalb einer Buchung. Sie besteht aus einer vorhandenen und einer neu erstellten Buchung.
    /// <para>Der Austausch wird über das Feld IdStorno in IAccountingCircleFull festgelegt, indem dort auf das Feld Id der vorhandener Buchung verwiesen wird.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public sealed class AccountingCircleModification
    {
        public AccountingCircleModification(AccountingCircle existing, AccountingCircle created)
        {
            // Existing must be persisted and created must be dynamic; either may be null, but not
            // both.
            Condition.ArgumentIs(existing, c => c == null || c.IsPersisted, "existing", "");
            Condition.ArgumentIs(created, c => c == null || c.IsDynamic, "created", "");
            Condition.ArgumentIs(created, c => existing != null || c != null, "created", "");

            Existing = existing;
            Created = created;
        }

        public AccountingCircle Created { get; private set; }

        public AccountingCircle Existing { get; private set; }

        /// <summary>
        /// Exactly one of the three flags is true, because the constructor rejects the case where
        /// both are null.
        /// </summary>
        public bool IsCancellationOnly
        {
            get { return Existing != null && Created == null; }
        }

        public bool IsCreationOnly
        {
            get { return Existing == null && Created != null; }
        }

        public bool IsReplacement
        {
            get { return Existing != null && Created != null; }
        }
    }
}
