/*
 * Maps plan-data records between database rows and objects, keeping each record listed in its
 * plan. Inserts send six fields as parameters, and each row read becomes a PlanData that is then
 * added to its plan.
 */
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.ModelPlanData {
    public sealed class PluginModelPlanData : PluginModel<IPlanData> {
        public PluginModelPlanData() {
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(IPlanData link) {
            // The check stops a second copy of the same record from being added to the plan.
            if(!link.Plan.Contains(link)) {
                link.Plan.Add(link);
            }
        }

        protected override void AfterSelect(IPlanData data) {
            data.Plan.Add(data);
        }

        protected override object[] ObjectToInsertParams(IPlanData data) {
            // The parameter order must match the column order that RowToObject reads back.
            return new object[] {
                data.Plan,
                data.Number,
                data.Name,
                data.Description,
                data.AccountingUnit,
                data.Assessment
            };
        }

        protected override IPlanData RowToObject() {
            // Columns 1 to 6 follow the insert parameter order, and column 0 is not read.
            return new PlanData(
                Read<IPlan>(1),
                ReadString(2),
                ReadString(3),
                ReadString(4),
                Read<IAccountingUnit>(5),
                Read<Assessment>(6));
        }
    }
}
