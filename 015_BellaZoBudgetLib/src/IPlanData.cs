/*
 * Declares one data version of a plan: its own number, name, description, accounting unit and
 * assessment, with Plan leading back to the owner.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// A data version of a plan.
    /// </summary>
    public interface IPlanData : IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject, IHistoryObject, INumberNameDescriptionObject, ITagHolderObject
    {
        IAccountingUnit AccountingUnit { get; }

        Assessment Assessment { get; }

        IPlan Plan { get; }
    }
}
