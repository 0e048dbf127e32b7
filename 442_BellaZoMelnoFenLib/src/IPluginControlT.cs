using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A plugin that supplies pages of type T for the windows.
    /// </summary>
    public interface IPluginControl<T> : IPlugin
    {
        IEnumerable<T> GetExtensions();
    }
}
