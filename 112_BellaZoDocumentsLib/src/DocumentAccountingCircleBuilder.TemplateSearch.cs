using System.Linq;

namespace BellaZo.Documents.Lib
{
    /// <summary>
    /// The search for the booked document whose circle serves as template (see GetTemplate).
    /// </summary>
    public sealed partial class DocumentAccountingCircleBuilder
    {
        /// <summary>
        /// The latest booked document of the same gross amount booked within the last 400 days
        /// before the document.
        /// </summary>
        private static DocumentInfo GetAmountMatchingInLastTime(DocumentInfo[] bookedDocuments, DocumentInfo document, DocumentInfo[] documentsToSkip)
        {
            return GetCandidates(bookedDocuments, document, documentsToSkip)
                .LastOrDefault(b => b.AmountGross == document.AmountGross && IsInLastTimeEqual(b, document));
        }

        /// <summary>
        /// The latest booked document of a sufficiently similar gross amount (at least 90 %)
        /// booked within the last 100 days before the document.
        /// </summary>
        private static DocumentInfo GetSufficientAmountMatchingInLastTime(DocumentInfo[] bookedDocuments, DocumentInfo document, DocumentInfo[] documentsToSkip)
        {
            return GetCandidates(bookedDocuments, document, documentsToSkip)
                .LastOrDefault(b => IsSufficientAmountMatch(b, document) && IsInLastTimeSufficient(b, document));
        }

        /// <summary>
        /// The last booked document.
        /// </summary>
        private static DocumentInfo GetLast(DocumentInfo[] bookedDocuments, DocumentInfo[] documentsToSkip)
        {
            return bookedDocuments.Where(b => !documentsToSkip.Contains(b)).LastOrDefault();
        }

        private static DocumentInfo[] GetCandidates(DocumentInfo[] bookedDocuments, DocumentInfo document, DocumentInfo[] documentsToSkip)
        {
            return bookedDocuments.Where(b => !documentsToSkip.Contains(b) && b.Id != document.Id).ToArray();
        }

        private static bool IsInLastTimeSufficient(DocumentInfo booked, DocumentInfo document)
        {
            return booked.AccountingDate.GetValueOrDefault().AddDays(_LAST_TIME_SUFFICIENT_DAYS) > (document.AccountingDate ?? document.TimeCreation.Date);
        }
    }
}
