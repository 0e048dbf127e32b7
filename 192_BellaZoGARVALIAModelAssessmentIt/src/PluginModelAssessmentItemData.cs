using System;
using System.Linq;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ModelAssessmentItemData
{
    /// <summary>
    /// The GARVALIA model assessment item data plugin.
    /// </summary>
    public class PluginModelAssessmentItemData : PluginModel<AssessmentItemData>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public PluginModelAssessmentItemData()
        {
            Namespace = "Accountancy.GARVALIA.Model.AssessmentItemData";
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }

        /// <summary>
        /// The GARVALIA plugin facade.
        /// </summary>
        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginModelFacadeUnsafe PluginFacade { get; set; }

        /// <inheritdoc />
        protected override void AfterInsert(AssessmentItemData data)
        {
            // Guarded with Contains so a record already attached to its parent item is not added
            // to it a second time; a record with no parent item is skipped.
            if (data.AssessmentItem is not null && !data.AssessmentItem.Contains(data))
            {
                data.AssessmentItem.Add(data);
            }

            // Tags are created only on insert, after the record is attached to its parent item.
            data.CreateTags();
        }

        /// <inheritdoc />
        protected override void AfterSelect(AssessmentItemData data)
        {
            //Associate the data with its information, otherwise data won't be included in the dictionaries. 
            if (data.AssessmentItem is not null)
            {
                // Unlike AfterInsert, there is no Contains check, so each loaded row is added to
                // its parent item.
                data.AssessmentItem.Add(data);
            }
        }

        /// <inheritdoc />
        protected override object[] ObjectToInsertParams(AssessmentItemData data)
        {
            // Order must match the insert parameters: parent item, number, name, description,
            // migration data.
            return new object[] { data.AssessmentItem, data.Number, data.Name, data.Description, data.AdditionalMigrationData };
        }
        
        /// <inheritdoc />
        protected override AssessmentItemData RowToObject()
        {
            // Column 0 is not read here; columns 1 to 5 follow the same field order as the insert
            // parameters.
            return new AssessmentItemData(Read<IAssessmentItemBase>(1), ReadString(2), ReadString(3), ReadString(4), ReadString(5), true, true);
        }
    }
}
