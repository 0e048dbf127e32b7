using BellaZo.Base.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für eine primäre Kopf-Zeilen-Kontoverknüpfung
  /// </summary>
  public interface ILinkedAccount : ILinkedObject
  {
    /// <summary>
    /// Konto
    /// </summary>
    IAccount Account { get; }
  }
}
