using BellaZo.Mapping.Lib;
using BellaZo.Mapping.ModelRowSchemaData.Properties;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ModelRowSchemaData
{
  /// <summary>
  /// Represents the database PluginModel for RowSchemaData objects.
  /// </summary>
  public sealed class PluginModelRowSchemaData : PluginModel<IRowSchemaData>
  {
    #region Constructors
    /// <summary>
    /// Initializes a new PluginModelRowSchemaData.
    /// </summary>
    public PluginModelRowSchemaData()
    {
      // The plugin's database settings come from the embedded resource.
      Config = Resources.Config;
      // Entries are not loaded on their own; they are attached to a schema only when a load is
      // requested.
      AutoLoad = false;
    }
    #endregion

    #region PluginModel Event Methods
    /// <summary>
    /// Performs processing on the specified RowSchemaData after it has been inserted into the database.
    /// </summary>
    /// <param name="rowSchemaData">The RowSchemaData after it has been inserted into the database.</param>
    protected override void AfterInsert(IRowSchemaData rowSchemaData)
    {
      // if the new object is not already in its owner's collection
      if (!rowSchemaData.Schema.Contains(rowSchemaData))
        // add the new object
        rowSchemaData.Schema.Add(rowSchemaData);
    }

    /// <summary>
    /// Initializes a new RowSchemaData that has been selected from the database.
    /// </summary>
    /// <param name="rowSchemaData">The RowSchemaData after it has been selected from the database.</param>
    protected override void AfterSelect(IRowSchemaData rowSchemaData)
    {
      // add the schema data to the RowSchema
      rowSchemaData.Schema.Add(rowSchemaData);
    }

    /// <summary>
    /// Gets the stored procedure parameters for inserting the specified RowSchemaData into the database.
    /// </summary>
    /// <param name="rowSchemaData">The RowSchemaData to be inserted.</param>
    /// <returns>The stored procedure parameters for inserting the specified RowSchemaData into the database.</returns>
    protected override object[] ObjectToInsertParams(IRowSchemaData rowSchemaData)
    {
      // The parameter order must match the insert stored procedure: owning schema, number, name,
      // description.
      return new object[] { rowSchemaData.Schema, rowSchemaData.Number, rowSchemaData.Name, rowSchemaData.Description };
    }

    /// <summary>
    /// Gets a new RowSchemaData initialized from column values read from the database.
    /// </summary>
    /// <returns>A new RowSchemaData initialized from column values read from the database.</returns>
    protected override IRowSchemaData RowToObject()
    {
      // Column 0 is not read here; columns 1 to 4 give the owning schema, then three strings
      // passed in the same order as the insert parameters, which the RowSchemaData constructor is
      // taken to expect as number, name and description.
      return new RowSchemaData(Read<IRowSchema>(1), ReadString(2), ReadString(3), ReadString(4));
    }
    #endregion
  }
}
