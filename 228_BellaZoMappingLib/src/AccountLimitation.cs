namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Einschränkung der Konten, die zur Verknüpfung angeboten werden.
  /// </summary>
  public enum AccountLimitation
  {
    /// <summary>
    /// Alle Konten.
    /// </summary>
    LimitationNone = 0,

    /// <summary>
    /// Nur Konten, die im Zeilen-Schema noch nicht verwendet werden.
    /// </summary>
    LimitationNotUsed = 1,

    /// <summary>
    /// Nur bebuchte Konten, die im Zeilen-Schema noch nicht verwendet werden.
    /// </summary>
    LimitationNotUsedAndBooked = 2
  }
}
