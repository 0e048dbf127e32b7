using System.ComponentModel.DataAnnotations;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für die Datenentität einer Zeile.
  /// </summary>
  public interface IRowData :
    IUserCreatedObject,
    INumberNameDescriptionObject,
    ITagHolderObject
  {
    /// <summary>
    /// Übergeordnete Zeile bei Grafendarstellung
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameRow")]
    IRow Parent { get; }

    /// <summary>
    /// Alternative Zeilenbeschriftung bei Grafendarstellung
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAlternativeName")]
    string AlternativeName { get; }

    /// <summary>
    /// Alternative Zeilennummer bei Grafendarstllung
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAlternativeNumber")]
    string AlternativeNumber { get; }

    /// <summary>
    /// Alternative Zeile
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAlternativeRow")]
    IRow AlternativeRow { get; }

    /// <summary>
    /// Zeile
    /// </summary>
    IRow Row { get; }

    /// <summary>
    /// Saldenumkehr bei Graphendarstellung
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameSwitch")]
    Switch Switch { get; }
  }
}
