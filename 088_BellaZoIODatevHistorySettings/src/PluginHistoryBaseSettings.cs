/*
 * Defines the base-settings history plugin on the deletable data history base, whose constructor
 * sets caption, description and access details from resources.
 */
using MelnoFen.History.Classes;
using BellaZo.IO.Datev.HistorySettings.Properties;
using BellaZo.IO.Datev.Lib;

namespace BellaZo.IO.Datev.HistorySettings
{
    public sealed class PluginHistoryBaseSettings : PluginHistoryDataDeletable<IBaseSettings, IBaseSettingsData>
    {
        public PluginHistoryBaseSettings()
        {
            Caption = Resources.CaptionBaseSettings;
            Description = Resources.CaptionDescriptionBaseSettings;
            // Matches the account and mapping plugins' path.
            AccessPath = "history" + "/" + "historyIODatev";
            AccessName = Resources.AccessCaption;
        }
    }
}
