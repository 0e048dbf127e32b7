using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface zum Basisdatenelement für eine Zeile.
  /// </summary>
  public interface IRow :
    IIdObject,
    IVersionedDataObject<IRowData>,
    IUserDeletableObject,
    INumberNameDescriptionObject,
    ILinkedNode
  {
    /// <summary>
    /// Bezugsobjekt
    /// </summary>
    IRowSchema Schema { get; }

    /// <summary>
    /// Primäre Alternative Zeile
    /// </summary>
    IRow AlternativeRow { get; }

    /// <summary>
    /// Primäre Eltern-Zeile
    /// </summary>
    IRow ParentRow { get; }

    /// <summary>
    /// Methode zum Testen, ob eine gesuchte Verknüpfung bereits existiert.
    /// </summary>
    /// <param name="link">Gesuchte Verknüpfung</param>
    /// <returns><c>true</c>, wenn die Verknüpfung bereits existiert.</returns>
    bool Contains(ILink link);

    /// <summary>
    /// Methode zum Hinzufügen einer Konto-Verknüpfung
    /// </summary>
    /// <param name="link">Hinzuzufügende Verknüpfung</param>
    void Add(ILink link);

    /// <summary>
    /// Methode zum Ermitteln aller Verfügbaren Verknüpfungen
    /// </summary>
    /// <returns>Ermittelte Auflistung</returns>
    IEnumerable<ILink> GetAvailableLinks();

    /// <summary>
    /// Methode zum Ermitteln aller verfügbaren Zeilen.
    /// </summary>
    /// <returns>Ermittelte Liste</returns>
    IEnumerable<IRow> GetAvailableRows();

    /// <summary>
    /// Methode zum Ermitteln aller Vorgänger-Zeilen dieser Zeile.
    /// </summary>
    /// <returns>Gefundene Liste</returns>
    IEnumerable<IRow> GetPredecessors();
  }
}
