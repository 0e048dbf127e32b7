using System;
using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für die Version einer Auswertung
  /// </summary>
  public interface IReportData :
    INumberNameDescriptionObject,
    ITagHolderObject,
    IUserCreatedObject
  {
    /// <summary>
    /// Bezugsobjekt
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameReport")]
    IReport Report { get; }

    /// <summary>
    /// Abgelegtes Modelschema der Spalten.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameColumnSchema")]
    IColumnSchema ColumnSchema { get; }

    /// <summary>
    /// Abgelegtes Modelschema der Zeilen.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameRowSchema")]
    IRowSchema RowSchema { get; }
  }
}
