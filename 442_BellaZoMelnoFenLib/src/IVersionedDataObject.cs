using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object whose changing data is kept as a sequence of versions, the last one current.
    /// </summary>
    public interface IVersionedDataObject<TData>
    {
        /// <summary>
        /// The data versions, oldest first.
        /// </summary>
        IList<TData> Data { get; }

        bool HasData { get; }

        void Add(TData data);

        bool Contains(TData data);

        TData GetLast();
    }
}
