using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Budget.Contract;
using BellaZo.Budget.Lib;
using BellaZo.Budget.ServiceWcf.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.ServiceModel;
using System.Threading;

namespace BellaZo.Budget.ServiceWcf
{
    /// <summary>
    /// Wcf service - used by excel plugin.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        UseSynchronizationContext = false,
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class PluginServiceWcf : Plugin, IPluginWcfService, IBudgetServiceWcf
    {
        private const Int32 _MAX_SECONDS = 60;
        /// <summary>
        /// The cache is static and the service is a single instance with concurrent calls, so every
        /// request from every caller shares it. Entries are kept for _MAX_SECONDS, so an amount can
        /// lag behind new transactions by up to that long.
        /// </summary>
        private static readonly TransactionDataCache _Cache = new TransactionDataCache(_MAX_SECONDS) { GeneralizeToAccountType = true };
        private static readonly Object _BalanceLock = new Object();

#pragma warning disable 0649
        /// <inheritdoc/>
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        /// <inheritdoc/>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        /// <inheritdoc/>
        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }
#pragma warning restore 0649

        /// <inheritdoc/>
        public System.Type Contract => typeof(IBudgetServiceWcf);

        #region Web-Methods

        public Boolean GetAccountIsUsedForGrouping(String planNumber, String accountNumber)
        {
            AssurePermission();

            IPlan plan = GetPlan(planNumber);

            if (plan == null) return false;

            // Group accounts are compared by Number through INumberNameDescriptionObject. A
            // missing plan answers false instead of failing.
            return plan.GetAvailableGroups().Any(gr => gr.Account.Number == accountNumber);
        }

        /// <summary>
        /// Returnes the amount of given position or plan.
        /// </summary>
        /// <param name="planNumber">Affectet plan number - if null or empty the first plan will be used.</param>
        /// <param name="rowNumber">Affected line number - if null or empty one row could be used if the number of the given position fits only to one row.</param>
        /// <param name="positionNumber">Affected position number - if the position number is null or empty the total of plan /row will be used else the given position.</param>
        /// <param name="groupNumber">Affected group number - if null or empty the sum of all groups will be used.</param>
        /// <param name="begin">From/start date or if the value is not valid the value of begin of the first period.</param>
        /// <param name="end">Until date or if the value is not valid the value of end of the last period.</param>
        /// <param name="includeDynamic">Decides if the simulation values have to included or excluded.</param>
        /// <returns>Summary of all selected affecting plan values.</returns>
        public Decimal GetAmount(String planNumber, String rowNumber, String positionNumber, String groupNumber, DateTime begin, DateTime end, Boolean includeDynamic)
        {
            AssurePermission();
            return GetAmount_(planNumber, rowNumber, positionNumber, groupNumber, begin, end, includeDynamic);
        }

        /// <summary>
        /// Returnes the amount of given position or plan.
        /// </summary>
        /// <param name="planNumber">Affectet plan number - if null or empty the first plan will be used.</param>
        /// <param name="rowNumber">Affected line number - if null or empty one row could be used if the number of the given position fits only to one row.</param>
        /// <param name="positionNumber">Affected position number - if the position number is null or empty the total of plan /row will be used else the given position.</param>
        /// <param name="groupNumber">Affected group number - if null or empty the sum of all groups will be used.</param>
        /// <param name="period">Period index starts with 1! If the position is not valid the value -1 will be returned.</param>
        /// <param name="includeDynamic">Decides if the simulation values have to included or excluded.</param>
        /// <returns>Summary of all selected affecting plan values.</returns>
        public Decimal GetAmountPeriod(String planNumber, String rowNumber, String positionNumber, String groupNumber, Int32 period, Boolean includeDynamic)
        {
            AssurePermission();

            IPeriod planPeriod = GetPeriod(planNumber, period);

            // -1 marks a missing plan or a period index out of range, so it stays apart from a
            // real zero amount.
            if (planPeriod == null) return -1;

            DateTime begin = planPeriod.Begin;
            DateTime end = planPeriod.End;

            return GetAmount_(planNumber, rowNumber, positionNumber, groupNumber, begin, end, includeDynamic);
        }

        /// <summary>
        /// Returnes the limit of given position or plan.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the first plan will be used.</param>
        /// <param name="rowNumber">Affected line number - if null or empty one row could be used if the number of the given position fits only to one row.</param>
        /// <param name="positionNumber">Affected position number - if the position number is null or empty the total of plan /row will be used else the given position.</param>
        /// <param name="groupNumber">Affected group number - if null or empty the sum of all groups will be used.</param>
        /// <param name="begin">From/start date.</param>
        /// <param name="end">Until date.</param>
        /// <returns>Summary of all selected affecting plan values.</returns>
        public Decimal GetLimit(String planNumber, String rowNumber, String positionNumber, String groupNumber, DateTime begin, DateTime end)
        {
            AssurePermission();
            return GetLimit_(planNumber, rowNumber, positionNumber, groupNumber, begin, end);
        }

