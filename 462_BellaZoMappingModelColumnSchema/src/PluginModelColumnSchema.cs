using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ModelColumnSchema
{
    /// <summary>
    /// Loads the column schemas on start; their data and their columns (with the columns' data) are loaded after them.
    /// </summary>
    public sealed class PluginModelColumnSchema : PluginModelDeletable<IColumnSchema>
    {
        public PluginModelColumnSchema()
        {
            Config = Properties.Resources.Config;
            AutoLoad = true;
        }

        protected override IColumnSchema RowToObject()
        {
            return new ColumnSchema();
        }

        protected override void UpdateDependedData()
        {
            Load<IColumnSchemaData>();
            Load<IColumn>();
        }
    }
}
