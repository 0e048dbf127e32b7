using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// A period of a plan, from <see cref="Begin"/> to <see cref="End"/> (both days included).
    /// </summary>
    public interface IPeriod : IUserDeletableObject, IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IHistoryObject
    {
        DateTime Begin { get; }

        DateTime End { get; }

        bool IsClosed { get; }

        bool IsOpen { get; }

        bool IsOverall { get; }

        IPlan Plan { get; }
    }
}
