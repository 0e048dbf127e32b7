using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.ModelPlanData
{
    /// <summary>
    /// The plans; read at the opening of the database with everything that belongs to them: their
    /// data, periods, groups, filters, rows, positions and report restrictions.
    /// </summary>
    public sealed class PluginModelPlan : PluginModelDeletable<IPlan>
    {
        public PluginModelPlan()
        {
            Config = Properties.Resources.ConfigPlan;
            AutoLoad = true;
        }

        protected override IPlan RowToObject()
        {
            return new Plan();
        }

        protected override void UpdateDependedData()
        {
            Load<IPlanData>();
            Load<IPeriod>();
            Load<Group>();
            Load<Filter>();
            Load<IRow>();
            Load<IPosition>();
            Load<IPlanReportUserRestriction>();
        }
    }
}
