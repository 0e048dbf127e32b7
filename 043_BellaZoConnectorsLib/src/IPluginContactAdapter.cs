using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Provide an interface for a contact adapter for different systems
    /// </summary>
    public interface IPluginContactAdapter : IPluginContactConnector, IPlugin, IDefaultObject
    {
        #region Properties

        /// <summary>
        /// Get the name of the system to e.g. use for menu entries in it
        /// </summary>
        string Name { get; }
        #endregion
    }
}
