using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// The amount of a position in a period, for a group account or for all (no account); a newer
    /// limit of the same position, period and account replaces an older one.
    /// </summary>
    public interface ILimit : IUserCreatedObject, IIdObject, IHistoryObject, IPackageExecutionObject
    {
        IAccount Account { get; }

        decimal Amount { get; }

        IPeriod Period { get; }

        IPlan Plan { get; }

        IPosition Position { get; }
    }
}
