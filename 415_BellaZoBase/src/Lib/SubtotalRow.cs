using System.Collections.Generic;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
  /// <summary>
  /// Represents a subtotal row.
  /// </summary>
  public class SubtotalRow
  {
    public bool IsHeadRow { get; set; }
    public bool IsDetailRow { get; set; }

    public bool IsSumRow { get; set; }

    public int Level { get; set; }

    public string Name { get; set; }

    public string Number { get; set; }

    /// <summary>
    /// Gets the value of the specified column.
    /// </summary>
    /// <param name="columnId">
    /// The id of the column.
    /// </param>
    /// <returns>
    /// The value of the specified column.
    /// </returns>
    public decimal? this[int columnId]
    {
      get
      {
        // Returns null when Values is unset or lacks the column id, so a missing amount stays
        // distinct from zero.
        return Values != null && Values.ContainsKey(columnId) ? new decimal?(Values[columnId]) : null;
      }
    }

    public IDictionary<int, decimal> Values { get; set; }
  }
}
