using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für ein Modelschema einer Auswertungszeile.
  /// </summary>
  public interface IRowSchemaData :
    IUserCreatedObject,
    INumberNameDescriptionObject,
    ITagHolderObject
  {
    /// <summary>
    /// Bezugsobjekt
    /// </summary>
    IRowSchema Schema { get; }
  }
}
