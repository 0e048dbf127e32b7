/*
 * Immutable data for a row: number, name, description and parent row. The constructor rejects a
 * parent row that belongs to a different plan.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib;

public sealed class RowData : NumberNameDescriptionData, IRowData
  {
  public RowData(IRow row, IRow? parent, string number, string name, string description) : base(number, name, description, true, true)
    {
    Condition.ArgumentIs(parent, r => r == null || r.Plan == row.Plan, nameof(parent), "Die übergebene Eltern-Zeile gehört nicht zum gleichen Plan wie die Zeile");

    Row = row;
    Parent = parent;
    }

  public IRow? Parent { get; }

  public IRow Row { get; }
  }
