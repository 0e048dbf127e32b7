using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// An editor page of the report management window; the window takes every such plugin's pages.
  /// </summary>
  public interface IPluginMappingControl : IPlugin
  {
  }
}
