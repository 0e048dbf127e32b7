using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    /// <summary>
    /// Records that a circle was booked for an obligation on one of its dates. The link outlives
    /// the obligation's deletion, so a booked circle still tells which obligation it came from.
    /// </summary>
    public class Link : UserDeletableObject
    {
        public Link(ContinuousObligation obligation, int idAccountingCircle, DateTime accountingDate)
        {
            Condition.ArgumentIsNotNull(obligation, nameof(obligation));
            Obligation = obligation;
            IdAccountingCircle = idAccountingCircle;
            AccountingDate = accountingDate;
        }

        public DateTime AccountingDate { get; }

        public int IdAccountingCircle { get; }

        public ContinuousObligation Obligation { get; }
    }
}
