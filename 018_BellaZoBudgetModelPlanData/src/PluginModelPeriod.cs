/*
 * Loads and stores plan periods and hooks each one into its plan's period collection. A period is
 * stored as its plan, begin and end: ObjectToInsertParams passes them in that order, and
 * RowToObject reads them back from columns 1 to 3.
 */
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.ModelPlanData
{
    /// <summary>
    /// The periods of the plans, each added to its plan.
    /// </summary>
    public sealed class PluginModelPeriod : PluginModelDeletable<IPeriod>
    {
        public PluginModelPeriod()
        {
            Config = Properties.Resources.ConfigPeriod;
            AutoLoad = false;
        }

        protected override void AfterInsert(IPeriod period)
        {
            // A period created in the program may already be in its plan when the insert finishes;
            // the check keeps it from being added twice.
            if (!period.Plan.Contains(period))
            {
                period.Plan.Add(period);
            }
        }

        protected override void AfterSelect(IPeriod period)
        {
            // A period read from the store is added without the Contains check.
            period.Plan.Add(period);
        }

        protected override object[] ObjectToInsertParams(IPeriod period)
        {
            return new object[] { period.Plan, period.Begin, period.End };
        }

        protected override IPeriod RowToObject()
        {
            return new Period(Read<IPlan>(1), ReadDateTime(2), ReadDateTime(3));
        }
    }
}
