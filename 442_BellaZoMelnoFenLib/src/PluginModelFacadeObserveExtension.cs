using System;
using System.Linq;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Observing the models of a type through the facade: their deletions and their first read
    /// after the database opens.
    /// </summary>
    public static class PluginModelFacadeObserveExtension
    {
        /// <summary>
        /// Calls the handler with the objects of type T that a model deletes.
        /// </summary>
        public static void ObserveDeleted<T>(this IPluginModelFacade facade, EventHandler<TypedEnumerableEventArgs<T>> handler)
        {
            Condition.ArgumentIsNotNull(handler, nameof(handler));
            foreach (var model in GetModels<T>(facade))
            {
                model.Deleted += handler;
            }
        }

        /// <summary>
        /// Calls the handler whenever a model of type T has read its objects for the first time
        /// after the database opened.
        /// </summary>
        public static void ObserveInitialLoadComplete<T>(this IPluginModelFacade facade, EventHandler handler)
        {
            Condition.ArgumentIsNotNull(handler, nameof(handler));
            foreach (var model in GetModels<T>(facade))
            {
                model.InitialLoadComplete += handler;
            }
        }

        private static IPluginModel<T>[] GetModels<T>(IPluginModelFacade facade)
        {
            Condition.ArgumentIsNotNull(facade, nameof(facade));
            return MicroKernel.Singleton.GetPlugins<IPluginModel<T>>().ToArray();
        }
    }
}
