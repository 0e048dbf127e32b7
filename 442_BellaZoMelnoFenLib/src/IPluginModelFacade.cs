using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Access to all models: the objects they hold by type (reads and saves: see
    /// IPluginModelFacadeBase), and storing new objects and deletions through the model of each
    /// object's type (created and deleted by the logged-in user).
    /// </summary>
    public interface IPluginModelFacade : IPluginModelFacadeBase
    {
        void Delete(params object[] objects);

        void Delete<T>(params T[] objects);

        /// <summary>
        /// True when every one of the objects may be deleted, as its model decides.
        /// </summary>
        bool ExecuteAllowDeletePredicate<T>(params T[] objects);

        void Load<T>();

        T Lookup<T>(int id);

        void Save<T>(params T[] objects);

        /// <summary>
        /// Calls the handler with the objects of type T that a model stores or reads anew.
        /// </summary>
        void ObserveCreated<T>(EventHandler<TypedEnumerableEventArgs<T>> handler);

        void RemoveObserver<T>(EventHandler<TypedEnumerableEventArgs<T>> handler);
    }
}