        /// <summary>
        /// Returnes the limit of given position or plan.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the first plan will be used.</param>
        /// <param name="rowNumber">Affected line number - if null or empty one row could be used if the number of the given position fits only to one row.</param>
        /// <param name="positionNumber">Affected position number - if the position number is null or empty the total of plan /row will be used else the given position.</param>
        /// <param name="groupNumber">Affected group number - if null or empty the sum of all groups will be used.</param>
        /// <param name="period">Period index starts with 1! If the position is not valid the value -1 will be returned.</param>
        /// <returns>Summary of all selected affecting plan values.</returns>
        public Decimal GetLimitPeriod(String planNumber, String rowNumber, String positionNumber, String groupNumber, Int32 period)
        {
            AssurePermission();

            IPeriod planPeriod = GetPeriod(planNumber, period);

            if (planPeriod == null) return -1;

            DateTime begin = planPeriod.Begin;
            DateTime end = planPeriod.End;

            return GetLimit_(planNumber, rowNumber, positionNumber, groupNumber, begin, end);
        }

        /// <summary>
        /// Receives the number of periods of the given plan or the first plan.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the first plan will be used.</param>
        /// <returns>Number of periods of the given plan or the first plan.</returns>
        public Int32 GetNumberOfPeriods(String planNumber)
        {
            AssurePermission();

            IPlan plan = GetPlan(planNumber);

            // Int32.MinValue marks a missing plan, so it cannot be confused with a plan that has
            // zero periods.
            if (plan == null) return Int32.MinValue;

            return plan.GetAvailablePeriods().Count();
        }

        /// <summary>
        /// Returns the begin date of the given plan or the first plan.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the value of the first plan will be used.</param>
        /// <returns>Date of first possible begin for the given plan or the first plan.</returns>
        public DateTime GetPlanBegin(String planNumber)
        {
            AssurePermission();

            // A missing plan gives DateTime.MinValue. For an existing plan, this is the earliest
            // Begin over all of its periods.
            return GetPlan(planNumber).GetIfNotNull(pl => pl.GetAvailablePeriods().Min(pd => pd.Begin), DateTime.MinValue);
        }

        /// <summary>
        /// Returns the end date of the given plan or the first plan.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the value of the first plan will be used.</param>
        /// <returns>Date of latest possible end for the given plan or the first plan.</returns>
        public DateTime GetPlanEnd(String planNumber)
        {
            AssurePermission();

            // A missing plan gives DateTime.MaxValue. For an existing plan, this is the latest End
            // over all of its periods.
            return GetPlan(planNumber).GetIfNotNull(pl => pl.GetAvailablePeriods().Max(pd => pd.End), DateTime.MaxValue);
        }

        /// <summary>
        /// Returns the description of the given plan or the first plan.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the value of the first plan will be used.</param>
        /// <returns>Description of given plan or the first plan.</returns>
        public String GetPlanDescription(String planNumber)
        {
            AssurePermission();

            return GetPlan(planNumber).GetIfNotNull(p => p.Description, String.Empty);
        }

        /// <summary>
        /// Returns the name of the given plan or the first plan.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the value of the first plan will be used.</param>
        /// <returns>Name of given plan or the first plan.</returns>
        public String GetPlanName(String planNumber)
        {
            AssurePermission();

            return GetPlan(planNumber).GetIfNotNull(p => p.Name, String.Empty);

        }

        /// <summary>
        /// Reveice all rows of the given or first plan.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the first plan will be used.</param>
        /// <param name="skip">Count of line that should be skipped.</param>
        /// <param name="max">Maximum number of elements to receive.</param>
        /// <returns>Matrix with available rows of the given or first plan.</returns>
        public String[][] GetPlanRows(String planNumber, Int32 skip, Int32 max)
        {
            AssurePermission();

            // Rows are ordered by Id, not by number, so paging stays stable between calls.
            IRow[] rows = GetRows(planNumber).OrderBy(r => r.Id).ToArray();

            // skip and max only apply when they are positive. For example, skip 10 with max 0
            // returns every row after the first ten.
            if (skip > 0) rows = rows.Skip(skip).ToArray();

            if (max > 0) rows = rows.Take(max).ToArray();

            String[][] result = new String[rows.Length][];

            for (Int32 i = 0; i < rows.Length; i++)
            {
                // Each entry is [level, number, name], with unsupported characters removed for the
                // add-in.
                result[i] = new[] { rows[i].GetRowLevel().ToString(), rows[i].Number.RemoveNotSupportedChars(), rows[i].Name.RemoveNotSupportedChars() };
            }

            return result;
        }

