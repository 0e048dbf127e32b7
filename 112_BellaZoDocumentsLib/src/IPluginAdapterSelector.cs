/*
 * Chooses among document adapter plugins: one looked up by name, or the default one.
 */
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Documents.Lib
{
	public interface IPluginAdapterSelector : IPlugin
	{
		IPluginAdapter GetAdapter(string name);

		IPluginAdapter GetDefaultAdapter();
	}
}
