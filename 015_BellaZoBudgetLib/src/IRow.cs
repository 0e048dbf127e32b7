/*
 * Declares a plan row as a versioned object in a tree: it knows its plan, its parent row, a more
 * general Parent, its child rows, its positions and its level. Rows are added to their plan by the
 * row model plugin, which loads their data versions after the rows themselves.
 */
using System;
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// A row of a plan: it holds positions and further rows (see <see cref="ParentRow"/>).
    /// </summary>
    public interface IRow : IUserDeletableObject, IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject,
        IHistoryObject, INumberNameDescriptionObject, IVersionedDataObject<IRowData>, ITagHolderObject
    {
        IUserDeletableObject Parent { get; }

        IRow ParentRow { get; }

        IPlan Plan { get; }

        IEnumerable<IRow> GetAvailableChildRowsNextLevel();

        IEnumerable<IPosition> GetAvailablePositions();

        IEnumerable<IPosition> GetAvailablePositionsSuccessorsIncluded();

        IEnumerable<IRow> GetAvailableSuccessors();

        IEnumerable<IPosition> GetPositions();

        IEnumerable<IRow> GetPredecessors();

        int GetRowLevel();
    }
}
