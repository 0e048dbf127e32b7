/*
 * Picks an adapter plugin from the kernel, either by name or as the default, and throws instead of
 * returning null when none is found.
 */
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Classes;
using System;
using System.Linq;

namespace BellaZo.Documents.AdapterSelector
{
  public sealed class PluginAdapterSelector : Plugin, IPluginAdapterSelector
  {
    public IPluginAdapter GetAdapter(string name)
    {
      // The name match is ordinal and case-sensitive, and if several adapters share a name, the
      // first one enumerated wins.
      var result = Kernel.GetPlugins<IPluginAdapter>().FirstOrDefault(p => p.Name == name);

      if (result == null)
      {
        throw new NotImplementedException("Der DMS-Adapter " + name + " ist nicht verfügbar.");
      }

      return result;
    }

    public IPluginAdapter GetDefaultAdapter()
    {
      var result = Kernel.GetPlugins<IPluginAdapter>().Default();
      if (result == null)
      {
        // A missing default adapter raises an exception with no message.
        throw new InvalidOperationException();
      }

      return result;
    }
  }
}
