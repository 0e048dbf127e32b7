using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ModelRowSchema
{
    /// <summary>
    /// Loads the row schemas on start; their data and their rows (with the rows' data and links) are loaded after them.
    /// </summary>
    public sealed class PluginModelRowSchema : PluginModelDeletable<IRowSchema>
    {
        public PluginModelRowSchema()
        {
            Config = Properties.Resources.Config;
            AutoLoad = true;
        }

        protected override IRowSchema RowToObject()
        {
            return new RowSchema();
        }

        protected override void UpdateDependedData()
        {
            Load<IRowSchemaData>();
            Load<IRow>();
        }
    }
}
