/*
 * Sets up a sealed history plugin for IFunctionConfiguration items. Unlike the other two plugins,
 * its data type argument is the FunctionConfigurationData class rather than an interface.
 */
using MelnoFen.History.Classes;
using MelnoFen.History.Interfaces;
using BellaZo.GARVALIA.HistoryConfiguration.Properties;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.HistoryConfiguration
{
	public sealed class PluginHistoryFunctionConfiguration : PluginHistoryDataDeletable<IFunctionConfiguration, FunctionConfigurationData>
	{
		public PluginHistoryFunctionConfiguration()
		{
			Caption = Resources.CaptionHistoryFunctionConfiguration;
			Description = Resources.CaptionDescriptionHistoryFunctionConfiguration;
			// Both of the other plugins set this same path.
			AccessPath = "history" + "/historyGarvaliaConfguration";
			AccessName = Resources.AccessCaption;
		}
	}
}
