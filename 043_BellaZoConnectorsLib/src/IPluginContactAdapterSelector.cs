using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Connectors.Lib
{
	/// <summary>
	/// Provide an interface for a contact adapter selector to select a specific contact system
	/// </summary>
	public interface IPluginContactAdapterSelector : IPlugin
	{
		#region Methods

		/// <summary>
		/// Get an interface to the specific system
		/// </summary>
		/// <param name="name">Name of the system</param>
		/// <returns>Contact connector</returns>
		IPluginContactAdapter GetAdapter(string name);

        /// <summary>
        /// Get the default adapter
        /// </summary>
        /// <returns>Plugin adapter</returns>
        IPluginContactAdapter GetDefaultAdapter();
        #endregion
    }
}
