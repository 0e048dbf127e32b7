/*
 * Sets up a sealed history plugin for positions, filling the same inherited properties as the
 * other commitment history plugins.
 */
using MelnoFen.History.Classes;
using BellaZo.Commitments.History.Properties;
using BellaZo.Commitments.Lib;

namespace BellaZo.Commitments.History
{
    /// <summary>
    ///     Plugin for history of positions
    /// </summary>
    public sealed class PluginHistoryPosition : PluginHistoryDataDeletable<IPosition, IPositionData>
    {
        /// <summary>
        ///     Class constructor
        /// </summary>
        public PluginHistoryPosition()
        {
            // The caption and description are the only values here that differ from the other two
            // plugins.
            Caption = Resources.CaptionHistoryPosition;
            Description = Resources.CaptionDescriptionHistoryPosition;
            AccessPath = string.Concat("history", "/historyCommitments");
            AccessName = Resources.AccessName;
        }
    }
}
