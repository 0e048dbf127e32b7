/*
 * Serves DATEV account mappings for one mandatory client, read from the plugin facade. Both
 * direction-specific queries reuse the per-client filter and keep undirected mappings, so one
 * mapping can appear in both results.
 */
using MelnoFen.Kernel.Attributes;

using MelnoFen.Kernel.Classes;

using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.PluginServices
{
	public sealed class PluginServices : Plugin, IPluginServices
	{
		# region Properties

		[Requirement]
		public IPluginModelFacade PluginFacade { get; set; }

		#endregion


		public IEnumerable<IDatevAccountMapping> GetAvailableAccountMappings(IMandatoryClient mandatoryClient)
		{
			// Clients are matched with == on an interface type, which compares references, so the
			// caller must pass the same client instance the mappings hold.
			return PluginFacade.GetAvailable<IDatevAccountMapping>().Where(m => m.BellaZoMandatoryClient == mandatoryClient).ToList();
		}

		public IEnumerable<IDatevAccountMapping> GetAvailableAccountMappingsToExternal(IMandatoryClient mandatoryClient)
		{
			// Undirected mappings count as usable for export.
			return GetAvailableAccountMappings(mandatoryClient).Where(m => m.Direction == MappingDirection.Undirected ||
																  m.Direction == MappingDirection.ToExternal).ToList();
		}

		public IEnumerable<IDatevAccountMapping> GetAvailableAccountMappingsToBellaZo(IMandatoryClient mandatoryClient)
		{
			// Undirected mappings are also returned here, alongside those pointing toward BellaZo.
			return GetAvailableAccountMappings(mandatoryClient).Where(m => m.Direction == MappingDirection.Undirected ||
																  m.Direction == MappingDirection.ToBellaZo)
														.ToList();
		}
	}
}
