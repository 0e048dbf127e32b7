using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// The report management window (Reportverwaltung): the functions that create reports, row
  /// schemas, rows, links, column schemas and columns hang themselves into its menu, and a created
  /// object is shown there.
  /// </summary>
  public interface IPluginMappingManagement : IPluginFunctionExtensible, IPluginFunction, IPlugin
  {
  }
}