        /// <summary>
        /// Reveice all rows and all position of the given or first plan.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the first plan will be used.</param>
        /// <param name="skip">Count of line that should be skipped.</param>
        /// <param name="max">Maximum number of elements to receive.</param>
        /// <returns>Flat matrix with available rows and positions of the given or first plan.</returns>
        public String[][] GetPlanRowsAndPositions(String planNumber, Int32 skip, Int32 max)
        {
            AssurePermission();

            List<Tuple<String, String, String, String>> result = new List<Tuple<String, String, String, String>>();

            IRow[] rows = GetRows(planNumber)
                          .OrderBy(r => r.Id)
                          .ToArray();

            for (Int32 i = 0; i < rows.Length; i++)
            {
                IRow row = rows[i];

                // The first item is a fixed type marker that the add-in uses to tell rows from
                // positions in the flat list.
                result.Add(new Tuple<String, String, String, String>("Zeile", row.GetRowLevel().ToString(), row.Number.RemoveNotSupportedChars(), row.Name.RemoveNotSupportedChars()));

                // Positions are listed one level deeper than their row. For example, a row at
                // level 2 lists its positions at level 3, and they follow that row directly.
                result.AddRange(row.GetAvailablePositions().Select(position => new Tuple<String, String, String, String>("Position", (row.GetRowLevel() + 1).ToString(), position.Number.RemoveNotSupportedChars(), position.Name.RemoveNotSupportedChars())));
            }

            // skip and max are applied after the flattening, so they count rows and positions
            // together. Zero or negative values turn paging off.
            if (skip > 0) result = result.Skip(skip).ToList();

            if (max > 0) result = result.Take(max).ToList();

            return result.Select(tuple => new[] { tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4 }).ToArray();
        }

        /// <summary>
        /// Returns the description of the given position.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the value of the first plan will be used.</param>
        /// <param name="rowNumber">Affected line number - if null or empty one row could be used if the number of the given position fits only to one row.</param>
        /// <param name="positionNumber">Affected position number - if the number is null or empty the value of the first position will be used.</param>
        /// <returns>Description of given position.</returns>
        public String GetPositionDescription(String planNumber, String rowNumber, String positionNumber)
        {
            AssurePermission();

            return GetPosition(planNumber, rowNumber, positionNumber).GetIfNotNull(p => p.Description, String.Empty);
        }

        /// <summary>
        /// Returns the name of the given position.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the value of the first plan will be used.</param>
        /// <param name="rowNumber">Affected line number - if null or empty one row could be used if the number of the given position fits only to one row.</param>
        /// <param name="positionNumber">Affected position number - if the number is null or empty the value of the first position will be used.</param>
        /// <returns>Name of given position.</returns>
        public String GetPositionName(String planNumber, String rowNumber, String positionNumber)
        {
            AssurePermission();

            return GetPosition(planNumber, rowNumber, positionNumber).GetIfNotNull(p => p.Name, String.Empty);
        }

        /// <summary>
        /// Returns the description of the given row.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the value of the first plan will be used.</param>
        /// <param name="rowNumber">Affected row number - if null or empty the value of the first position will be used.</param>
        /// <returns>Description of given row.</returns>
        public String GetRowDescription(String planNumber, String rowNumber)
        {
            AssurePermission();

            return GetRow(planNumber, rowNumber).GetIfNotNull(g => g.Description, String.Empty);
        }

        /// <summary>
        /// Returns the name of the given row.
        /// </summary>
        /// <param name="planNumber">Affected plan number - if null or empty the value of the first plan will be used.</param>
        /// <param name="rowNumber">Affected row number - if null or empty the value of the first position will be used.</param>
        /// <returns>Name of given row.</returns>
        public String GetRowName(String planNumber, String rowNumber)
        {
            AssurePermission();

            return GetRow(planNumber, rowNumber).GetIfNotNull(g => g.Name, String.Empty);
        }

        /// <summary>
        /// Tests if access to this plugin is allowed.
        /// </summary>
        /// <returns>Indicates if access to this plugin is allowed or not.</returns>
        public Boolean IsAllowed()
        {
            // Access is checked against the "report/WCF" right on every call and is not cached.
            return PluginAuth.Access("report/WCF");
        }

