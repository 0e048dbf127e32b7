/*
 * Defines the DATEV account-mapping history plugin, which, unlike the other two, derives from
 * PluginHistoryDeletable with the single type argument IDatevAccountMapping.
 */
using MelnoFen.History.Classes;
using BellaZo.IO.Datev.HistorySettings.Properties;
using BellaZo.IO.Datev.Lib;

namespace BellaZo.IO.Datev.HistorySettings
{
    public sealed class PluginHistoryDatevAccountMapping : PluginHistoryDeletable<IDatevAccountMapping>
    {
        public PluginHistoryDatevAccountMapping()
        {
            Caption = Resources.CaptionDatevAccountMappings;
            Description = Resources.CaptionDescriptionDatevAccountMappings;
            // Shares the history/historyIODatev path and resource access caption.
            AccessPath = "history" + "/" + "historyIODatev";
            AccessName = Resources.AccessCaption;
        }
    }
}
