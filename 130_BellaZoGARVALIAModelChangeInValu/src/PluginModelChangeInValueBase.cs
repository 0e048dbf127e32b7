/*
 * Turns stored rows into change-in-value objects and attaches each one to its assessment item.
 * Values read at positions 1 and 2 become the item and schema of the link, and the same pair is
 * passed as insert parameters.
 */
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.ModelChangeInValueBase.Properties;

namespace BellaZo.GARVALIA.ModelChangeInValueBase
{
    public class PluginModelChangeInValueBase : MelnoFen.Lib.PluginModelDeletable<IChangeInValueBase>
    {
        public PluginModelChangeInValueBase()
        {
            Namespace = "Accountancy.GARVALIA.Model.ChangeInValueBase";
            Config = Resources.Config;
            AutoLoad = false;
        }

        /// <summary>
        /// Unlike AfterSelect, this checks for a null assessment item, so an insert without one
        /// adds nothing.
        /// </summary>
        protected override void AfterInsert(IChangeInValueBase changeInValueBase)
        {
            if (changeInValueBase.AssessmentItem != null)
            {
                changeInValueBase.AssessmentItem.Add(changeInValueBase);
            }
        }

        protected override void AfterSelect(IChangeInValueBase changeInValueBase)
        {
            // No null check here, so every selected row needs an assessment item.
            changeInValueBase.AssessmentItem.Add(changeInValueBase);
        }

        protected override object[] ObjectToInsertParams(IChangeInValueBase data)
        {
            return new object[] { data.AssessmentItem, data.AssessmentSchema };
        }

        protected override IChangeInValueBase RowToObject()
        {
            return new ChangeInValueBase(new AssessmentItemAssessmentSchemaLink(
                Read<IAssessmentItemBase>(1),
                Read<Base.Lib.Assessment>(2)));
        }

        protected override void UpdateDependedData()
        {
            // After this plugin's data changes, ChangeInValueBaseData is loaded as well.
            Load<ChangeInValueBaseData>();
        }
    }
}
