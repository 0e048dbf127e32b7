using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.MigrationAdditionalData.Properties;
using BellaZo.MelnoFen.Lib;
using Newtonsoft.Json;

namespace BellaZo.GARVALIA.MigrationAdditionalData
{
    /// <summary>
    /// Tab of the asset management window for assets taken over by a migration: shows the data
    /// the migration carried over (purchase, depreciation, location, account assignment), which
    /// the asset's data hold as JSON. Read only.
    /// </summary>
    public sealed class PluginMigrationAdditionalData : TemplatePluginControlContext<AssessmentItemAssessmentSchemaLink, ControlMigrationAdditionalData>, IAssessmentItemControlExtension
    {
        public PluginMigrationAdditionalData()
        {
            Caption = Resources.Caption;
            Rank = 20;
        }

        protected override void FillControl()
        {
            BaseControl.Set(JsonConvert.DeserializeObject<AdditionalMigrationData>(Current.AssessmentItem.AdditionalMigrationData));
        }

        protected override bool Handle(AssessmentItemAssessmentSchemaLink link) => link.AssessmentItem.HasAdditionalMigrationData;

        protected override bool IsModified() => false;

        protected override void Save()
        {
        }
    }
}
