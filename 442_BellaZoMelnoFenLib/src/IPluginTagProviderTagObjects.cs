using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Supplies the tags that a program part sets on tag holders by itself; providers are asked
    /// in the order of their rank.
    /// </summary>
    public interface IPluginTagProviderTagObjects : IPlugin
    {
        int Rank { get; }

        IEnumerable<Tag> GetProgrammaticallyTags(ITagHolderObject tagHolderObject);
    }
}
