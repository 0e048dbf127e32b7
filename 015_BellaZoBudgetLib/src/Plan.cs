/*
 * Keeps a budget plan's filters, groups, periods, positions and rows in private lists, which are
 * filled through the Add overloads and queried through the Get and Contains methods. Most queries
 * pass the lists through Available(), then sort by number or begin date. Period-derived values
 * such as FirstPeriodBegin, HasOpenPeriods and GetFirstClosedPeriod all rely on the ascending
 * period order. Group and filter queries first narrow plan accounts to one account type and then
 * to one entry per account. Report access checks combine those narrowed groups with the given
 * user.
 */
namespace BellaZo.Budget.Lib
{
    using MelnoFen.Lib;
using Base.Lib;
using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class Plan : NumberNameDescriptionObject<IPlanData>, IPlan
    {
        /// <summary>
        /// Backing lists for the Add and Contains overloads; for periods, rows, groups and filters,
        /// Add rejects a null item or one the list already contains.
        /// </summary>
        private readonly List<Filter> _filters = new List<Filter>();
        private readonly List<Group> _groups = new List<Group>();
        private readonly List<IPeriod> _periods = new List<IPeriod>();
        private readonly List<IPosition> _positions = new List<IPosition>();
        private readonly List<IRow> _rows = new List<IRow>();

        /// <summary>
        /// Accounting unit and assessment are not stored here but read through FromLastData from
        /// the plan's IPlanData records.
        /// </summary>
        public IAccountingUnit AccountingUnit => FromLastData(d => d.AccountingUnit);

        public Assessment Assessment => FromLastData(d => d.Assessment);

        public DateTime FirstPeriodBegin
        {
            get
            {
                // With no available periods this falls back to DateTime.MinValue, so an empty plan
                // reads as unbounded at the start.
                IPeriod availablePeriod = this.GetAvailablePeriodsAscending().FirstOrDefault();
                return availablePeriod == null ? DateTime.MinValue : availablePeriod.Begin.Date;
            }
        }

        public bool HasAnyReportRestrictedGroup => this.GetAvailableGroups().Any(gr => gr.RestrictedReportAccess);

        public bool HasOpenPeriods
        {
            get
            {
                IPeriod[] availablePeriodsAscending = this.GetAvailablePeriodsAscending().ToArray();
                // An empty plan is not treated as open, even though FirstPeriodBegin and
                // LastPeriodEnd then report MinValue and MaxValue.
                if (availablePeriodsAscending.None())
                {
                    return false;
                }

                // Open means the earliest period starts on MinValue and the latest ends on
                // MaxValue, for example a leading open period, closed periods, then a trailing
                // open period.
                return availablePeriodsAscending.First().Begin.Date == DateTime.MinValue.Date && availablePeriodsAscending.Last().End.Date == DateTime.MaxValue.Date;
            }
        }

        public bool HasSingleOpenPeriod => this.GetAvailablePeriods().IsSingle() && this.GetAvailablePeriods().Single().IsOverall;

        public DateTime LastPeriodEnd
        {
            get
            {
                // Mirrors FirstPeriodBegin: no available periods yields DateTime.MaxValue.
                IPeriod availablePeriod = this.GetAvailablePeriodsAscending().LastOrDefault();
                return availablePeriod == null ? DateTime.MaxValue : availablePeriod.End.Date;
            }
        }

        public IMandatoryClient MandatoryClient
        {
            get
            {
                // Takes the client from the account of the first available group, by number, and
                // falls back to the first available filter only when that gives null.
                IMandatoryClient mandatoryClient = this.GetAvailableGroups().FirstOrDefault().GetIfNotNull(a => a.Account.MandatoryClient);
                if (mandatoryClient == null)
                {
                    mandatoryClient = this.GetAvailableFilters().FirstOrDefault().GetIfNotNull(f => f.Account.MandatoryClient);
                }

                return mandatoryClient;
            }
        }

        public bool RestrictedReportAccess
        {
            get
            {
                // The plan's own user restriction wins; otherwise any available group with a user
                // restriction makes report access restricted.
                if (!this.HasUserRestriction)
                    return this.GetAvailableGroups().Any(gr => gr.HasUserRestriction);
                return true;
            }
        }

        public bool ShowAccountsInManagementTreeView { get; set; }

        public void Add(IPeriod period)
        {
            period.ArgumentIsNotNull("period");
            period.ArgumentIs(p => !this.Contains(p), "period");
            this._periods.Add(period);
        }

        public void Add(IRow row)
        {
            row.ArgumentIsNotNull("row");
            row.ArgumentIs(r => !this.Contains(r), "row");
            this._rows.Add(row);
        }

        public void Add(IPosition position)
        {
            this._positions.Add(position);
        }

        public void Add(Group group)
        {
            // Adding a group is the only Add overload that raises OnChanged.
            group.ArgumentIsNotNull("@group");
            group.ArgumentIs(g => !this.Contains(g), "@group");
            this._groups.Add(group);
            this.OnChanged(EventArgs.Empty);
        }

        public void Add(Filter filter)
        {
            filter.ArgumentIsNotNull("filter");
            filter.ArgumentIs(f => !this.Contains(f), "filter");
            this._filters.Add(filter);
        }

        public bool Contains(IRow row)
        {
            row.ArgumentIsNotNull("row");
            return this._rows.Contains(row);
        }

        public bool Contains(IPeriod period)
        {
            period.ArgumentIsNotNull(nameof(period));
            return this._periods.Contains(period);
        }

        public bool Contains(IPosition position)
        {
            position.ArgumentIsNotNull("position");
            return this._positions.Contains(position);
        }

        public bool Contains(Group group)
        {
            group.ArgumentIsNotNull("@group");
            return this._groups.Contains(group);
        }

        public bool Contains(Filter filter)
        {
            filter.ArgumentIsNotNull("filter");
            return this._filters.Contains(filter);
        }

        public IEnumerable<IPeriod> GetAvailableClosedPeriodsAscending()
        {
            // Closed periods are filtered by IsClosed and sorted by begin date; open periods at
            // either end are left out.
            return this.GetPeriods().Available().Where(p => p.IsClosed).OrderBy(p => p.Begin);
        }

        public IEnumerable<Filter> GetAvailableFilters()
        {
            PlanAccount[] filters = this.GetFilters().Available().ToArray();
            IEnumerable<PlanAccount> uniqueFilters = EnsureAreUniqueByAccountType(filters);
            // After the type narrowing, GroupBy keeps only the first filter per account, so two
            // filters on the same account yield one.
            return uniqueFilters.OfType<Filter>().GroupBy(g => g.Account).Select(g => g.First()).OrderByNumber();
        }

        public IEnumerable<Group> GetAvailableGroups()
        {
            PlanAccount[] groups = this.GetGroups().Available().ToArray();
            IEnumerable<PlanAccount> uniqueGroups = EnsureAreUniqueByAccountType(groups);
            // Same pipeline as GetAvailableFilters: narrow to one account type, keep one group per
            // account, then order by number.
            return uniqueGroups.OfType<Group>().GroupBy(g => g.Account).Select(g => g.First()).OrderByNumber();
        }

        public IEnumerable<IPeriod> GetAvailablePeriods()
        {
            return this.GetPeriods().Available();
        }

        public IEnumerable<IPeriod> GetAvailablePeriodsAscending()
        {
            return this.GetPeriods().Available().OrderBy(p => p.Begin);
        }

        public IEnumerable<IPosition> GetAvailablePositions()
        {
            return this.GetPositions().Available();
        }

        public IEnumerable<IPosition> GetAvailableRootPositions()
        {
            // Root positions are those with no Row.
            return this.GetAvailablePositions().Where(r => r.Row == null).OrderByNumber();
        }

        public IEnumerable<IRow> GetAvailableRootRows()
        {
            // Root rows are those with no ParentRow.
            return this.GetAvailableRows().Where(r => r.ParentRow == null).OrderByNumber();
        }

        public IEnumerable<IRow> GetAvailableRows()
        {
            return this.GetRows().Available();
        }

        public IEnumerable<IRow> GetAvailableRowsInTreeOrder()
        {
            List<IRow> currentRows = this.GetAvailableRootRows().ToList();
            // All root rows come first, then each root's successors in root order; for roots A and
            // B the result is A, B, A's successors, B's successors.
            return Enumerable.Concat(currentRows, currentRows.SelectMany(r => r.GetAvailableSuccessors()));
        }

        public IEnumerable<ILimit> GetCurrentLimits()
        {
            return this.GetAvailablePositions().SelectMany(p => p.GetCurrentLimits());
        }

        public IEnumerable<IAccount> GetCurrentlyUsedAccounts()
        {
            // Distinct removes accounts used by more than one position.
            return this.GetAvailablePositions().SelectMany(p => p.GetCurrentlyUsedAccounts()).Distinct();
        }

        public IEnumerable<Filter> GetFilters()
        {
            return this._filters;
        }

        /// <summary>
        /// Returns the first not overall, closed period in an ascending sorted list of periods.
        /// </summary>
        /// <returns>The first period in the available periods which is not overall and which is available.</returns>
        public IPeriod GetFirstClosedPeriod()
        {
            // Needs the ascending order so that an open leading period, if any, sits at index 0.
            IPeriod[] periods = GetAvailablePeriodsAscending().ToArray();
            // No periods, or one overall period, means there is no closed period to return.
            if (periods.None() || HasSingleOpenPeriod)
            {
                return null;
            }

            if (!HasOpenPeriods)
            {
                return periods.First();
            }

            // With open periods the first entry is the leading open period, so the second is
            // taken; FirstOrDefault gives null if there is none.
            return periods.Skip(1).FirstOrDefault();
        }

        public IEnumerable<Group> GetGroups()
        {
            return this._groups;
        }

        public IEnumerable<Group> GetGroupsReportAccessGranted(User user)
        {
            // When any group is restricted, AccessGranted is applied to every group, restricted or
            // not.
            Group[] groups = GetAvailableGroups().ToArray();
            // only for restricted groups
            return groups.Any(gr => gr.RestrictedReportAccess)
                ? groups.Where(gr => gr.AccessGranted(user))
                : groups;
        }

        public IEnumerable<ILimit> GetLimits()
        {
            return GetPositions().SelectMany(p => p.GetLimits());
        }

        public IEnumerable<IPeriod> GetPeriods()
        {
            return Enumerable.AsEnumerable(this._periods);
        }

        public IEnumerable<IPosition> GetPositions()
        {
            // Rows and positions come back ordered by number; filters, groups and periods come
            // back unsorted from GetFilters, GetGroups and GetPeriods.
            return this._positions.OrderByNumber();
        }

        public bool GetReportAccessIsGranted(User user)
        {
            user.ArgumentIsNotNull("user");
            // Access is granted if no available group restricts report access, or if the user is
            // granted access on at least one available group.
            return (!this.GetAvailableGroups().Any(gr => gr.RestrictedReportAccess))
                   || this.GetAvailableGroups().Any(gr => gr.AccessGranted(user));
        }

        public IEnumerable<IRow> GetRows()
        {
            return this._rows.OrderByNumber();
        }

        public bool HasReportRightsForAllGroups(User user)
        {
            // Unlike GetReportAccessIsGranted, a restricted plan here requires access on all
            // available groups, not just one.
            return !this.HasAnyReportRestrictedGroup || this.GetAvailableGroups().All(gr => gr.AccessGranted(user));
        }

        private static IEnumerable<PlanAccount> EnsureAreUniqueByAccountType(PlanAccount[] planAccounts)
        {
            // Narrowing happens only when the accounts span several types; with a single type the
            // array is returned as is.
            return planAccounts.Select(gr => gr.Account.Type).Distinct().AreMultiple()
                ? GetUniqueByAccountType(planAccounts)
                : planAccounts;
        }

        private static IEnumerable<PlanAccount> GetUniqueByAccountType(PlanAccount[] planAccounts)
        {
            // The account type of the most recently created plan account decides which type is
            // kept; for example, with older T1 groups and a newest T2 group, only the T2 groups
            // remain.
            PlanAccount last = planAccounts.OrderBy(gr => gr.TimeCreation).Last();
            return planAccounts.Where(gr => gr.Account.Type == last.Account.Type);
        }
    }
}
