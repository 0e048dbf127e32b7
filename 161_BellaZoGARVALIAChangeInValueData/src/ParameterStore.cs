namespace BellaZo.GARVALIA.ChangeInValueDataSupplier
{
  using BellaZo.Base.Lib;

  /// <summary>
  /// The client and assessment of one supplier run, handed to the balance queries of its items.
  /// </summary>
  public sealed class ParameterStore
  {
    public Assessment Assessment { get; set; }

    public IMandatoryClient MandatoryClient { get; set; }
  }
}
