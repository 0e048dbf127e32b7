using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The import and export window: Activate opens it at the page of the given plugin and returns
    /// that page.
    /// </summary>
    public interface IPluginImportExport : IPlugin
    {
        IExtension Activate(IPluginControlImportExport plugin);
    }
}
