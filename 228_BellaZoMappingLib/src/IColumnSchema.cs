using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface zum Modelschema für ein Tabellenblatt.
  /// </summary>
  public interface IColumnSchema :
    IUserDeletableObject,
    IVersionedDataObject<IColumnSchemaData>,
    INumberNameDescriptionObject
  {
    /// <summary>
    /// Flag, ob besondere Beurteilungszeiträume silmultan in den Spalten verwendet werden.
    /// </summary>
    bool HasSpecialAssessments { get; }

    /// <summary>
    /// Flag, ob Filter-Konten simultan in den Spalten verwendet werden.
    /// </summary>
    bool HasFilterAccounts { get; }

    /// <summary>
    /// Flag, ob dynamische Daten simultan in den Spalten verwendet werden.
    /// </summary>
    bool HasDynamicData { get; }

    /// <summary>
    /// Methode zum Hinzufügen einer Spalte.
    /// </summary>
    /// <param name="column">Hinzuzufügende Spalte.</param>
    void Add(IColumn column);

    /// <summary>
    /// Methode zum Testen, ob die angegebene Spalte bereits enthalten ist.
    /// </summary>
    /// <param name="column">Zutestende Spalte</param>
    /// <returns><c>true </c>wenn die Spalte bereits enthalten ist.</returns>
    bool Contains(IColumn column);

    /// <summary>
    /// Methode zum Ermitteln aller verfügbaren Spalten in diesem Schema.
    /// </summary>
    /// <returns>Übersicht aller verfügbaren Spalten.</returns>
    IEnumerable<IColumn> GetAvailableColumns();

    /// <summary>
    /// Methode zum Ermitteln der Liste der verfügbaren Spalten, die nicht Summencharakter haben.
    /// </summary>
    /// <returns>Übersicht aller verfügbaren Spalten.</returns>
    IEnumerable<IColumn> GetAvailableDataColumns();

    /// <summary>
    /// Methode zum Ermitteln aller enthaltenen Spalten in diesem Schema.
    /// </summary>
    /// <returns>Übersicht aller enthaltenen Spalten.</returns>
    IEnumerable<IColumn> GetColumns();
  }
}
