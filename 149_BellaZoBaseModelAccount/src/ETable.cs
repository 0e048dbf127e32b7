namespace BellaZo.Base.ModelAccount
{
  /// <summary>
  /// Columns of the account table as the model reads them: id, account type, class, split flag and
  /// the two percentages.
  /// </summary>
  internal static class ETable
  {
    public const int NodeClass = 2;
    public const int Split = 3;
    public const int PercentBook = 4;
    public const int PercentCalc = 5;
  }
}
