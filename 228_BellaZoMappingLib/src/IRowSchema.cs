using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für ein Modelschema einer Auswertungszeile.
  /// </summary>
  public interface IRowSchema :
    IVersionedDataObject<IRowSchemaData>,
    IUserDeletableObject,
    INumberNameDescriptionObject
  {
    /// <summary>
    /// Methode zum Ermitteln aller verfügbaren Zeilen dieses Schemas.
    /// </summary>
    IEnumerable<IRow> GetAvailableRows();

    /// <summary>
    /// Methode zum Ermitteln aller verfügbaren Wurzelknoten.
    /// </summary>
    /// <returns>Übersicht der verfügbaren Wurzelknoten</returns>
    IEnumerable<IRow> GetAvailableRootRows();

    /// <summary>
    /// Methode zur Findung aller verwendeten Konten
    /// </summary>
    /// <returns>Auflistung aller gefundenen Konten</returns>
    IEnumerable<IAccount> GetCurrentlyUsedAccounts();

    /// <summary>
    /// Methode zum Testen, ob eine angegebene Zeile in diesem Schema bereits enthalten ist.
    /// </summary>
    /// <param name="row">Zutestende Zeile</param>
    /// <returns><c>true</c>, wenn die Zeile enthalten ist.</returns>
    bool Contains(IRow row);

    /// <summary>
    /// Methode zum Hinzufügen einer Zeile in die Hierarchie.
    /// </summary>
    /// <param name="row">Hinzuzufügende Zeile.</param>
    void Add(IRow row);

    /// <summary>
    /// Methode zum Ermitteln aller Zeilen in diesem Schema.
    /// </summary>
    /// <returns>Übersicht aller Zeilen in diesem Schema.</returns>
    IEnumerable<IRow> GetRows();
  }
}
