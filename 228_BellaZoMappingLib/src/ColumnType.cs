namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Bedeutung einer Spalte: Salden aus den Bewegungsdaten oder eine Formel über andere Spalten.
  /// </summary>
  public enum ColumnType
  {
    /// <summary>
    /// Datenspalte: Salden eines Zeitraums.
    /// </summary>
    Data = 0,

    /// <summary>
    /// Formelspalte: berechnet aus anderen Spalten.
    /// </summary>
    Formula = 1
  }
}
