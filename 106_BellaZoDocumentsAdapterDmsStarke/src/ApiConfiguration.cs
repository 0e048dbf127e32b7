/*
 * Carries the DMS settings that UriBuilder reads while it assembles request strings. The
 * constructor fixes the base URI. Public fields hold the product id, client name, index ids, index
 * values and captions; each stays null until a caller assigns it.
 */
namespace BellaZo.Documents.AdapterDmsStarke
{
    public class ApiConfiguration
    {
        public ApiConfiguration(string dmsBaseUri)
        {
            this.DmsBaseUri = dmsBaseUri;
        }

        /// <summary>
        /// Every URI that UriBuilder produces begins with this value and is followed directly by a
        /// path starting with "/", so a trailing slash here would give a double slash.
        /// </summary>
        public string DmsBaseUri { get; }
        public string ClientName;
        public string IndexReadyToTransfer;
        public string IndexReadyToTransferValueReady;
        public string IndexReadyToTransferValueReadyAsString;

        public string IndexReadyToTransferValueTransferExecuted;
        public string IndexBellaZoJournalNumber;
        public string IndexStatusFinancialAccounting;
        public string IndexStatusFinancialAccountingValueBooked;
        public string IndexStatusFinancialAccountingValueCanceled;
        public string ProductId;

        public string CaptionIndexAccountingDate;
        public string CaptionIndexDocumentNumber;
        public string CaptionIndexAmountGross;
        public string CaptionIndexAccountingText;
        public string CaptionIndexDelivererName;
        public string CaptionIndexDelivererNumber;

        public string CaptionIndexCostCenterNumber;
        public string CaptionIndexStatusFinancialAccounting;
        public string CaptionIndexIbanCreditor;
        public string CaptionIndexUstId;
        public string CaptionIndexDocumentName;
     }
}
