/*
 * Collects tags for one tag holder object by querying each kernel-registered tag provider plugin
 * in ascending rank order and concatenating their results.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.TagCollectorTagHolderObjects
{
	public class PluginTagCollectorTagHolderObjects :Plugin, IPluginTagCollectorTagHolderObjects
	{
		
		public IEnumerable<Tag> GetProgrammaticallyTags(ITagHolderObject tagHolderObject)
		{
			var tags = new List<Tag>();
            foreach (var plugin in GetPluginsOrderedByRank())
			{
				// Tags are appended without deduplication, so lower-rank providers' tags come
				// first.
				tags.AddRange(plugin.GetProgrammaticallyTags(tagHolderObject));
			}
			return tags;
		}

        private IEnumerable<IPluginTagProviderTagObjects> GetPluginsOrderedByRank()
        {
            // OrderBy is stable, so providers with equal Rank keep the order GetPlugins returned.
            return Kernel.GetPlugins<IPluginTagProviderTagObjects>().OrderBy(p => p.Rank);
        }
    }

}
