using System;
using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface zum Basisdatenelement für eine Spalte eines Spaltenschemas; die Werte stammen aus
  /// der letzten Datenversion.
  /// </summary>
  public interface IColumn :
    INumberNameDescriptionObject,
    IUserDeletableObject,
    IPackageExecutionObject,
    IVersionedDataObject<IColumnData>
  {
    /// <summary>
    /// Spaltenschema, zu dem die Spalte gehört.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameColumnSchema")]
    IColumnSchema Schema { get; }

    /// <summary>
    /// Daten- oder Formelspalte.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameColumnType")]
    ColumnType Type { get; }

    /// <summary>
    /// Konto-Filter.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAccount")]
    IAccount Account { get; }

    /// <summary>
    /// Bewertung.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAssessment")]
    Assessment Assessment { get; }

    /// <summary>
    /// Von-Datum.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameBegin")]
    DateTime? Begin { get; }

    /// <summary>
    /// Bis-Datum.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameEnd")]
    DateTime? End { get; }

    /// <summary>
    /// Berechnungsausdruck einer Formelspalte.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameFormula")]
    string Formula { get; }

    /// <summary>
    /// Filter der Bewegungsdaten.
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameTransactionData")]
    TransactionDataEnum TransactionData { get; }
  }
}
