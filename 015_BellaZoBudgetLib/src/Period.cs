namespace BellaZo.Budget.Lib {
  using System;
  using MelnoFen.Lib;

  /// <summary>
  ///   Represents a budget period.
  /// </summary>
  public class Period
    : UserDeletableObject, IPeriod, IPackageExecutionObject {

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="Period" /> type for the given <paramref name="plan" />,
    ///   <paramref name="begin" /> date and <paramref name="end" /> date.
    /// </summary>
    public Period(IPlan plan, DateTime begin, DateTime end)
              : base(plan) {
      // The base constructor receives plan before this check runs, so a null plan reaches the base
      // first.
      plan.ArgumentIsNotNull(nameof(plan));

      this.Plan = plan;

      this.Begin = begin;
      this.End = end;
    }

    #endregion

    /// <summary>
    ///   Returns a string that represents the current object.
    /// </summary>
    public override String ToString() {
      return Begin.ToMelnoFenDateString() + "-" + End.ToMelnoFenDateString();
    }

    #region Properties

    /// <summary>
    ///   Gets the lower boundary of the period.
    ///   This value is the first day of the period and is available for each period.
    /// </summary>
    public DateTime Begin { get; }

    /// <summary>
    ///   Gets the upper boundary of the period.
    ///   This value is the last day of the period and is available for each period.
    /// </summary>
    public DateTime End { get; }

    /// <summary>
    ///   Gets the <see cref="IPlan" /> at which this period is defined.
    /// </summary>
    public IPlan Plan { get; }

    /// <summary>
    ///   Gets a value indicating whether this instance is overall, and therefore must be associated with every budget
    ///   record.
    /// </summary>
    public Boolean IsOverall {
      // Overall means open on both sides: begin at the minimum date and end at the maximum date.
      get { return Begin == DateTime.MinValue.Date && End == DateTime.MaxValue.Date; }
    }

    /// <summary>
    ///   Gets a value indicating whether this instance is open. Meaning that the <see cref="Begin" /> or
    ///   <see cref="End" /> date did not have a lower or upper date.
    /// </summary>
    public Boolean IsOpen {
      // One open side is enough; a period from the minimum date to some fixed end counts as open,
      // not closed.
      get { return Begin == DateTime.MinValue.Date || End == DateTime.MaxValue.Date; }
    }

    /// <summary>
    ///   Gets a value indicating whether this instance is closed. Meaning that the <see cref="Begin" /> and
    ///   <see cref="End" /> date do have values.
    /// </summary>
    public Boolean IsClosed {
      // Closed is defined only as not open, so no check is made that begin precedes end.
      get { return !IsOpen; }
    }

    #endregion
  }
}
