/*
 * Splits imported booking-stack rows whose account or contra account appears in a fixed table.
 * Each such row becomes several rows, one per target account, each with a share of the amount and
 * discount. SplitIfRequested over a sequence flattens the per-row results, so rows that are not
 * split pass through as one-element sequences. The constructor calls the mapping source once to
 * take the mandatory client from its first mapping. Split calls the source again for every new
 * row, to find the Cost1Account mapping of that row's target account.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
    public class SplitterBookStackRow
    {
        #region Fields

        /// <summary>
        /// Called once in the constructor and again for every row Split creates. The result is not
        /// cached here.
        /// </summary>
        private readonly Func<IEnumerable<IDatevAccountMapping>> _getDatevImportAccountMappings;
        private readonly IMandatoryClient _mandatoryClient;
        /// <summary>
        /// The key is the account number that triggers a split. The value lists target account
        /// numbers with their shares, in table order.
        /// </summary>
        private readonly Dictionary<string, List<SplitBase>> _splitSettings = new Dictionary<string, List<SplitBase>>();

        #endregion

        #region Constructor

        public SplitterBookStackRow(Func<IEnumerable<IDatevAccountMapping>> getDatevImportAccountMappings)
        {
            Condition.ArgumentIsNotNull(getDatevImportAccountMappings, nameof(getDatevImportAccountMappings));

            _getDatevImportAccountMappings = getDatevImportAccountMappings;
            // First throws InvalidOperationException when the source yields no mappings, so the
            // splitter cannot be built over an empty mapping set.
            _mandatoryClient = _getDatevImportAccountMappings().First().BellaZoMandatoryClient;
            InitializeDictionaryToSplit();
        }

        #endregion

        #region Methods

        public IEnumerable<IIORowDatevBookStack> SplitIfRequested(IEnumerable<IIORowDatevBookStack> rowsToImport)
        {
            Condition.ArgumentIsNotNull(rowsToImport, nameof(rowsToImport));

            // SelectMany is deferred: the per-row splitting runs only when the result is
            // enumerated, and runs again on each enumeration.
            return rowsToImport.SelectMany(new Func<IIORowDatevBookStack, IEnumerable<IIORowDatevBookStack>>(SplitIfRequested));
        }

        /// <summary>
        /// Each list's shares sum to 1, for example 0.1736+0.0298+0.2192+0.5774=1. The
        /// constructor calls this once to fill _splitSettings.
        /// </summary>
        private void InitializeDictionaryToSplit()
        {
            _splitSettings.Add("6010", new List<SplitBase> { new SplitBase("3700", 0.1m), new SplitBase("3900", 0.9m) });
            _splitSettings.Add("6011", new List<SplitBase> { new SplitBase("3700", 0.15m), new SplitBase("3900", 0.85m) });
            _splitSettings.Add("6040", new List<SplitBase> { new SplitBase("1200", 0.2m), new SplitBase("1800", 0.8m) });
            _splitSettings.Add("6041", new List<SplitBase> { new SplitBase("1200", 0.5m), new SplitBase("1800", 0.5m) });
            _splitSettings.Add("6110", new List<SplitBase> { new SplitBase("3700", 0.1m), new SplitBase("3900", 0.9m) });
            _splitSettings.Add("6111", new List<SplitBase> { new SplitBase("3700", 0.15m), new SplitBase("3900", 0.85m) });
            _splitSettings.Add("6140", new List<SplitBase> { new SplitBase("1200", 0.20m), new SplitBase("1800", 0.80m) });
            _splitSettings.Add("6190", new List<SplitBase> { new SplitBase("1100", 0.1736m), new SplitBase("1800", 0.0298m), new SplitBase("3700", 0.2192m), new SplitBase("3900", 0.5774m) });
            _splitSettings.Add("6440", new List<SplitBase> { new SplitBase("1200", 0.20m), new SplitBase("1800", 0.80m) });
            _splitSettings.Add("6550", new List<SplitBase> { new SplitBase("3700", 0.60m), new SplitBase("3900", 0.40m) });
        }

        /// <summary>
        /// Builds one new row per share by copying the original's fields and giving the new row its
        /// own amount and discount. resuls grows as the loop runs, so the last share can be
        /// computed as the remainder.
        /// </summary>
        private IEnumerable<IIORowDatevBookStack> Split(IIORowDatevBookStack rowToSplit, SplitBase[] splitSettings)
        {
            var resuls = new List<IIORowDatevBookStack>();
            foreach (var split in splitSettings)
            {
                // Every share but the last is rounded to two places, and the last share takes the
                // remainder so the pieces add up to the original amount. The last share is found
                // by reference. Example for 6010 with Amount 10.05: 10.05 × 0.1 = 1.005 rounds to
                // even, giving 1.00, so the last share is 10.05 − 1.00 = 9.05.
                var roundedAmount = split == splitSettings.Last() ? Math.Round(rowToSplit.Amount - resuls.Sum((r) => { return r.Amount; }), 2) : Math.Round(rowToSplit.Amount * split.Amount, 2);
                var newRow = new IORowDatevBookStack(rowToSplit.RowNumber);
                // Copies the original row's mappings. The target account's own mapping is added
                // below.
                rowToSplit.ImportInformation.GetAccountMappings().ToList().ForEach((m) => newRow.ImportInformation.Add(m));
                newRow.SetRequired(rowToSplit.Account, rowToSplit.AccountContra, roundedAmount, rowToSplit.AccountingSide, rowToSplit.AccountingDate, rowToSplit.AccountingKey, rowToSplit.AccountingKeyTransmitted, rowToSplit.TagGerneralReversalAffair);
                newRow.TagCurrency = rowToSplit.TagCurrency;
                newRow.ExchangeRate = rowToSplit.ExchangeRate;
                newRow.AmountBase = rowToSplit.AmountBase;
                newRow.TagCurrencyBase = rowToSplit.TagCurrencyBase;
                // Searches for a Cost1Account mapping of the target account number. int.Parse
                // works here because every number in the table is numeric.
                var datevAccountMapping = _getDatevImportAccountMappings().Where((m) => { return DatevAccountMapping.IsValidMapping(m, new DatevAccountNumber(int.Parse(split.AccountNumber)), DatevAccountType.Cost1Account, _mandatoryClient); }).ToArray();
                // With no match or several matches, the new row gets neither the mapping nor a
                // Datev account, and is still returned.
                if (datevAccountMapping.IsSingle())
                {
                    newRow.ImportInformation.Add(datevAccountMapping.Single());
                    newRow.Add(datevAccountMapping.Single().AccountDatev);
                }
                newRow.DocumentNumber = rowToSplit.DocumentNumber;
                newRow.DocumentNumber2 = rowToSplit.DocumentNumber2;
                newRow.BookingText = rowToSplit.BookingText;
                // Discount is divided the same way as Amount, with the last piece taking the
                // rounding remainder.
                var roundedDiscount = split == splitSettings.Last() ? Math.Round(rowToSplit.Discount - resuls.Sum((r) => { return r.Discount; }), 2) : Math.Round(rowToSplit.Discount * split.Amount, 2);
                newRow.Discount = roundedDiscount;
                newRow.IsOpenItemLock = rowToSplit.IsOpenItemLock;
                rowToSplit.AdditionalInternalAccounts.ToList().ForEach((a) => newRow.Add(a));
                newRow.ExplicitOpenItemNumber = rowToSplit.ExplicitOpenItemNumber;
                newRow.BellaZoIdentity = rowToSplit.BellaZoIdentity;
                newRow.MandateReferenceId = rowToSplit.MandateReferenceId;
                if (rowToSplit.HasMandateAccount)
                    newRow.SetMandateAccount(rowToSplit.MandateAccount);
                resuls.Add(newRow);
            }
            return resuls;
        }

        private IEnumerable<IIORowDatevBookStack> SplitIfRequested(IIORowDatevBookStack rowToImport)
        {
            // When neither account is in the table, the row passes through unchanged.
            if (!_splitSettings.ContainsKey(rowToImport.Account.Number) && !_splitSettings.ContainsKey(rowToImport.AccountContra.Number))
                return new IIORowDatevBookStack[] { rowToImport };

            // When both accounts are in the table, the row is not split and passes through
            // unchanged.
            if (_splitSettings.ContainsKey(rowToImport.Account.Number) && _splitSettings.ContainsKey(rowToImport.AccountContra.Number))
                return new IIORowDatevBookStack[] { rowToImport };

            // Exactly one side matches, and the Account side is checked first. The new rows keep
            // the original Account and AccountContra either way; only the added mapping, Datev
            // account and amounts differ.
            if (_splitSettings.ContainsKey(rowToImport.Account.Number))
                return Split(rowToImport, _splitSettings[rowToImport.Account.Number].ToArray());

            return Split(rowToImport, _splitSettings[rowToImport.AccountContra.Number].ToArray());
        }

        #endregion
    }
}
