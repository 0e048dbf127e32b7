using System;
using System.Collections.Generic;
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
        event EventHandler<TypedEnumerableEventArgs<T>> Created;

        event EventHandler<TypedEnumerableEventArgs<T>> Deleted;

        event EventHandler InitialLoadComplete;

        /// <summary>
        /// Deletes the objects if every one may be deleted; false when one may not.
        /// </summary>
        bool Delete(params T[] objects);

        /// <summary>
        /// True when every one of the objects may be deleted.
        /// </summary>
        bool ExecuteAllowDeletePredicate(params T[] objects);

        void Insert(params T[] objects);

        /// <summary>
        /// Reads the objects stored since the last read.
        /// </summary>
        void Load();

        T Lookup(int id);

        List<T> Select();

        List<T> Select(Predicate<T> predicate);
    }
}
