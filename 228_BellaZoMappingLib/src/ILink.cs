using System.ComponentModel.DataAnnotations;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface zum Basisdatenelement für eine primären Verteilkonto- und Generator-Verknüpfung.
  /// </summary>
  public interface ILink :
    IUserDeletableObject,
    IPackageExecutionObject,
    INumberNameDescriptionObject,
    ILinkedAccount,
    IVersionedDataObject<ILinkData>
  {
    /// <summary>
    /// Zeile
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameRow")]
    IRow Row { get; }

    /// <summary>
    /// Alternative Zeile
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAlternativeRow")]
    IRow AlternativeRow { get; }

    /// <summary>
    /// Tabellenblatt
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameRowSchema")]
    IRowSchema Schema { get; }
  }

  /// <summary>
  /// Interface für die Ablagedaten einer berechneten Verknüpfung.
  /// </summary>
  public interface ILinkData :
    IUserCreatedObject,
    IPackageExecutionObject
  {
    /// <summary>
    /// Alternative Zeile
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAlternativeRow")]
    IRow AlternativeRow { get; }

    /// <summary>
    /// Verknüpfung
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameLink")]
    ILink Link { get; }

    /// <summary>
    /// Saldenumkehr
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameSwitch")]
    Switch Switch { get; }
  }
}