        #endregion Web-Methods

        /// <inheritdoc/>
        public override void Start()
        {
            // The cache is static, but the data facade is an injected instance member, so the
            // fetch delegate can only be attached once the plugin starts. Calls made before Start
            // have no delegate to fetch balances with.
            _Cache.ReceiveCurrentSimpleBalances = TraceReceiveCurrentSimpleBalances;
        }

        private void AssurePermission()
        {
            // This runs first in every web method, so no plan data is read for a caller without
            // report access.
            if (!IsAllowed()) throw new SecurityException(Resources.ExceptionMessage);
        }

        private Decimal GetAmount_(String planNumber, String rowNumber, String positionNumber, String groupNumber, DateTime begin, DateTime end, Boolean includeDynamic)
        {
            List<IPosition> positions = GetPositions(planNumber, rowNumber, positionNumber).ToList();

            // -1 tells the caller that nothing matched. This covers an unknown plan, an unknown
            // row, or no matching position.
            if (positions.None()) return -1;

            // This cannot be null here. A missing plan makes GetPositions return an empty list,
            // and the method has already returned -1 for that.
            IPlan plan = GetPlan(planNumber);

            IAccount group = null;

            if (!String.IsNullOrEmpty(groupNumber))
            {
                group = plan.GetAvailableGroups().Select(f => f.Account).FirstOrDefault(a => a.Number == groupNumber);

                // An unknown group number gives -1 instead of 0, so a caller can tell a bad group
                // from a zero amount.
                if (group == null) return -1;
            }

            // The same account can appear under several positions. GroupBy keeps every occurrence,
            // and the account filter receives them as they are.
            IEnumerable<IAccount> accounts = positions.SelectMany(p => p.GetCurrentlyUsedAccounts());

            Decimal result = 0;

            // includeDynamic chooses the data set. Both includes the simulation values
            // and RealData excludes them.
            TransactionDataEnum transactionData = includeDynamic ? TransactionDataEnum.Both : TransactionDataEnum.RealData;

            // Accounts are queried one account type at a time because each query is built from the
            // type's MandatoryClient. The amounts of all types are then summed into one total.
            foreach (IGrouping<IAccountType, IAccount> accountGroup in accounts.GroupBy(a => a.Type))
            {
                QueryByDateParameter qbdp = new QueryByDateParameter(accountGroup.Key.MandatoryClient, plan.Assessment, transactionData, begin, end);

                qbdp.Add(new AccountFilter(accountGroup));
                // An explicit group narrows the query to that one group account. Without one, the
                // query is limited to all of the plan's groups, but only if the plan defines any.
                // Otherwise no group filter is added at all.
                if (group != null) qbdp.Add(new AccountFilter(group));
                else if (plan.GetAvailableGroups().Any()) qbdp.Add(new AccountFilter(plan.GetAvailableGroups().Select(g => g.Account)));
                // Plan filters are added on top of the account and group filters, and only when
                // the plan has some. An empty filter list therefore never narrows the query.
                if (plan.GetAvailableFilters().Any()) qbdp.Add(new AccountFilter(plan.GetAvailableFilters().Select(f => f.Account)));

                var simpleBalances = _Cache.GetSimpleBalances(new[] { qbdp }).Cast<SimpleBalance>().ToArray();

                lock (_BalanceLock)
                {
                    try
                    {
                        if (!plan.AccountingUnit.IsDefault)
                        {
                            foreach (SimpleBalance simpleBalance in simpleBalances)
                            {
                                // Each cached balance is switched to the plan's accounting unit only long
                                // enough to read its amount. The balances come from a static cache shared
                                // by every concurrent call, so they are switched back below once the sum
                                // is taken.
                                simpleBalance.SetPartial(plan.AccountingUnit, true);
                            }
                        }

                        result += simpleBalances.Sum(b => b.Amount);
                    }
                    finally
                    {
                        // This must stay paired with the SetPartial loop above. Leaving it out would leave
                        // cached balances partial for later queries and for other threads reading the same
                        // cache entries.
                        if (!plan.AccountingUnit.IsDefault)
                        {
                            foreach (SimpleBalance simpleBalance in simpleBalances)
                            {
                                simpleBalance.SetImpartial();
                            }
                        }
                    }
                }
            }

            return result;
        }

