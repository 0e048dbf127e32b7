/*
 * Sets up a sealed history plugin for commitment types; its constructor only assigns resource
 * captions and access settings to inherited properties.
 */
using MelnoFen.History.Classes;
using BellaZo.Commitments.History.Properties;
using BellaZo.Commitments.Lib;

namespace BellaZo.Commitments.History
{
    /// <summary>
    ///     The plugin for history of commitments types
    /// </summary>
    public sealed class PluginHistoryCommitmentType : PluginHistoryDataDeletable<ICommitmentType, ICommitmentTypeData>
    {
        /// <summary>
        ///     Class constructor
        /// </summary>
        public PluginHistoryCommitmentType()
        {
            Caption = Resources.CaptionHistoryCommitmentType;
            Description = Resources.CaptionDescriptionHistoryCommitmentType;
            // The path and access name match those of the commitment plugin, so only the caption
            // and description tell the two apart.
            AccessPath = string.Concat("history", "/historyCommitments");
            AccessName = Resources.AccessName;
        }
    }
}
