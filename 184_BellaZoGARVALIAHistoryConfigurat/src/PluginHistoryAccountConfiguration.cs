/*
 * Sets up a sealed history plugin for IAccountConfiguration items with IAccountConfigurationData,
 * and fills its caption, description and access settings in the constructor.
 */
using MelnoFen.History.Classes;
using MelnoFen.History.Interfaces;
using BellaZo.GARVALIA.HistoryConfiguration.Properties;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.HistoryConfiguration
{
	public sealed class PluginHistoryAccountConfiguration : PluginHistoryDataDeletable<IAccountConfiguration, IAccountConfigurationData>
	{
		public PluginHistoryAccountConfiguration()
		{
			Caption = Resources.CaptionHistoryAccountConfiguration;
			Description = Resources.CaptionDescriptionHistoryAccountConfiguration;
			// The function-configuration and proceeding plugins set this same path string.
			AccessPath = "history" + "/historyGarvaliaConfguration";
			AccessName = Resources.AccessCaption;
		}
	}
}
