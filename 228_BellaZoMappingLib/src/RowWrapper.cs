using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// A row as an entry of a selection list: its number is the path of numbers from the root row
  /// down, so rows of equal number under different parents can be told apart.
  /// </summary>
  public sealed class RowWrapper : INumberNameDescriptionObject
  {
    public RowWrapper(IRow row)
    {
      Condition.ArgumentIsNotNull(row, nameof(row));

      Row = row;
    }

    public IRow Row { get; }

    public string Description => Row.Description;

    public string Name => Row.Name;

    public string Number => Row.GetPredecessors().Concat(new[] { Row }).Select(r => r.Number).Concat("-");

    /// <summary>
    /// One wrapper per row, ordered by the composed number.
    /// </summary>
    public static List<RowWrapper> Create(IEnumerable<IRow> rows)
    {
      Condition.ArgumentIsNotNull(rows, nameof(rows));

      return rows.Select(r => new RowWrapper(r)).OrderBy(w => w.Number).ToList();
    }

    public override string ToString() => Number + " " + Name;
  }
}
