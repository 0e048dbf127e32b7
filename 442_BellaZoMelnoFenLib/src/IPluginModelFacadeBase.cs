using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The reads and saves common to the model facades.
    /// </summary>
    public interface IPluginModelFacadeBase : IPlugin
    {
        /// <summary>
        /// The default object of T (IDefaultObject.IsDefault), or null.
        /// </summary>
        T Default<T>();

        /// <summary>
        /// The objects of T that are not deleted.
        /// </summary>
        List<T> GetAvailable<T>();

        void Save(params object[] objects);

        List<T> Select<T>(Predicate<T> predicate = null);
    }
}
