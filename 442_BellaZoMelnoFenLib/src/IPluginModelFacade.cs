using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Access to all models. Its members follow with the parts that call them.
    /// </summary>
    public interface IPluginModelFacade : IPlugin
    {
    }
}
