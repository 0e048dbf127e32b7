namespace BellaZo.Budget.Lib {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using MelnoFen.Lib;
  using Base.Lib;
  using System.ComponentModel.DataAnnotations.Schema;
  using System.Data;

  /// <summary>
  ///   Represents the working budget for a specified <see cref="Position" /> and a <see cref="Period" />.
  /// </summary>
  public sealed class Limit
    : UserCreatedObject, ILimit {

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="Limit" /> type with the given source <paramref name="position" />,
    ///   target <paramref name="period" />, reference <paramref name="account" /> and the budget <paramref name="amount" />.
    /// </summary>
    public Limit(IPosition position, IPeriod period, IAccount account, Decimal amount) {
      // Position is required because Plan is read through it; account may stay null for an
      // ungrouped limit.
      position.ArgumentIsNotNull(nameof(position));
      period.ArgumentIsNotNull(nameof(period));

      this.Amount = amount;
      this.Period = period;
      this.Account = account;
      this.Position = position;
    }

    #endregion

    /// <summary>
    ///   Returns a string that represents the current object.
    /// </summary>
    public override String ToString() {
      // A null account selects the ungrouped format, which has no account placeholder.
      if (this.Account != null) {
        return String.Format(
          Properties.Resources.ToStringLimitGrouped,
          this.Position, this.Account.ToStringRpic(), this.Period, this.Amount);
      }
      return String.Format(
        Properties.Resources.ToStringLimitNotGrouped,
        this.Position, this.Period, this.Amount);
    }

    public static IEnumerable<Limit> GetLimitsToCreate(
      List<Tuple<IPeriod, IPosition, IAccount, Decimal>> oldTuples,
      List<Tuple<IPeriod, IPosition, IAccount, Decimal>> newTuples) {
      // Tuples compare by value of all four items, so a tuple whose amount changed lands in both
      // toCreate and the old-minus-new set.
      var toCreate = newTuples.Except(oldTuples).ToList();
      // Old tuples with no new tuple for the same period and position get a zero limit; when the
      // pair is still present with another amount, the created limit replaces it and no zero is
      // emitted.
      var toClose = oldTuples
        .Except(newTuples)
        .Where(t => !toCreate.Any(
          tu => t.Item1 == tu.Item1 && t.Item2 == tu.Item2));

      // Union compares Limit instances, which are all new objects, so it only concatenates; with
      // an empty old list every new tuple becomes a limit and nothing is zeroed.
      return toCreate
        .Select(t => new Limit(t.Item2, t.Item1, t.Item3, t.Item4))
        .Union(toClose
          .Select(t => new Limit(t.Item2, t.Item1, t.Item3, 0)));
    }

    #region Properties

    /// <summary>
    ///   Gets an optional reference <see cref="IAccount"/>.
    /// </summary>
    public IAccount Account { get; }

    /// <summary>
    ///   Gets the budget amount.
    /// </summary>
    public Decimal Amount { get; }

    /// <summary>
    ///   Gets the target <see cref="IPeriod"/>.
    /// </summary>
    public IPeriod Period { get; }

    /// <summary>
    ///   Gets the <see cref="IPlan"/>.
    /// </summary>
    public IPlan Plan { get { return Position.Plan; } }

    /// <summary>
    ///   Gets the source <see cref="IPosition"/>.
    /// </summary>
    public IPosition Position { get; }

    #endregion

  }
}
