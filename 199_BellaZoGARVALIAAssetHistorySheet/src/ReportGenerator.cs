/*
 * Computes the eight balance columns of an asset history sheet for each row account. The
 * constructor maps every available account of five configuration types to its type.
 * AddColumnBalances then files each FullBalance under its row account, taken from its first
 * account filter, and within that under a per-type store chosen through the account of its second
 * filter. The static helpers turn one account's stores into forward, period and cumulative sums,
 * and GetBalances packs them under keys 0 to 7. Rows come from a RowGenerator that is handed this
 * instance, and GetOutlineLevels walks the parent chains of those rows.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public class ReportGenerator
    {
        /// <summary>
        /// Number of balance columns; it has to match the keys 0 to 7 that GetBalances fills,
        /// because ReportRow and CreateInitializedDictionaryBalances size and zero-fill their
        /// dictionaries with it.
        /// </summary>
        public const int COUNT_BALANCES_COLUMNS = 8;

        public ReportGenerator(ReportParameter reportParameter, FormAssetHistorySheet form)
        {
            Condition.ArgumentIsNotNull(reportParameter, "reportParameter");
            Condition.ArgumentIsNotNull(form, "form");
            
            ReportParameter = reportParameter;
            Form = form;
            // The capacity is only a starting size taken from the assigned and missing accounts;
            // AddColumnBalances may still add further keys.
            _columnBalances = new Dictionary<IAccount, List<ColumnBalancesStore>>(ReportParameter.AccountsAssigned.Count() + ReportParameter.AccountsMissing.Count());
            // The mapping has to exist before AddColumnBalances runs, since every incoming balance
            // is looked up in it.
            InitializeMappingAccountConfigurationType();
        }

        /// <summary>
        /// Row account to its per-type stores; AddColumnBalances adds at most one store per
        /// configuration type to each list.
        /// </summary>
        private readonly Dictionary<IAccount, List<ColumnBalancesStore>> _columnBalances;
        /// <summary>
        /// Account to configuration type, filled once in the constructor; an account listed for two
        /// types would make Dictionary.Add throw an ArgumentException.
        /// </summary>
        private readonly Dictionary<IAccount, AccountConfigurationType> _mappingAccountConfigurationType = new Dictionary<IAccount, AccountConfigurationType>();

        public FormAssetHistorySheet Form { get; }
        public bool HasRowSchema { get { return ReportParameter.RowSchema.IsNotNull(); } }
        private IProceeding Proceeding { get { return ReportParameter.Proceeding; } }
        public ReportParameter ReportParameter { get; }

        private static decimal GetBalanceAcquisitionInReportPeriod(ColumnBalancesStore[] store)
        {
            // An account without an acquisition store contributes zero, so a missing type never
            // raises an error.
            if (store.Any(item => item.Type == AccountConfigurationType.Acquisition) == false)
            {
                return 0.00m;
            }
            // Each list holds at most one store per type, so First here picks the same store that
            // Single picks in the sibling helpers.
            return store.First(item => item.Type == AccountConfigurationType.Acquisition).GetBalanceProgression();
        }
        private static decimal GetBalanceAppreciationDepreciationCumulativeUpToEnd(ColumnBalancesStore[] store)
        {
            // Adds the aggregate of appreciation and depreciation; for example -38 depreciation
            // and no appreciation gives -38.
            decimal balance = 0.00m;
            if (store.Any(item => item.Type == AccountConfigurationType.Appreciation))
            {
                balance += store.Single(item => item.Type == AccountConfigurationType.Appreciation).GetBalanceAggregate();
            }
            if (store.Any(item => item.Type == AccountConfigurationType.Depreciation))
            {
                balance += store.Single(item => item.Type == AccountConfigurationType.Depreciation).GetBalanceAggregate();
            }
            return balance;
        }
        private static decimal GetBalanceAppreciationInReportPeriod(ColumnBalancesStore[] store)
        {
            if (store.Any(item => item.Type == AccountConfigurationType.Appreciation) == false)
            {
                return 0.00m;
            }
            return store.Single(item => item.Type == AccountConfigurationType.Appreciation).GetBalanceProgression();
        }
        private static decimal GetBalanceAppreciationUntilBegin(ColumnBalancesStore[] store)
        {
            if (store.Any(item => item.Type == AccountConfigurationType.Appreciation) == false)
            {
                return 0.00m;
            }
            return store.Single(item => item.Type == AccountConfigurationType.Appreciation).GetBalanceForward();
        }
        private static decimal GetBalanceBookingValueCumulativeUpToEnd(ColumnBalancesStore[] store)
        {
            // Opening booking value plus every period movement: with an opening value of 60,
            // acquisition +20, retirement -5 and depreciation -8 the result is 67.
            return GetBalanceBookingValueUntilBegin(store) + GetBalanceAcquisitionInReportPeriod(store) + GetBalanceRetirementInReportPeriod(store) + GetBalanceTransferInReportPeriod(store) + GetBalanceAppreciationInReportPeriod(store) + GetBalanceDepreciationInReportPeriod(store);
        }
        private static decimal GetBalanceBookingValueUntilBegin(ColumnBalancesStore[] store)
        {
            // For example historical costs of 90 and depreciation forward of -30, with no
            // appreciation, give 60.
            return GetBalanceHistoricalPurchaseCostsUntilBegin(store) + GetBalanceAppreciationUntilBegin(store) + GetBalanceDepreciationUntilBegin(store);
        }
        private static decimal GetBalanceDepreciationInReportPeriod(ColumnBalancesStore[] store)
        {
            if (store.Any(item => item.Type == AccountConfigurationType.Depreciation) == false)
            {
                return 0.00m;
            }
            return store.Single(item => item.Type == AccountConfigurationType.Depreciation).GetBalanceProgression();
        }
        private static decimal GetBalanceDepreciationUntilBegin(ColumnBalancesStore[] store)
        {
            if (store.Any(item => item.Type == AccountConfigurationType.Depreciation) == false)
            {
                return 0.00m;
            }
            return store.Single(item => item.Type == AccountConfigurationType.Depreciation).GetBalanceForward();
        }
        private static decimal GetBalanceHistoricalPurchaseCostsUntilBegin(ColumnBalancesStore[] store)
        {
            // Historical costs up to the report begin are the forward balances of acquisition,
            // retirement and transfer; for example 100 and -10 give 90.
            decimal balance = 0.00m;
            if (store.Any(item => item.Type == AccountConfigurationType.Acquisition))
            {
                balance += store.Single(item => item.Type == AccountConfigurationType.Acquisition).GetBalanceForward();
            }
            if (store.Any(item => item.Type == AccountConfigurationType.Retirement))
            {
                balance += store.Single(item => item.Type == AccountConfigurationType.Retirement).GetBalanceForward();
            }
            if (store.Any(item => item.Type == AccountConfigurationType.Transfer))
            {
                balance += store.Single(item => item.Type == AccountConfigurationType.Transfer).GetBalanceForward();
            }
            return balance;
        }
        private static decimal GetBalanceRetirementInReportPeriod(ColumnBalancesStore[] store)
        {
            if (store.Any(item => item.Type == AccountConfigurationType.Retirement) == false)
            {
                return 0.00m;
            }
            return store.First(item => item.Type == AccountConfigurationType.Retirement).GetBalanceProgression();
        }
        private static Dictionary<int, decimal> GetBalances(ColumnBalancesStore[] store)
        {
            // Keys follow the column order of the export: 0 opening costs, 1 to 3 period
            // acquisition, retirement and transfer, 4 cumulative appreciation plus depreciation, 5
            // period depreciation, 6 opening booking value, 7 closing booking value.
            return new Dictionary<int, decimal>(COUNT_BALANCES_COLUMNS)
            {
                {0, GetBalanceHistoricalPurchaseCostsUntilBegin(store)},
                {1, GetBalanceAcquisitionInReportPeriod(store)},
                {2, GetBalanceRetirementInReportPeriod(store)},
                {3, GetBalanceTransferInReportPeriod(store)},
                {4, GetBalanceAppreciationDepreciationCumulativeUpToEnd(store)},
                {5, GetBalanceDepreciationInReportPeriod(store)},
                {6, GetBalanceBookingValueUntilBegin(store) },
                {7, GetBalanceBookingValueCumulativeUpToEnd(store) }
            };
        }
        private static decimal GetBalanceTransferInReportPeriod(ColumnBalancesStore[] store)
        {
            if (store.Any(item => item.Type == AccountConfigurationType.Transfer) == false)
            {
                return 0.00m;
            }
            return store.First(item => item.Type == AccountConfigurationType.Transfer).GetBalanceProgression();
        }
        private ColumnBalancesStore GetColumnBalanceItem(IAccount key, AccountConfigurationType type)
        {
            // Single throws when the type has no store, so callers check ExistsColumnBalanceItem
            // first.
            return _columnBalances[key].Single(cb => cb.Type == type);
        }
        private void InitializeMappingAccountConfigurationType()
        {
            InitializeMappingAccountConfigurationType(AccountConfigurationType.Acquisition);
            InitializeMappingAccountConfigurationType(AccountConfigurationType.Retirement);
            InitializeMappingAccountConfigurationType(AccountConfigurationType.Transfer);
            InitializeMappingAccountConfigurationType(AccountConfigurationType.Appreciation);
            InitializeMappingAccountConfigurationType(AccountConfigurationType.Depreciation);
        }
        /// <summary>
        /// Every account that the proceeding makes available for the given type is mapped to that
        /// type.
        /// </summary>
        private void InitializeMappingAccountConfigurationType(AccountConfigurationType type)
        {
            foreach (var account in Proceeding.GetAvailableAccounts(type))
            {
                _mappingAccountConfigurationType.Add(account, type);
            }
        }

        public void AddColumnBalances(IEnumerable<FullBalance> balances)
        {
            // Groups the balances by the first account of their first account filter; ToDictionary
            // keys each grouping by that account.
            var range = balances.GroupBy(GetAccountByFirstAccountFilter).ToDictionary(g => g.Key);

            // Concurrent calls are serialized on the dictionary itself; the read methods below do
            // not take this lock.
            lock (_columnBalances)
            {
                foreach (var pair in range)
                {
                    if (_columnBalances.ContainsKey(pair.Key) == false)
                    {
                        _columnBalances.Add(pair.Key, new List<ColumnBalancesStore>());
                    }
                    foreach (FullBalance item in pair.Value)
                    {
                        IAccount secondAccount = GetAccountBySecondAccountFilter(item);
                        // The indexer throws KeyNotFoundException when the second account is not
                        // among the accounts mapped in the constructor.
                        AccountConfigurationType type = _mappingAccountConfigurationType[secondAccount];


                        // A store for the type is created on first use, which keeps each list at
                        // one store per type.
                        if (ExistsColumnBalanceItem(pair.Key, type) == false)
                        {
                            _columnBalances[pair.Key].Add(new ColumnBalancesStore(type));
                        }
                        // A later balance for the same second account replaces the earlier one, so
                        // delivering it again does not count it twice.
                        GetColumnBalanceItem(pair.Key, type).AddOrReplace(item);
                    }
                }
            }
        }

        public IEnumerable<IReportRow> GenerateRows()
        {
            // A new RowGenerator is built on each call, so every call generates the rows afresh.
            RowGenerator r = new RowGenerator(this);
            return r.GenerateRows();
        }

        public decimal GetBalanceBookingValueCumulativeUpToEnd(IAccount account)
        {
            // An account without collected balances has a booking value of zero.
            if (_columnBalances.ContainsKey(account) == false) return decimal.Zero;
            return GetBalanceBookingValueCumulativeUpToEnd(_columnBalances[account].ToArray());
        }
        public decimal GetBalanceBookingValueUntilBegin(IAccount account)
        {
            if (_columnBalances.ContainsKey(account) == false) return decimal.Zero;
            return GetBalanceBookingValueUntilBegin(_columnBalances[account].ToArray());
        }

        public Dictionary<int, decimal> GetBalances(IAccount rowAccount)
        {
            // An account without collected balances gets all eight columns set to zero.
            if (_columnBalances.ContainsKey(rowAccount) == false) return CreateInitializedDictionaryBalances();
            return GetBalances(_columnBalances[rowAccount].ToArray());
        }
        public IEnumerable<ColumnHeader> GetColumnHeaders()
        {
            // The subordinate assessment column flag is true only when there is no row schema and
            // the current view shows subordinate assessment items.
            return new ColumnHeaderProvider(ReportParameter.Begin, ReportParameter.End).GetColumnHeadersForExcelExport(!HasRowSchema && Form.CurrentView.ShowAssessmentItemsSubordinate());
        }
        public int GetOutlineLevels()
        {
            if (!HasRowSchema)
            {
                // Without a row schema there is no hierarchy, so a single outline level is used.
                return 1;
            }
            return CalculateOutlineLevels();
        }

        /// <summary>
        /// The exporter groups a row of the schema at its depth (0 for a root row) and the assets
        /// of a row one level below it: the levels are those of the deepest row, plus its assets.
        /// </summary>
        private int CalculateOutlineLevels()
        {
            // Each row counts 1 plus the number of its ancestors, so a row with a parent and a
            // grandparent gives 3; DefaultIfEmpty(1) keeps Max from throwing when there are no
            // rows.
            return GenerateRows().Select(row =>
            {
                var levels = 1;
                for (var parent = row.ParentRow; parent.IsNotNull(); parent = parent.ParentRow)
                {
                    levels++;
                }
                return levels;
            }).DefaultIfEmpty(1).Max();
        }
        private static Dictionary<int, decimal> CreateInitializedDictionaryBalances()
        {
            Dictionary<int, decimal> returnValue = new Dictionary<int, decimal>(COUNT_BALANCES_COLUMNS);
            for (int i = 0; i < COUNT_BALANCES_COLUMNS; i++)
            {
                returnValue[i] = 0.00m;
            }
            return returnValue;
        }
        private bool ExistsColumnBalanceItem(IAccount key, AccountConfigurationType type)
        {
            return _columnBalances[key].Any(cb => cb.Type == type);
        }
        private static IAccount GetAccount(AccountFilter accountFilter)
        {
            // Takes the first account of the filter; ElementAt throws ArgumentOutOfRangeException
            // when the filter yields none.
            return accountFilter.GetAccounts().ElementAt(0);
        }
        private static IAccount GetAccountByFirstAccountFilter(FullBalance balance)
        {
            // This account becomes the row key of the balance.
            return GetAccount(balance.GetAccountFilter().ElementAt(0));
        }
        private static IAccount GetAccountBySecondAccountFilter(FullBalance balance)
        {
            // This account picks the configuration type and identifies the balance inside its
            // store.
            return GetAccount(balance.GetAccountFilter().ElementAt(1));
        }

        /// <summary>
        /// Holds the balances of one configuration type for one row account, at most one balance
        /// for each second account.
        /// </summary>
        private class ColumnBalancesStore
        {
            public ColumnBalancesStore(AccountConfigurationType type)
            {
                Type = type;
            }

            public AccountConfigurationType Type { get; }

            private readonly List<FullBalance> _balances = new List<FullBalance>();

            public void AddOrReplace(FullBalance balance)
            {
                // Matches on the second account, which is the identity of a balance inside the
                // store.
                if (HasBalanceItem(GetAccountBySecondAccountFilter(balance)))
                {
                    _balances.Remove(GetBalanceItem(balance));
                }
                _balances.Add(balance);
            }

            public decimal GetBalanceAggregate()
            {
                // Each sum over an empty store is zero.
                return _balances.Sum(b => b.Aggregate);
            }

            public decimal GetBalanceForward()
            {
                return _balances.Sum(b => b.Forward);
            }

            public decimal GetBalanceProgression()
            {
                return _balances.Sum(b => b.Progression);
            }

            private FullBalance GetBalanceItem(FullBalance balance)
            {
                // == on the interface type IAccount compares references, so matching depends on
                // receiving the same account instances.
                return _balances.Single(b => GetAccountBySecondAccountFilter(b) == GetAccountBySecondAccountFilter(balance));
            }
            private bool HasBalanceItem(IAccount account)
            {
                return _balances.Any(b => GetAccountBySecondAccountFilter(b) == account);
            }
        }
    }
}
