using BellaZo.Base.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// How a booking row is exported: which sides are split and how, the accounting keys found for
    /// the split accounts and the reasons that keep the row from export (a split account without
    /// mapping or key, a key not unique, an accounting date too far after the document date, an
    /// unknown kind of split).
    /// </summary>
    public class ExportLogicDetails
    {
        private const string _ACCOUNTING_KEY_AUTOMATIC_ACCOUNT = "40";
        private const string _TAG_GENERAL_REVERSAL = "1";
        private const string _TAG_NO_GENERAL_REVERSAL = "0";

        public ExportLogicDetails()
        {
            CurrentlySupportedAndWellKnown = true;
            SplitSideDifferentZero = AccountingSide.Undefined;
            SplitSideCorresponding = AccountingSide.Undefined;
        }

        public bool AccountingDateAfterDocumentDate { get; set; }

        public bool AccountingDateAfterDocumentDateDifferedTooMuch { get; set; }

        public IAccountingKey AccountingKey { get; set; }

        public IAccountingKey AccountingKeyCorresponding { get; set; }

        public bool AccountingKeyNotUnique { get; set; }

        /// <summary>
        /// False when a split account has no mapping or no unique key, or the accounting date lies
        /// too far after the document date.
        /// </summary>
        public bool CanExport => !NoneAccountMappingForPercentageAccount
                                 && !NoneAccountingKeyForPercentageAccount
                                 && !AccountingKeyNotUnique
                                 && !AccountingDateAfterDocumentDateDifferedTooMuch;

        public bool CurrentlySupportedAndWellKnown { get; set; }

        public bool IsAutomaticAccountAffair { get; set; }

        public bool IsCanceling { get; set; }

        public bool NoneAccountingKeyForPercentageAccount { get; set; }

        public bool NoneAccountMappingForPercentageAccount { get; set; }

        public bool NonePercentageAccountsAffair { get; set; }

        public bool SplitBothSidePercentageZero { get; set; }

        public bool SplitBothSides { get; set; }

        public bool SplitBothSidesDifferentZero { get; set; }

        public bool SplitOneSideDifferentZero { get; set; }

        public bool SplitOneSidePercentageZero { get; set; }

        public bool SplitOnlyOneSidePercentageZero { get; set; }

        public AccountingSide SplitSideCorresponding { get; set; }

        public AccountingSide SplitSideDifferentZero { get; set; }

        /// <summary>
        /// The key of the split account; without one, the key of an automatic account ("40") if
        /// one is booked, else none.
        /// </summary>
        public string GetDatevAccountingKey()
        {
            if (AccountingKey != null)
            {
                return AccountingKey.Key;
            }
            return IsAutomaticAccountAffair ? _ACCOUNTING_KEY_AUTOMATIC_ACCOUNT : string.Empty;
        }

        /// <summary>
        /// The field "Generalumkehr": "1" for a row of a canceling circle, else "0".
        /// </summary>
        public string GetTagGeneralReversal() => IsCanceling ? _TAG_GENERAL_REVERSAL : _TAG_NO_GENERAL_REVERSAL;
    }
}
