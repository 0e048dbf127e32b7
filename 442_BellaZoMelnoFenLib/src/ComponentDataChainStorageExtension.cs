using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public static class ComponentDataChainStorageExtension
    {
        /// <summary>
        /// The objects of type T that the storage holds, in the order they came.
        /// </summary>
        public static IEnumerable<T> GetValues<T>(this ComponentDataChainStorage storage)
        {
            Condition.ArgumentIsNotNull(storage, nameof(storage));
            return storage.Objects.OfType<T>().ToList();
        }
    }
}
