/*
 * Collects balances per position and period for a plan and derives limits, values and differences
 * from them. AddBalances checks each batch against the period bounds and account rules before
 * storing it in a position-by-period grid, and value queries read that grid, filtered by the
 * group's account in Accounts[1] when a group is given. Limits start from the position's current
 * amount and are reshaped by AdjustmentType relative to the call date fixed at construction.
 * SetReportPeriod narrows GetPeriods, and with it the limit and value sums, the zero checks and
 * GetSumPeriod.
 */
namespace BellaZo.Budget.Report {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BellaZo.Base.Lib;
    using BellaZo.Budget.Lib;
    using BellaZo.MelnoFen.Lib;

    public class PlanReport {
        #region Fields
        /// <summary>
        /// Reference date that splits periods into expired ones (ending before it) and current ones
        /// (ending on or after it) for the rolling and expiring limits.
        /// </summary>
        private readonly DateTime _callDate;
        private readonly HashGrid<IPosition, IPeriod, List<SimpleBalance>> _balances = new HashGrid<IPosition, IPeriod, List<SimpleBalance>>();
        #endregion

        #region Constructor
        /// <summary>
        /// Only the plan must be non-null; a null account leaves AddBalances checking only that
        /// each balance's account is used by the position.
        /// </summary>
        public PlanReport(IPlan plan, Group account, AdjustmentType adjustmentType, DateTime callDate) {
            Condition.ArgumentIsNotNull(plan, "plan");

            Plan = plan;
            Group = account;
            AdjustmentType = adjustmentType;
            _callDate = callDate;
        }
        #endregion

