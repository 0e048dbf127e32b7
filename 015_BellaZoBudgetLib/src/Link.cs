namespace BellaZo.Budget.Lib {
  using System;
  using System.ComponentModel.DataAnnotations.Schema;
  using MelnoFen.Lib;
  using Base.Lib;

  /// <summary>
  ///   Represents a link between a <see cref="IPosition" /> and an <see cref="IAccount" />.
  /// </summary>
  public sealed class Link
    : UserDeletableObject, ILink {

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="Link" /> type with the given <paramref name="account" /> and
    ///   <paramref name="position" />.
    /// </summary>
    public Link(IPosition position, IAccount account)
      : base(position) {
      this.Position = position;
      this.Account = account;
      // Ties this link's deletion to the account, so removing the account is expected to take the
      // link with it.
      AddImplicitDeletionGuide(account);
    }

    #endregion

    /// <summary>
    ///   Returns a string that represents the current object.
    /// </summary>
    public override String ToString() {
      return String.Format(Properties.Resources.ToStringLink, this.Position, this.Account);
    }

    /// <summary>
    ///   Gets the referenced <see cref="IAccount" />.
    /// </summary>
    public IAccount Account { get; }

    /// <summary>
    ///   Gets the <see cref="IPosition" />.
    /// </summary>
    public IPosition Position { get; }
  }
}
