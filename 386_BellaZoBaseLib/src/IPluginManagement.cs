using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// The account management window (Kontenverwaltung): the functions that create clients,
    /// account types, classes and accounts hang themselves into its menu.
    /// </summary>
    public interface IPluginManagement : IPluginFunctionExtensible, IPlugin
    {
    }
}
