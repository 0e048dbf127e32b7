/*
 * Collects obligations and, for a chosen End, counts their dates and builds the accounting circles
 * they would produce up to that end. Nothing is computed until a count or the circles are
 * requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    public class PersistationPreview
    {
        private readonly List<ContinuousObligation> _obligations = new List<ContinuousObligation>();

        /// <summary>
        /// Counts every date of every collected obligation up to End, recomputed on each access.
        /// End may be null and is passed on unchanged.
        /// </summary>
        public int AccountingCircleCount => _obligations.SelectMany(o => o.GetDatesUntil(End)).Count();

        public DateTime? End { get; set; }

        public void AddRange(IEnumerable<ContinuousObligation> obligations)
        {
            _obligations.AddRange(obligations);
        }

        public bool Contains(ContinuousObligation obligation)
        {
            return _obligations.Contains(obligation);
        }

        public IEnumerable<AccountingCircle> GetAccountingCircles()
        {
            // Without an End no builder runs, and an empty array is returned.
            if (!End.HasValue)
            {
                return new AccountingCircle[0];
            }

            // Only obligations whose next date is at or before End go to the builder. A null next
            // date compares as false and is left out.
            var creator = new AccountingCircleBuilder(_obligations.Where(o => o.GetNextDate() <= End).ToList());
            creator.Create(End.Value);
            return creator.GetAccountingCircles();
        }
    }
}
