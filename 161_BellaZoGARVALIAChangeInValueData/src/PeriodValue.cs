namespace BellaZo.GARVALIA.ChangeInValueDataSupplier
{
  using System;

  /// <summary>
  /// A span of months (Begin to End) with the value that the change in value is computed from
  /// (TimeValue, the balance during the span) and the residual value at which it stops
  /// (BreakUpValue, from break-condition supplements).
  /// </summary>
  public sealed class PeriodValue
  {
    public PeriodValue(decimal timeValue, DateTime begin, DateTime end)
    {
      this.TimeValue = timeValue;
      this.Begin = begin;
      this.End = end;
    }

    public DateTime Begin { get; set; }

    public decimal BreakUpValue { get; set; }

    public DateTime End { get; set; }

    public decimal TimeValue { get; set; }
  }
}
