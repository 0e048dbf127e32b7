using MelnoFen.History.Classes;
using BellaZo.GARVALIA.History.Properties;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.History
{
    /// <summary>
    /// A plugin to monitor changes on the value of an AssessmentItem
    /// </summary>
    public sealed class PluginHistoryAssessmentItem : PluginHistoryDataDeletable<IAssessmentItemBase, IAssessmentItemData>
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public PluginHistoryAssessmentItem()
        {
            Caption = Resources.CaptionHistoryAssessmentItem;
            Description = Resources.CaptionDescriptionHistoryAssessmentItem;
            // Both history plugins use this same path, so they are filed together under one
            // history group; changing it in one file alone would split them apart.
            AccessPath = "history" + "/historyGarvalia";

            // Uses the shared access caption rather than one specific to this plugin.
            AccessName = Resources.AccessCaption;
        }
    }
}
