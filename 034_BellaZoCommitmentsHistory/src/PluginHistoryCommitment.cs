/*
 * Sets up a sealed history plugin for commitments, whose constructor fills the display text and
 * access settings held by the generic base class.
 */
using MelnoFen.History.Classes;
using BellaZo.Commitments.History.Properties;
using BellaZo.Commitments.Lib;

namespace BellaZo.Commitments.History
{
    /// <summary>
    ///     The plugin for history of commitments
    /// </summary>
    public sealed class PluginHistoryCommitment : PluginHistoryDataDeletable<ICommitment, ICommitmentData>
    {
        /// <summary>
        ///     Class constructor
        /// </summary>
        public PluginHistoryCommitment()
        {
            Caption = Resources.CaptionHistoryCommitment;
            Description = Resources.CaptionDescriptionHistoryCommitment;
            // The concatenation gives "history/historyCommitments", the same path that the type
            // and position plugins set.
            AccessPath = string.Concat("history", "/historyCommitments");
            AccessName = Resources.AccessName;
        }
    }
}
