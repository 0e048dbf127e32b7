using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// A data version of a position: its row, number, name, description and limitation.
    /// </summary>
    public interface IPositionData : IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject, IHistoryObject, INumberNameDescriptionObject, ITagHolderObject
    {
        LimitationEnum Limitation { get; }

        IPosition Position { get; }

        IRow Row { get; }
    }
}
