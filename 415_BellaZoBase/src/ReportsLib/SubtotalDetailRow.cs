/*
 * Wraps one row of raw values for subtotal details. Number, Name and Description are always empty,
 * so only Values and DataObject carry data.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportsLib
{
  public class SubtotalDetailRow : INumberNameDescriptionObject
  {
    public SubtotalDetailRow(object[] values)
    {
      Condition.ArgumentIsNotNull(values, nameof(values));
      Values = values;
    }

    public object DataObject { get; set; }

    public string Description => string.Empty;

    public string Name => string.Empty;

    public string Number => string.Empty;
    public object[] Values { get; }

  }
}
