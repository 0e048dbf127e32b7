using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// Links an account to a position: the account's balances count for the position.
    /// </summary>
    public interface ILink : IUserDeletableObject, IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IHistoryObject
    {
        IAccount Account { get; }

        IPosition Position { get; }
    }
}
