/*
 * A plan row in a tree whose parent row is read from its latest data entry. Unless the row was
 * deleted explicitly, its deletion time and user come from the parent row, or from the plan for
 * top-level rows. Children, positions and successors are found by scanning the plan's rows and
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib;

public sealed class Row : NumberNameDescriptionObject<IRowData>, IRow
  {
  public Row(IPlan plan) : base(plan)
    {
    Condition.ArgumentIsNotNull(plan, nameof(plan));
    Plan = plan;
    }

  public override DateTime TimeDeletion => IsExplicitDeleted ? base.TimeDeletion : Parent?.TimeDeletion ?? base.TimeDeletion;

  public override User UserDeletion => IsExplicitDeleted ? base.UserDeletion : Parent?.UserDeletion ?? base.UserDeletion;

  /// <summary>
  /// A row counts as deleted when any ancestor is deleted, because each parent applies the same
  /// rule.
  /// </summary>
  public override bool IsImplicitDeleted => base.IsImplicitDeleted || ParentRow != null && ParentRow.IsDeleted;

  public override IUserDeletableObject Parent => (IUserDeletableObject?)ParentRow ?? Plan;

  public IRow? ParentRow => FromLastData(d => d.Parent);

  public IPlan Plan { get; }

  public IEnumerable<IRow> GetAvailableChildRowsNextLevel() => Plan.GetAvailableRows().Where(r => r.ParentRow == this).OrderByNumber();

  public IEnumerable<IPosition> GetAvailablePositions() => GetPositions().Available().OrderByNumber();

  /// <summary>
  /// Returns the row's own positions first, then those of each successor in the order
  /// GetAvailableSuccessors yields.
  /// </summary>
  public IEnumerable<IPosition> GetAvailablePositionsSuccessorsIncluded() => GetAvailablePositions().Concat(GetAvailableSuccessors().SelectMany(r => r.GetAvailablePositions()));

  public IEnumerable<IRow> GetAvailableSuccessors()
    {
    // For children A and B the order is A, B, then A's subtree, then B's subtree; this is
    // breadth-first per level, not depth-first.
    var result = GetAvailableChildRowsNextLevel().ToList();

    return result.Concat(result.SelectMany(r => r.GetAvailableSuccessors()));
    }

  public IEnumerable<IPosition> GetPositions() => Plan.GetPositions().Where(p => p.Row == this);

  /// <summary>
  /// Yields ancestors from the root down: for a row under 1.2 under 1, it yields 1, then 1.2.
  /// </summary>
  public IEnumerable<IRow> GetPredecessors() => ParentRow?.GetPredecessors().Concat([ParentRow]) ?? [];

  /// <summary>
  /// Counts ancestors, so a top-level row is 0 and a row under 1.2 under 1 is 2.
  /// </summary>
  public int GetRowLevel()
    {
    if (ParentRow == null)
      {
      return 0;
      }

    var row = ParentRow;
    var result = 0;

    do
      {
      ++result;
      row = row.ParentRow;
      }
    while (row != null);

    return result;
    }
  }
