/*
 * Holds the settings of one export run: the period from Begin to End, the switches for what to
 * export, the details of balance bookings and the accounting circles to leave out. Exclusions live
 * in private collections that grow only through the Add methods and are exposed only as
 * IEnumerable views. The three pair collections map one accounting circle to another. Open-item
 * clearing and explicit exclusion keep plain lists. AccountingPurpose comes from the Assessment's
 * tag when an Assessment is set, and from AccountingPurposeHelper's independent value otherwise.
 */
using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using System;
using System.Collections.Generic;
using System.IO;

namespace BellaZo.IO.Datev.Lib
{
    public class ExportParameter : IOParameter
    {
        /// <summary>
        /// Circles left out because of open-item clearing, kept in the order they were added and
        /// possibly containing repeats.
        /// </summary>
        private readonly List<AccountingCircle> _excludedByOpenItemClearing = new List<AccountingCircle>();
        /// <summary>
        /// Each pair collection is keyed by one circle of the pair. A circle can appear as a key
        /// only once per collection.
        /// </summary>
        private readonly Dictionary<AccountingCircle, AccountingCircle> _excludedPairsExplicitCancelation = new Dictionary<AccountingCircle, AccountingCircle>();
        private readonly Dictionary<AccountingCircle, AccountingCircle> _excludedPairsImplicitCancelationOnlyInternalAccountsAffected = new Dictionary<AccountingCircle, AccountingCircle>();
        private readonly Dictionary<AccountingCircle, AccountingCircle> _excludedPairsOpenItemSplit = new Dictionary<AccountingCircle, AccountingCircle>();
        private readonly List<AccountingCircle> _excludedTaggedExcludeExplicit = new List<AccountingCircle>();

        public IAccountingKey[] AccountingKeys { get; set; } = new IAccountingKey[] { };
        public Dictionary<IAccountingKey, IMainAccount> AccountingKeyLinks { get; set; } = new Dictionary<IAccountingKey, IMainAccount>();

        /// <summary>
        /// AccountTypes starts as an empty list, not null. DocumentInfos has no initializer and
        /// stays null until it is set.
        /// </summary>
        public ExportParameter(IMandatoryClient mandatoryClient, IDatevFormat datevFormat, FileInfo fileInfo)
            : base(mandatoryClient, datevFormat, fileInfo)
            => AccountTypes = new List<IAccountType>();

        /// <summary>
        /// With Assessment null, the ?. operator yields null and the fallback is used. With an
        /// Assessment set, TagAccountingPurpose runs its own check that a supported tag exists.
        /// </summary>
        public string AccountingPurpose => Assessment?.TagAccountingPurpose() ?? AccountingPurposeHelper.TagAccountingPurposeIndependent;
        public IEnumerable<IAccountType> AccountTypes { get; set; }
        public Assessment Assessment { get; set; }
        public IMainAccount BalancesAccountContra { get; set; }
        public DateTime BalancesAccountingDate { get; set; }
        public string BalancesBookingText { get; set; }
        public bool BalancesCompleteOutput { get; set; }
        public string BalancesDocumentNumber { get; set; }
        public DateTime Begin { get; set; }
        public Dictionary<AccountingCircle, DocumentInfo> DocumentInfos { get; set; }
        public DateTime End { get; set; }
        public IEnumerable<AccountingCircle> ExcludedByOpenItemClearing => _excludedByOpenItemClearing;
        public IEnumerable<KeyValuePair<AccountingCircle, AccountingCircle>> ExcludedPairsExplicitCancelation => _excludedPairsExplicitCancelation;
        public IEnumerable<KeyValuePair<AccountingCircle, AccountingCircle>> ExcludedPairsImplicitCancelationOnlyInternalAccountsAffected => _excludedPairsImplicitCancelationOnlyInternalAccountsAffected;
        public IEnumerable<KeyValuePair<AccountingCircle, AccountingCircle>> ExcludedPairsOpenItemSplit => _excludedPairsOpenItemSplit;
        public IEnumerable<AccountingCircle> ExcludedTaggedExcludeExplicit => _excludedTaggedExcludeExplicit;
        public bool ExcludeExportedAccountingCircles { get; set; }
        public bool ExcludeImportedAccountingCircles { get; set; }
        public bool ExportAddressData { get; set; }
        public bool ExportBalancesAssetAccounts { get; set; }
        public bool ExportBalancesNominalAccounts { get; set; }
        public bool ExportBankContacts { get; set; }
        public bool ExportCommunicationData { get; set; }
        public bool ExportDocuments { get; set; }
        public bool ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts { get; set; }
        /// <summary>
        /// The export is persisted whenever the run is not a preview.
        /// </summary>
        public bool IsExportPersistend => !OnlyPreview;
        public bool OnlyCorrectionAfterRejectrion { get; set; }
        public bool OnlyPreview { get; set; }
        public int PairNumberDocumentInfoDocuments { get; set; }
        public PaymentSetting PaymentSettings { get; set; }
        public bool PeriodSeparated { get; set; }
        public bool SeparateAccountingDateBeforeDocumentDate { get; set; }
        public bool SeparateAccountingDateAfterDocumentDate { get; set; }

        /// <summary>
        /// Appends without checking for duplicates, so the same circle can be listed more than
        /// once.
        /// </summary>
        public void AddExcludedByOpenItemClearing(AccountingCircle[] accountingCircles) => _excludedByOpenItemClearing.AddRange(accountingCircles);

        /// <summary>
        /// Dictionary.Add throws ArgumentException when a key is already present, whether it came
        /// from this call or an earlier one. Pairs added before the duplicate stay in place. The
        /// other two pair methods behave the same way.
        /// </summary>
        public void AddExcludedPairsExplicitCancelation(Dictionary<AccountingCircle, AccountingCircle> pairs)
        {
            foreach (var item in pairs)
                _excludedPairsExplicitCancelation.Add(item.Key, item.Value);
        }

        public void AddExcludedPairsOpenItemSplit(Dictionary<AccountingCircle, AccountingCircle> pairs)
        {
            foreach (var item in pairs)
                _excludedPairsOpenItemSplit.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Like AddExcludedByOpenItemClearing, this appends with no duplicate check.
        /// </summary>
        public void AddExcludeExplicitFromExport(AccountingCircle[] accountingCircles) => _excludedTaggedExcludeExplicit.AddRange(accountingCircles);

        public void AddExcludePairsImplicitCancelationOnlyInternalAccountsAffected(Dictionary<AccountingCircle, AccountingCircle> pairs)
        {
            foreach (var item in pairs)
                _excludedPairsImplicitCancelationOnlyInternalAccountsAffected.Add(item.Key, item.Value);
        }
    }
}
