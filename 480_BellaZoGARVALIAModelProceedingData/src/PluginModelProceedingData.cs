/*
 * Maps stored rows to ProceedingData objects and objects to insert parameters. After each insert
 * or select, the object is linked into the list of its proceeding.
 */
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ModelProceedingData
{
    /// <summary>
    /// Model of the data versions of a proceeding (number, name, description and its optional
    /// containers), which the proceeding model loads with its proceedings.
    /// </summary>
    public class PluginModelProceedingData : PluginModel<IProceedingData>
    {
        public PluginModelProceedingData()
        {
            Namespace = "Accountancy.GARVALIA.Model.ProceedingData";
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(IProceedingData data)
        {
            // An inserted object is added only if its proceeding does not hold it already.
            if (data.Proceeding != null && !data.Proceeding.Contains(data))
            {
                data.Proceeding.Add(data);
            }
        }

        protected override void AfterSelect(IProceedingData data)
        {
            // Selected data is added to its proceeding without checking for an existing entry.
            if (data.Proceeding != null)
            {
                data.Proceeding.Add(data);
            }
        }

        protected override object[] ObjectToInsertParams(IProceedingData data)
        {
            // The parameter order matches the positions RowToObject reads back, 1 to 10:
            // proceeding, number, name and description, then the flag and the name of each of the
            // three containers.
            return new object[]
            {
                data.Proceeding, data.Number, data.Name, data.Description,
                data.HasContainerPreliminary, data.NameContainerPreliminary,
                data.HasContainerBreakCondition, data.NameContainerBreakCondition,
                data.HasContainerParallelClosing, data.NameContainerParallelClosing,
            };
        }

        protected override IProceedingData RowToObject()
        {
            return new ProceedingData(Read<IProceeding>(1), ReadString(2), ReadString(3), ReadString(4),
                ReadBool(5), ReadString(6), ReadBool(7), ReadString(8), ReadBool(9), ReadString(10));
        }
    }
}
