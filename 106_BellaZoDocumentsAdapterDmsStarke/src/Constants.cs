/*
 * Central list of names and numbers for the adapter. Const strings serve as keys for settings,
 * index ids, index values and captions. Mutable static fields hold numeric index ids and the
 * status captions. The const strings are compiled into every caller, while the static fields can
 * be reassigned at run time.
 */
namespace BellaZo.Documents.AdapterDmsStarke
{
    public static class Constants
    {
        public const string SETTING_VALUE_PRODUCT_ID = "BellaZo.Documents.Dms.Adapter.Starke.ProductId";
        public const string SETTING_VALUE_CLIENT_NAME = "BellaZo.Documents.Dms.Adapter.Starke.ClientName";
        /// <summary>
        /// Index keys here are plain names with no numeric content; the numeric index ids are the
        /// static int fields further down.
        /// </summary>
        public const string INDEX_READY_TO_TRANSFER = "BellaZo.Documents.Dms.Adapter.Starke.Index.ReadyToTransferToBellaZo";
        public const string INDEX_READY_TO_TRANSFER_VALUE_READY = "BellaZo.Documents.Dms.Adapter.Starke.Index.ReadyToTransferToBellaZo.Value.Ready";
        public const string INDEX_READY_TO_TRANSFER_VALUE_READY_AS_STRING = "BellaZo.Documents.Dms.Adapter.Starke.Index.ReadyToTransferToBellaZo.Value.Ready.AsString";
        public const string INDEX_READY_TO_TRANSFER_VALUE_TRANSFER_EXECUTED = "BellaZo.Documents.Dms.Adapter.Starke.Index.ReadyToTransferToBellaZo.Value.TransferExecuted";
        public const string INDEX_BELLAZO_JOURNAL_NUMBER = "BellaZo.Documents.Dms.Adapter.Starke.Index.BellaZoJournalNumber";
        public const string INDEX_STATUS_FINANCIAL_ACCOUNTING = "BellaZo.Documents.Dms.Adapter.Starke.Index.Status.FinancialAccounting";

        public const string CAPTION_INDEX_ACCOUNTING_DATE = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.AccountingDate";
        public const string CAPTION_INDEX_ACCOUNTING_DOCUMENT_NUMBER = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.DocumentNumber";
        public const string CAPTION_INDEX_ACCOUNTING_AMOUNT_GROSS = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.AmountGross";
        public const string CAPTION_INDEX_ACCOUNTING_TEXT = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.AccountingText";
        public const string CAPTION_INDEX_CREDITOR_NAME = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.CreditorName";
        public const string CAPTION_INDEX_CREDITOR_NUMBER = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.CreditorNumber";

        public const string CAPTION_INDEX_COSTCENTER_NUMBER = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.CostCenterNumber";

        public const string CAPTION_INDEX_STATUS_FINANCIAL_ACCOUNTING = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.Status.FinancialAccounting";

        public const string CAPTION_INDEX_IBAN_CREDITOR = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.IBAN.Creditor";
        public const string CAPTION_INDEX_UST_ID = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.UStId";
        public const string CAPTION_INDEX_DOCUMENT_NAME = "BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.DocumentName";

        /// <summary>
        /// These two value keys share the prefix of INDEX_STATUS_FINANCIAL_ACCOUNTING and match
        /// ApiConfiguration's IndexStatusFinancialAccountingValueBooked and
        /// IndexStatusFinancialAccountingValueCanceled fields by name.
        /// </summary>
        public const string INDEX_STATUS_FINANCIAL_ACCOUNTING_VALUE_BOOKED = "BellaZo.Documents.Dms.Adapter.Starke.Index.Status.FinancialAccounting.Value.Booked";
        public const string INDEX_STATUS_FINANCIAL_ACCOUNTING_VALUE_CANCELED = "BellaZo.Documents.Dms.Adapter.Starke.Index.Status.FinancialAccounting.Value.Canceled";

        /// <summary>
        /// The export-accounts keys use a shorter prefix without the Starke segment, unlike every
        /// other key in this class.
        /// </summary>
        public const string SETTING_EXPORT_ACCOUNTS = "BellaZo.Documents.Dms.Adapter.ExportAccounts";
        /// <summary>
        /// The values defined here for SETTING_EXPORT_ACCOUNTS are literal words rather than dotted
        /// keys, and the first one contains a space.
        /// </summary>
        public const string SETTING_EXPORT_ACCOUNTS_VALUE_NONE = "Not Supported";
        public const string SETTING_EXPORT_ACCOUNTS_VALUE_USE_FILE = "UseFile";
        public const string SETTING_EXPORT_ACCOUNTS_VALUE_USE_API_FILE = "UseApiFunction";
        /// <summary>
        /// The destination path and the two file names are separate keys, so the creditors file and
        /// the cost-centers file each get their own name under one path.
        /// </summary>
        public const string SETTING_EXPORT_ACCOUNTS_PATH = "BellaZo.Documents.Dms.Adapter.ExportAccounts.DestinationPath";
        public const string SETTING_EXPORT_ACCOUNTS_FILE_NAME_CREDITORS = "BellaZo.Documents.Dms.Adapter.ExportAccounts.FileName.Creditors";
        public const string SETTING_EXPORT_ACCOUNTS_FILE_NAME_COST_CENTERS = "BellaZo.Documents.Dms.Adapter.ExportAccounts.FileName.CostCenters";

        /// <summary>
        /// These are static fields rather than consts, so any code can overwrite them, and readers
        /// see the current value instead of a compiled-in copy.
        /// </summary>
        public static int IndexDocumentName = 4;
        public static int IndexAccountingDate = 10006;
        public static int IndexDocumentNumber = 10005;
        public static int IndexAccountingText = 10008;
        public static int IndexAmountGross = 10010;
        public static int IndexDelivererNumber = 10003;
        public static int IndexDelivererName = 10004;
        public static int IndexCostCenterNumber = 10017;
        /// <summary>
        /// This is the only sub-index field; by name it pairs with IndexCostCenterNumber.
        /// </summary>
        public static int SubIndexCostCenterNumber = 0;
        /// <summary>
        /// 10019 is also hard-coded in UriBuilder as the text "10019". Changing this field
        /// therefore does not change the URIs that UriBuilder builds.
        /// </summary>
        public static int IndexStatusFinancialAccounting = 10019;
        /// <summary>
        /// Six captions in a fixed order. Code that indexes into this array depends on positions 0
        /// to 5, so inserting or reordering an entry shifts every position after it.
        /// </summary>
        public static string[] CaptionStatusFinancialAccounting = { "rechnerisch in Ordnung", "sachlich in Ordnung", "Freigabe Administration", "Freigabe Geschäftsführung", "Rechnung gebucht", "storniert" };
    }
}
