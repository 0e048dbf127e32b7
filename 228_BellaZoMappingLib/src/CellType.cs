namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Art einer Zelle des Generators.
  /// </summary>
  public enum CellType
  {
    /// <summary>
    /// Wert aus Salden oder Formel.
    /// </summary>
    Normal = 0,

    /// <summary>
    /// Kein Saldo vorhanden.
    /// </summary>
    Empty = 1,

    /// <summary>
    /// Wert gehört nicht an diese Stelle (Saldenumkehr).
    /// </summary>
    Ignored = 2,

    /// <summary>
    /// Nur der Vortrag.
    /// </summary>
    ForwardOnly = 3,

    /// <summary>
    /// Nur der Verlauf.
    /// </summary>
    ProgressionOnly = 4,

    /// <summary>
    /// Ein Kommentar (Text ohne Saldo).
    /// </summary>
    Comment = 5
  }
}
