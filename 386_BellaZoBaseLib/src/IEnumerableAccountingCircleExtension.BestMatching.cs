namespace BellaZo.Base.Lib
{
    using System.Collections.Generic;
    using System.Linq;

    public static partial class IEnumerableAccountingCircleExtension
    {
        /// <summary>
        /// The draft among the circles that the booked circle resolves (it books the draft's main
        /// accounts and leaves nothing of its amount), the one whose booking text shares the most
        /// words with the booked circle's; null when no draft is resolved.
        /// </summary>
        public static AccountingCircle GetBestMatching(this IEnumerable<AccountingCircle> drafts, AccountingCircle accountingCircle)
        {
            var resolved = drafts.Where(d => d.IsDraft() && accountingCircle.ResolveDraft(d)).Distinct().ToArray();
            return GetBestMatchingByBookingText(resolved, accountingCircle.Text).FirstOrDefault();
        }
    }
}
