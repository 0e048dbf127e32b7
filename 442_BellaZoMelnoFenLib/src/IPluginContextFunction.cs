using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A plugin that supplies context functions for every context whose tool strip is set.
    /// </summary>
    public interface IPluginContextFunction : IPlugin
    {
        IEnumerable<IContextExtension> GetExtensions();
    }
}
