/*
 * Utilities control for an extension, with a read-only Visible flag.
 */
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginExtensionUtilities : IPluginControl<IExtension>, IPlugin
    {
        bool Visible { get; }
    }
}
