using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Access to all models for the models themselves: lookups and reads while they read their
    /// own rows.
    /// </summary>
    public interface IPluginModelFacadeUnsafe : IPlugin
    {
        /// <summary>
        /// Has the models of T read the objects stored since their last read.
        /// </summary>
        void Load<T>();

        /// <summary>
        /// The object of type T with the id; null when no model knows it.
        /// </summary>
        T Lookup<T>(int id);

        void Save(params object[] objects);
    }
}
