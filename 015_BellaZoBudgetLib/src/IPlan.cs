/*
 * Declares a budget plan: a versioned, deletable, user-created object with an accounting unit, an
 * assessment, periods, rows, positions, groups, filters, limits and per-user report restrictions.
 * The model plugins fill a plan's collections through the Add overloads as objects are loaded or
 * inserted, and they call Contains first on insert so a child is not added twice. The report reads
 * the plan back through the GetAvailable queries and the access checks for a user.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// A budget plan: its data versions (number, name, description, accounting unit, assessment),
    /// periods, group and filter accounts, rows, positions and the report restrictions of its users.
    /// </summary>
    public interface IPlan : IUserDeletableObject, IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject,
        IHistoryObject, INumberNameDescriptionObject, IVersionedDataObject<IPlanData>, ITagHolderObject
    {
        /// <summary>
        /// The report converts each balance into this unit unless IsDefault is set on it, and the
        /// Excel exporter is built with it.
        /// </summary>
        IAccountingUnit AccountingUnit { get; }

        /// <summary>
        /// Every balance query of the report runs for this assessment of the plan.
        /// </summary>
        Assessment Assessment { get; }

        /// <summary>
        /// FirstPeriodBegin and LastPeriodEnd bound the single date query the Excel exporter runs
        /// for balances of the whole plan.
        /// </summary>
        DateTime FirstPeriodBegin { get; }

        bool HasAnyReportRestrictedGroup { get; }

        bool HasOpenPeriods { get; }

        bool HasSingleOpenPeriod { get; }

        bool HasUserRestriction { get; }

        DateTime LastPeriodEnd { get; }

        IMandatoryClient MandatoryClient { get; }

        bool RestrictedReportAccess { get; }

        bool ShowAccountsInManagementTreeView { get; set; }

        /// <summary>
        /// After an insert the model plugins call Add only when Contains returns false; after a
        /// select they call it without checking.
        /// </summary>
        void Add(IPeriod period);

        void Add(IRow row);

        void Add(IPosition position);

        void Add(Group group);

        void Add(Filter filter);

        void AddUserRestriction(IUserRestriction restriction);

        bool Contains(IRow row);

        bool Contains(IPeriod period);

        bool Contains(IPosition position);

        bool Contains(Group group);

        bool Contains(Filter filter);

        IEnumerable<IPeriod> GetAvailableClosedPeriodsAscending();

        IEnumerable<Filter> GetAvailableFilters();

        IEnumerable<Group> GetAvailableGroups();

        IEnumerable<IPeriod> GetAvailablePeriods();

        IEnumerable<IPeriod> GetAvailablePeriodsAscending();

        IEnumerable<IPosition> GetAvailablePositions();

        IEnumerable<IPosition> GetAvailableRootPositions();

        IEnumerable<IRow> GetAvailableRootRows();

        IEnumerable<IRow> GetAvailableRows();

        IEnumerable<IRow> GetAvailableRowsInTreeOrder();

        IEnumerable<IUserRestriction> GetAvailableUserRestrictions();

        IEnumerable<ILimit> GetCurrentLimits();

        IEnumerable<IAccount> GetCurrentlyUsedAccounts();

        IEnumerable<Filter> GetFilters();

        IPeriod GetFirstClosedPeriod();

        IEnumerable<Group> GetGroups();

        /// <summary>
        /// The report window is offered only the plans for which GetReportAccessIsGranted holds for
        /// the current user.
        /// </summary>
        IEnumerable<Group> GetGroupsReportAccessGranted(User user);

        IEnumerable<ILimit> GetLimits();

        IEnumerable<IPeriod> GetPeriods();

        IEnumerable<IPosition> GetPositions();

        bool GetReportAccessIsGranted(User user);

        IEnumerable<IRow> GetRows();

        bool HasReportRightsForAllGroups(User user);
    }
}
