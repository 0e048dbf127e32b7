using System;
using System.Linq;
using BellaZo.Connectors.Lib;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Adapter.Selector
{
    public sealed class PluginAdapterSelector : Plugin, IPluginContactAdapterSelector
    {
        public IPluginContactAdapter GetAdapter (string name)
        {
            // Name match is exact and case-sensitive; the first match wins when names repeat.
            IPluginContactAdapter adapter = this.Kernel.GetPlugins<IPluginContactAdapter> ().FirstOrDefault (p => p.Name == name);

            if (adapter == null) {
                // An unknown or null name throws rather than returning null.
                throw new ArgumentException ("name");
            }

            return adapter;
        }

        public IPluginContactAdapter GetDefaultAdapter ()
        {
            var adapters = this.Kernel.GetPlugins<IPluginContactAdapter> ();
            // Default() is tried first; only when it yields null is the adapter named
            // "BellaZo-Kontakte" looked up. SingleOrDefault throws if several adapters share that
            // name.
            var adapter = adapters.Default () ?? adapters.SingleOrDefault (a => a.Name == "BellaZo-Kontakte");

            if (adapter == null) {
                throw new InvalidOperationException ();
            }

            return adapter;
        }
    }
}
