using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The model of the objects of type T.
    /// </summary>
    public interface IPluginModel<T> : IPlugin
    {
        /// <summary>
        /// The object with the id.
        /// </summary>
        T Lookup(int id);
    }
}
