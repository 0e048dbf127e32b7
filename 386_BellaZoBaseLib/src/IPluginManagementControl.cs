using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Erweiterung der Stammdatenverwaltung; die Verwaltung nimmt jede solche Erweiterung als
    /// Register auf.
    /// </summary>
    public interface IPluginManagementControl : IPlugin
    {
    }
}
