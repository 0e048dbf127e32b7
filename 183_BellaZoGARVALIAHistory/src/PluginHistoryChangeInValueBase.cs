using MelnoFen.History.Classes;
using BellaZo.GARVALIA.History.Properties;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.History
{
    /// <summary>
    /// A plugin to monitor changes on the value of a ChangeInValueBase
    /// </summary>
    public sealed class PluginHistoryChangeInValueBase : PluginHistoryDataDeletable<IChangeInValueBase, ChangeInValueBaseData>
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public PluginHistoryChangeInValueBase()
        {
            Caption = Resources.CaptionHistoryChangeInValueBase;
            Description = Resources.CaptionDescriptionHistoryChangeInValueBase;
            // Must stay equal to the path in PluginHistoryAssessmentItem so both plugins share one
            // access path for history features.
            AccessPath = "history" + "/historyGarvalia";

            // Uses the same access caption as PluginHistoryAssessmentItem.
            AccessName = Resources.AccessCaption;
        }
    }
}
