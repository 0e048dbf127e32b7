/*
 * Sets up the position history plugin over positions and their position data, with resource texts
 * under history/position. Handle lookup stays with the base class.
 */
using System.Diagnostics.CodeAnalysis;
using MelnoFen.History.Classes;
using BellaZo.Budget.History.Properties;
using BellaZo.Budget.Lib;

namespace BellaZo.Budget.History
{
    public sealed class PluginHistoryPosition : PluginHistoryDataDeletable<IPosition, IPositionData>
    {
        #region Constructors

        public PluginHistoryPosition()
        {
            Caption = Resources.CaptionPosition;
            Description = Resources.DescriptionPosition;
            AccessPath = "history/position";
            AccessName = Resources.AccessCaptionPosition;
        }

        #endregion Constructors
    }
}
