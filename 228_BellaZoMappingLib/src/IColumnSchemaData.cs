using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für das Modelschema eines Tabellenblattes mit Versionsinformationen.
  /// </summary>
  public interface IColumnSchemaData :
    IUserCreatedObject,
    INumberNameDescriptionObject,
    ITagHolderObject
  {
    /// <summary>
    /// Bezugsobjekt
    /// </summary>
    IColumnSchema ColumnSchema { get; }
  }
}