        #region Properties
        public AdjustmentType AdjustmentType {
            get; set;
        }
        public Group Group {
            get;
        }
        public bool IsReportPeriodAssigned {
            get; private set;
        }
        public IPlan Plan {
            get;
        }
        public DateTime ReportBegin {
            get; private set;
        }
        public DateTime ReportEnd {
            get; private set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Balances must match the period bounds exactly and pass the account rules. A later call
        /// for the same position and period appends to the stored list instead of replacing it.
        /// </summary>
        public void AddBalances(IPosition position, IPeriod period, List<SimpleBalance> balances) {
            Condition.ArgumentIs(position, p => Plan.Contains(position), "position");
            Condition.ArgumentIs(period, p => Plan.Contains(period), "period");
            Condition.ArgumentIsNotNull(balances, "balances");

            // Validate passed Parameter
            AssureDateTimeRangeMatches(period, balances);
            AssureAccountsMatch(position, balances);

            // Build Container
            if (_balances.ContainsKey(position, period)) {
                _balances[position, period].AddRange(balances);
            }
            else {
                _balances[position, period] = balances;
            }
        }

        /// <summary>
        /// Checks whether all entries for the position have zero as value or limit.
        /// </summary>
        public bool AllZero(IPosition position, Group group) {
            // Tests the adjusted limit as well as the actual value, so a position with no balances
            // can still count as non-zero through its limit. With no periods in range the result
            // is true.
            return GetPeriods().All(period => GetLimit(position, period, group) == 0M && GetValue(position, period, group) == 0M);
        }

        /// <summary>
        /// Prueft ob fuer eine Gruppenzeile alle Eintraege NULL sind.
        /// </summary>
        public bool AllZero(IRow row, Group group) {
            // Covers the row's own positions and those of its available successors; a row with no
            // positions at all yields true.
            return row
                .GetAvailablePositions()
                .Concat(row.GetAvailableSuccessors().SelectMany(succ => succ.GetAvailablePositions()))
                .All(p => AllZero(p, group));
        }

        /// <summary>
        /// Checks whether all entries of all positions of the plan have zero as value or limit.
        /// </summary>
        public bool AllZero(Group group) {
            return Plan
                .GetAvailablePositions()
                .All(p => AllZero(p, group));
        }

        /// <summary>
        /// Pairs with no stored balances give an empty sequence, so sums over them come to zero.
        /// </summary>
        public IEnumerable<SimpleBalance> GetBalances(IPosition position, IPeriod period) {
            if (!_balances.ContainsKey(position, period)) {
                return Enumerable.Empty<SimpleBalance>();
            }
            return _balances[position, period];
        }

        public IEnumerable<SimpleBalance> GetBalances(IPosition position, IPeriod period, Group group) {
            return GetBalances(position, period)
                .Where(b => b.Accounts[1] == group.Account);
        }

        public IEnumerable<SimpleBalance> GetBalances(IPosition position) {
            return _balances.GetKeysSecond(position)
                .SelectMany(period => GetBalances(position, period));
        }

        public IEnumerable<SimpleBalance> GetBalances(IPosition position, Group group) {
            return GetBalances(position).Where(b => b.Accounts[1] == group.Account);
        }

        public IEnumerable<SimpleBalance> GetBalances(Group group) {
            // ToList builds a separate list, so balances added later do not appear in the returned
            // list.
            return _balances.GetValues().SelectMany(l => l).Where(b => b.Accounts[1] == group.Account).ToList();
        }

        public decimal GetDifference(IPosition position, IPeriod period, Group group) {
            // Sign here is limit minus value, as in GetDifferenceSum; a period overspent by 10
            // gives -10 here and contributes -10 to the sum there.
            return GetLimit(position, period, group) - GetValue(position, period, group);
        }

        /// <summary>
        /// Sums over GetPeriods, so a report period changes the result; under Rolling the limits
        /// already include redistributed expired differences.
        /// </summary>
        public decimal GetDifferenceSum(IPosition position, Group group) {
            return GetLimitSum(position, group) - GetValueSum(position, group);
        }

        /// <summary>
        /// Any AdjustmentType other than these three gives a limit of zero.
        /// </summary>
        public decimal GetLimit(IPosition position, IPeriod period, Group group) {
            if (AdjustmentType == AdjustmentType.None) {
                return GetRealLimit(position, period, group);
            }
            if (AdjustmentType == AdjustmentType.Rolling) {
                return GetRollingLimit(position, period, group);
            }
            if (AdjustmentType == AdjustmentType.Expiring) {
                return GetExpiringLimit(position, period, group);
            }
            return 0;
        }

        public decimal GetLimitSum(IPosition position, Group group) {
            return GetPeriods().Sum(p => GetLimit(position, p, group));
        }

        public List<IPeriod> GetPeriods() {
            if (IsReportPeriodAssigned) {
                // Keeps only periods lying entirely inside the report range; a period that
                // overlaps either boundary is dropped.
                return Plan.GetAvailablePeriodsAscending().Where(p => p.Begin >= ReportBegin && p.End <= ReportEnd).ToList();
            }
            return Plan.GetAvailablePeriodsAscending().ToList();
        }

        public IEnumerable<IPosition> GetPositions() {
            return Plan.GetAvailablePositions();
        }

        /// <summary>
        /// Sums only positions that have stored balances for this period and belong to the row.
        /// Returning null rather than zero when there are none lets callers tell a missing row from
        /// a zero total.
        /// </summary>
        public decimal? GetRowValue(IRow row, IPeriod period, Group group) {
            var values = _balances
                .GetKeysFirst(period)
                .Where(pos => pos.Row == row)
                .ToList()
                .Select(p => GetValue(p, period, group))
                .ToList();
            if (values.Any()) {
                return values.Sum();
            }
            return null;
        }

        public string GetSumPeriod() {
            var periods = GetPeriods();
            // Runs from the begin of the first period to the end of the last in ascending order.
            // At least one period is needed, because First and Last throw on an empty list.
            return periods.First().Begin.ToMelnoFenDateString() + " - " + periods.Last().End.ToMelnoFenDateString();
        }

        public decimal GetValue(IPosition position, IPeriod period, Group group) {
            var balances = GetBalances(position, period);
            // A null group sums every stored balance; otherwise only balances whose Accounts[1]
            // equals the group's account count.
            if (group != null) {
                balances = balances.Where(b => b.Accounts[1] == group.Account);
            }

            return balances.Sum(b => b.Amount);
        }

        public decimal GetValueSum(IPosition position, Group group) {
            return GetPeriods().Sum(p => GetValue(position, p, group));
        }

        public bool InjuresLimit(IPosition position, IPeriod period, Group group) {
            // Compares against the unadjusted current amount, so AdjustmentType does not affect
            // this check. With Limitation Less, a limit of 100 and a value of 90 counts as
            // injured; with any other limitation only a value above the limit, such as 110, does.
            decimal limit = position.GetCurrentAmount(period, group);
            decimal value = GetValue(position, period, group);

            if (position.Limitation == LimitationEnum.Less) {
                return value < limit;
            }
            return value > limit;
        }

        public void SetReportPeriod(DateTime begin, DateTime end) {
            // begin must be strictly earlier than end; equal values are rejected.
            Condition.ArgumentIs(begin, b => b < end, "begin");

            ReportBegin = begin;
            ReportEnd = end;

            IsReportPeriodAssigned = true;
        }

        private void AssureAccountsMatch(IPosition position, IEnumerable<SimpleBalance> balances) {
            foreach (SimpleBalance balance in balances) {
                // With a report group, each balance must carry that group's account in Accounts[1]
                // and use an account the position currently uses; without a group, only the second
                // check applies. One failing balance rejects the whole batch before anything is
                // stored.
                if (Group != null) { 
                    if (balance.Accounts[1] != Group.Account) {
                        throw new ArgumentException();
                    }

                    // Das Konto wurde nicht von der Position benutzt.
                    if (!position.GetCurrentlyUsedAccounts().Contains(balance.Account)) {
                        throw new ArgumentException();
                    }

                }
                else if (!position.GetCurrentlyUsedAccounts().Contains(balance.Account)) {
                    throw new ArgumentException();
                }
            }
        }

        private static void AssureDateTimeRangeMatches(IPeriod period, IEnumerable<SimpleBalance> balances) {
            foreach (SimpleBalance balance in balances) {
                // Both bounds must be equal, not merely overlapping, so a balance that extends
                // past either end of the period is rejected.
                if (period.Begin != balance.BeginProgression || period.End != balance.EndProgression) {
                    string errorMessage = string.Format("Saldo und Zeitraum haben unterschiedliche Grenzen [{0} .. {1}] != [{2} .. {3}]", period.Begin, period.End, balance.BeginProgression, balance.EndProgression);
                    throw new ArgumentOutOfRangeException("balances", errorMessage);
                }
            }
        }

        /// <summary>
        /// All periods whichs end is greater or equal to the call date.
        /// </summary>
        private IEnumerable<IPeriod> GetCurrentPeriods() {
            // A period ending exactly on the call date counts as current, not expired.
            return Plan.GetAvailablePeriods().Where(p => p.End >= _callDate);
        }

        private decimal GetExpiredDifference(IPosition position, Group group) {
            // Uses all plan periods rather than GetPeriods, so a report range does not limit which
            // expired periods feed the rolling redistribution.
            return GetExpiredPeriods().Sum(p => GetRealDifference(position, p, group));
        }

        private IEnumerable<IPeriod> GetExpiredPeriods() {
            return Plan.GetAvailablePeriods().Where(p => p.End < _callDate);
        }

        private decimal GetExpiringLimit(IPosition position, IPeriod period, Group group) {
            // An expired period's limit equals its actual value, so its difference becomes zero
            // and any unused or overspent amount lapses.
            if (period.End < _callDate) {
                return GetValue(position, period, group);
            }
            return GetRealLimit(position, period, group);
        }

        private decimal GetRealDifference(IPosition position, IPeriod period, Group group) {
            return GetRealLimit(position, period, group) - GetValue(position, period, group);
        }

        private static decimal GetRealLimit(IPosition position, IPeriod period, Group group) {
            return position.GetCurrentAmount(period, group);
        }

        private decimal GetRollingLimit(IPosition position, IPeriod period, Group group) {
            // Expired periods take their value as their limit here as well; their real surplus is
            // carried forward below instead.
            if (period.End < _callDate) {
                return GetValue(position, period, group);
            }

            // Division binds before addition, so the total expired real difference is spread
            // evenly over the current periods. Expired limits of 100 and 100 with values of 80 and
            // 90 give 30; with three current periods, each gets its real limit plus 10.
            return GetRealLimit(position, period, group) + GetExpiredDifference(position, group) / GetCurrentPeriods().Count();
        }
        #endregion
    }
}
