using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// A position of a plan, in a row or at the plan's root: its data versions, the accounts linked
    /// to it and its limits per period (and group account).
    /// </summary>
    public interface IPosition : IUserDeletableObject, IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject,
        IHistoryObject, INumberNameDescriptionObject, IVersionedDataObject<IPositionData>, ITagHolderObject
    {
        event EventHandler Deleted;

        LimitationEnum Limitation { get; }

        IUserDeletableObject Parent { get; }

        IPlan Plan { get; }

        IRow Row { get; }

        void Add(ILink link);

        void Add(ILimit limit);

        bool Contains(ILink link);

        bool Contains(ILimit limit);

        IEnumerable<ILink> GetAvailableLinks();

        decimal GetCurrentAmount(IPeriod period, Group group);

        IEnumerable<ILimit> GetCurrentLimits();

        IEnumerable<IAccount> GetCurrentlyUsedAccounts();

        IEnumerable<ILimit> GetLimits();

        IEnumerable<ILink> GetLinks();

        IEnumerable<IRow> GetPredecessors();
    }
}
