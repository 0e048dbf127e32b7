/*
 * Holds the settings for one Garrivia XML import: account and account-type references, a document
 * type, default accounting text and memo, the XML element names to read, and three fixed
 * clearing-type strings. Everything except the constants is a mutable instance field, so each
 * import can carry its own values.
 */
using BellaZo.Base.Lib;

namespace BellaZo.Base.ImportGarriviaXml
{
    internal class Configuration
    {
        /// <summary>
        /// The account, account-type and document-type fields start as null and stay null until a
        /// caller assigns them, since nothing in this class does.
        /// </summary>
        internal IInternalAccount Account100_16201;
        internal IInternalAccount Account100_51802;
        internal IMainAccount Account33_90000;
        internal string AccountingMemo = string.Empty;
        internal string AccountingText = string.Empty;
        internal IMainAccount AccountCreditorGarrivia;
        internal IMainAccount AccountImportToBeClearedUp;
        internal IMainAccountType AccountTypeDebitorsGarrivia;
        internal IDocumentType DocumentType;
        /// <summary>
        /// These names are ordinary fields with defaults rather than constants, so one
        /// Configuration instance can be given different names without affecting any other.
        /// </summary>
        internal string XmlElementAmountGrossTotal = "SummeGesamt";
        internal string XmlElementAmountSalesTaxTotal = "SummeMWSt";
        internal string XmlElementCustomerNumber = "KundenNr";
        internal string XmlElementInvoice = "Rechnung";
        internal string XmlElementInvoceHead = "RechnungKopf";
        internal string XmlElementInvoiceDate = "Rechnungsdatum";
        internal string XmlElementInvoiceId = "RechId";
        internal string XmlElementInvoiceNumber = "RechnungNr";
        internal string XmlElementInvoicePosition = "RechnungsPosition";
        internal string XmlElementPositionAmount = "Betrag";
        internal string XmlElementPositionClearingType = "Verrechnungsart";
        internal string XmlElementPositionCommentCustomer = "KommentarKunde";
        internal string XmlElementPositionDriveId = "FahrtId";
        internal string XmlElementPositionSalesTax = "MWSt";
        internal string XmlElementPositionText1 = "Text1";
        internal string XmlElementPositionText2 = "Text2";
        internal string XmlElementPositionText3 = "Text3";
        internal string XmlElementPositionType = "Positionstyp";

        /// <summary>
        /// These are compile-time constants, shared by every instance and copied as literals into
        /// each place that references them.
        /// </summary>
        internal const string POSITION_CLEARING_TYPE_8_CREDIT_ITEM_DRIVE_FAILURE = "Gutschrift Fahrtausfall";
        internal const string POSITION_CLEARING_TYPE_8_CREDIT_ITEM_GARRIVIA_DEPOSIT = "garriviaDepot Gutschrift";
        internal const string POSITION_CLEARING_TYPE_8_BASE_FEE_PER_MONTH = "Monatliche Grundgebühr";
    }
}
