using System.ComponentModel.DataAnnotations;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface zur Auswertung.
  /// </summary>
  public interface IReport :
    INumberNameDescriptionObject,
    IVersionedDataObject<IReportData>,
    IUserDeletableObject
  {
    /// <summary>
    /// Modelschema der Spalten.
    /// </summary>
    IColumnSchema ColumnSchema { get; }

    /// <summary>
    /// Flag, ob Filter-Konten simultan in den Spalten verwendet werden.
    /// </summary>
    bool HasFilterAccounts { get; }

    /// <summary>
    /// Flag, ob dynamische Daten simultan in den Spalten verwendet werden.
    /// </summary>
    bool HasDynamicData { get; }

    /// <summary>
    /// Flag, ob besondere Beurteilungszeiträume silmultan in den Spalten verwendet werden.
    /// </summary>
    bool HasSpecialAssessments { get; }

    /// <summary>
    /// Modelschema der Zeilen
    /// </summary>
    IRowSchema RowSchema { get; }
  }
}
