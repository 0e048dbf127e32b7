/*
 * Maps plan report user restrictions to and from stored rows. Inserts pass plan, group and user,
 * and after an insert or a select each restriction is added to its plan and, if set, to its group.
 */
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.ModelPlanReportUserRestriction
{
    public sealed class PluginModelPlanReportUserRestriction : PluginModelDeletable<IPlanReportUserRestriction>
    {
        public PluginModelPlanReportUserRestriction()
        {
            Config = Properties.Resources.Config;
            Namespace = "BellaZo.Budget.ModelPlanReportUserRestriction";
            AutoLoad = false;
        }
        protected override object[] ObjectToInsertParams(IPlanReportUserRestriction restriction)
        {
            // The order is plan, group, user, and RowToObject reads the same three values from
            // columns 1, 2 and 3.
            return new object[] { restriction.Plan, restriction.Group, restriction.User };
        }

        protected override void AfterInsert(IPlanReportUserRestriction restriction)
        {
            restriction.Plan.AddUserRestriction(restriction);
            // Group may be null, so only the plan registration always runs.
            restriction.Group?.AddUserRestriction(restriction);
        }
        protected override void AfterSelect(IPlanReportUserRestriction restriction)
        {
            restriction.Plan.AddUserRestriction(restriction);
            restriction.Group?.AddUserRestriction(restriction);
        }

        protected override IPlanReportUserRestriction RowToObject()
        {
            IPlan plan = Read<IPlan>(1);
            Group group = Read<Group>(2);
            // When a group is present it takes precedence, and the plan read from column 1 is not
            // passed to the constructor.
            if (group != null)
                return new PlanReportUserRestriction(group, Read<User>(3));
            return new PlanReportUserRestriction(plan, Read<User>(3));
        }
    }
}
