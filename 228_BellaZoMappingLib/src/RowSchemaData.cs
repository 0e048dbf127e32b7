using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// One version of the texts of a row schema.
  /// </summary>
  public sealed class RowSchemaData : NumberNameDescriptionData, IRowSchemaData
  {
    public RowSchemaData(IRowSchema schema, string number, string name, string description) :
      base(number, name, description, true, true)
    {
      Condition.ArgumentIsNotNull(schema, nameof(schema));

      Schema = schema;
    }

    public IRowSchema Schema { get; }
  }
}
