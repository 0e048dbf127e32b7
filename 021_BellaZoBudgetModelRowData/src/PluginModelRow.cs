/*
 * Loads and stores plan rows and adds each one to its plan. The row record holds only its plan.
 * UpdateDependedData then loads IRowData, so a row's versioned data is read after the rows are in
 * place.
 */
using BellaZo.Budget.Lib;
using BellaZo.Budget.ModelRowData.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.ModelRowData
{
    /// <summary>
    /// The rows of the plans, each added to its plan, with their data.
    /// </summary>
    public sealed class PluginModelRow : PluginModelDeletable<IRow>
    {
        public PluginModelRow()
        {
            Config = Resources.ConfigRow;
            AutoLoad = false;
        }

        protected override void AfterInsert(IRow row)
        {
            // Same guard as for periods: a row inserted from the program may already be in its
            // plan.
            if (!row.Plan.Contains(row))
            {
                row.Plan.Add(row);
            }
        }

        protected override void AfterSelect(IRow row)
        {
            // A loaded row is added without a check.
            row.Plan.Add(row);
        }

        protected override object[] ObjectToInsertParams(IRow row)
        {
            return new object[] { row.Plan };
        }

        protected override IRow RowToObject()
        {
            return new Row(Read<IPlan>(1));
        }

        protected override void UpdateDependedData()
        {
            // Called after the rows are loaded, so every data version finds its row.
            Load<IRowData>();
        }
    }
}
