/*
 * Defines the DATEV account history plugin over the IDatevAccount and IDatevAccountData pair,
 * filling caption, description and access details in its constructor.
 */
using MelnoFen.History.Classes;
using BellaZo.IO.Datev.HistorySettings.Properties;
using BellaZo.IO.Datev.Lib;

namespace BellaZo.IO.Datev.HistorySettings
{
    public sealed class PluginHistoryDatevAccount : PluginHistoryDataDeletable<IDatevAccount, IDatevAccountData>
    {
        public PluginHistoryDatevAccount()
        {
            Caption = Resources.CaptionDatevAccounts;
            Description = Resources.CaptionDescriptionDatevAccounts;
            // Same access path and name as base settings.
            AccessPath = "history" + "/" + "historyIODatev";
            AccessName = Resources.AccessCaption;
        }
    }
}
