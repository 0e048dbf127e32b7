using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// The budget window: the functions of the Budget register in its menu and hand it the
    /// objects they create, which it shows.
    /// </summary>
    public interface IPluginManagement : IPluginFunctionExtensible, IPlugin
    {
    }
}
