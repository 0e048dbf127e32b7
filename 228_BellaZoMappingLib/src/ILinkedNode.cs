using System.Collections.Generic;
using BellaZo.Base.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für eine verknüpfbare Hierarchie.
  /// </summary>
  public interface ILinkedNode : ILinkedObject
  {
    /// <summary>
    /// Aktuelle Kontoseite
    /// </summary>
    AccountingSide Side { get; }

    /// <summary>
    /// Methode zum Ermitteln aller von Diesem Knoten aus verknüpfbaren Elementen.
    /// </summary>
    /// <returns>Ermittelte Liste.</returns>
    IEnumerable<ILinkedObject> GetLinkedObjects();
  }
}
