/*
 * Sets up a sealed history plugin for IProceeding items with IProceedingData, taking caption and
 * description from its own resources and reusing the shared access path and name.
 */
using MelnoFen.History.Classes;
using MelnoFen.History.Interfaces;
using BellaZo.GARVALIA.HistoryConfiguration.Properties;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.HistoryConfiguration
{
	public sealed class PluginHistoryProceeding : PluginHistoryDataDeletable<IProceeding, IProceedingData>
	{
		public PluginHistoryProceeding()
		{
			Caption = Resources.CaptionHistoryProceeding;
			Description = Resources.CaptionDescriptionHistoryProceeding;
			AccessPath = "history" + "/historyGarvaliaConfguration";
			AccessName = Resources.AccessCaption;
		}
	}
}
