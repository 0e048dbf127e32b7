using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    public static class ListExtension
    {
        /// <summary>
        /// A copy of the list as it is now, to run through while the list may change.
        /// </summary>
        public static IReadOnlyList<T> ReadOnlyCopy<T>(this List<T> list)
        {
            Condition.ArgumentIsNotNull(list, nameof(list));
            return list.ToArray();
        }
    }
}
