using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Access to all models without the checks of <see cref="IPluginModelFacade"/>. Its members
    /// follow with the parts that call them.
    /// </summary>
    public interface IPluginModelFacadeUnsafe : IPlugin
    {
    }
}
