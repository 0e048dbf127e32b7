using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ModelReport
{
    /// <summary>
    /// Loads the reports on start; their data (texts, row and column schema) is loaded after them.
    /// </summary>
    public sealed class PluginModelReport : PluginModelDeletable<IReport>
    {
        public PluginModelReport()
        {
            Config = Properties.Resources.Config;
            AutoLoad = true;
        }

        protected override IReport RowToObject()
        {
            return new Report();
        }

        protected override void UpdateDependedData()
        {
            Load<IReportData>();
        }
    }
}