        private Decimal GetLimit_(String planNumber, String rowNumber, String positionNumber, String groupNumber, DateTime begin, DateTime end)
        {
            List<IPosition> positions = GetPositions(planNumber, rowNumber, positionNumber).ToList();

            if (positions.None()) return -1;

            // Only limits whose period lies completely inside [begin, end] count. A limit whose
            // period only partly overlaps the range is left out. For example, with begin on the
            // 1st and end on the 15th, a limit running from the 1st to the 31st is not summed.
            IEnumerable<ILimit> limits = positions.SelectMany(p => p.GetCurrentLimits().Where(l => l.Period.Begin >= begin && l.Period.End <= end));

            IPlan plan = GetPlan(planNumber);

            if (!String.IsNullOrEmpty(groupNumber))
            {
                IAccount group = plan.GetAvailableGroups().Select(f => f.Account).FirstOrDefault(a => a.Number == groupNumber);

                // An unknown group number gives -1, the same as in GetAmount_.
                if (group == null) return -1;

                // Limits are matched to the group by account reference equality, not by number.
                limits = limits.Where(l => l.Account == group);
            }

            // If no limit falls in the range, the sum is 0, not -1.
            return limits.Sum(l => l.Amount);
        }

        private IPeriod GetPeriod(String planNumber, Int32 period)
        {
            IPlan plan = GetPlan(planNumber);

            // Zero and negative indices are rejected before Skip, which would otherwise treat them
            // as 0.
            if (plan == null || period < 1) return null;

            // period is 1-based, so period 1 skips nothing. A value past the last period makes
            // FirstOrDefault return null. The order is the order of GetAvailablePeriods.
            IPeriod planPeriod = plan.GetAvailablePeriods().Skip(period - 1).FirstOrDefault();

            // If we didn't get a valid (existing) period we return null

            if (planPeriod == null) return null;

            return planPeriod;
        }

        private IPlan GetPlan(String planNumber)
        {
            // With no plan number, the plan with the lowest number in OrderByNumber order is used.
            // Every public call follows this rule.
            if (String.IsNullOrEmpty(planNumber)) return PluginModelFacade.GetAvailable<IPlan>().OrderByNumber().FirstOrDefault();

            return PluginModelFacade.GetAvailable<IPlan>().ByNumber(planNumber);
        }

        private IPosition GetPosition(String planNumber, String rowNumber, String positionNumber)
        {
            IEnumerable<IPosition> positions = GetPositions(planNumber, rowNumber, positionNumber);

            // An empty position number gives the position with the lowest number within the plan
            // or row.
            if (String.IsNullOrEmpty(positionNumber)) return positions.OrderByNumber().FirstOrDefault();

            return positions.ByNumber(positionNumber);
        }

        private IEnumerable<IPosition> GetPositions(String planNumber, String rowNumber, String positionNumber)
        {
            IPlan plan = GetPlan(planNumber);

            if (plan == null) return new List<IPosition>();

            IRow row = null;

            if (!String.IsNullOrEmpty(rowNumber))
            {
                row = plan.GetAvailableRows().ByNumber(rowNumber);

                // An unknown row number gives an empty result rather than falling back to the
                // whole plan.
                if (row == null) return new List<IPosition>();
            }

            // A row includes the positions of its successor rows. Without a row, all positions of
            // the whole plan are searched, so one position number can match positions in several
            // rows.
            IEnumerable<IPosition> positions = row != null ? row.GetAvailablePositionsSuccessorsIncluded() : plan.GetAvailablePositions();

            // A position number filters by exact, case-sensitive string equality. An empty number
            // keeps every position, which turns amount and limit queries into totals.
            if (!String.IsNullOrEmpty(positionNumber)) positions = positions.Where(p => p.Number == positionNumber);

            return positions;
        }

        private IRow GetRow(String planNumber, String rowNumber)
        {
            IEnumerable<IRow> rows = GetRows(planNumber);

            // An empty row number gives the row with the lowest number in the plan.
            if (String.IsNullOrEmpty(rowNumber)) return rows.OrderByNumber().FirstOrDefault();

            return rows.ByNumber(rowNumber);
        }

        private IEnumerable<IRow> GetRows(String planNumber)
        {
            IPlan plan = GetPlan(planNumber);

            if (plan == null) return new List<IRow>();

            return plan.GetAvailableRows();
        }

        private SimpleBalanceResult TraceReceiveCurrentSimpleBalances(QueryByDateParameter[] queries)
        {
            // Only the first query is traced, together with the thread id, to tie cache fetches to
            // concurrent calls.
            Trace.WriteLine("Thread: " + Thread.CurrentThread.ManagedThreadId + " " + queries.First());
            return PluginTransactionDataFacade.GetSimpleBalances(queries);
        }
    }
}
