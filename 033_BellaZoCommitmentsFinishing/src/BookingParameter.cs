/*
 * Holds, with setters private to the class, the document type and accounting circle data chosen in
 * the finish dialog, passed from Call to Process.
 */
using BellaZo.Base.Lib;

namespace BellaZo.Commitments.Finishing
{
    public class BookingParameter
    {
        public BookingParameter(IDocumentType documentType, AccountingCircleData accountingCircleData)
        {
            DocumentType = documentType;
            AccountingCircleData = accountingCircleData;
        }
        public AccountingCircleData AccountingCircleData { get; private set; }
        public IDocumentType DocumentType { get; private set; }
    }
}
