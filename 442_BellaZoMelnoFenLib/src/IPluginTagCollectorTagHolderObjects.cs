using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Collects the tags of every provider for a tag holder.
    /// </summary>
    public interface IPluginTagCollectorTagHolderObjects : IPlugin
    {
        IEnumerable<Tag> GetProgrammaticallyTags(ITagHolderObject tagHolderObject);
    }
}
