using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Parts of a sequence bounded by one of its items.
    /// </summary>
    public static class IEnumerableItemExtension
    {
        /// <summary>
        /// The items after the given one: the items up to and including it are skipped. A null
        /// item skips nothing; an item that the sequence does not hold skips all.
        /// </summary>
        public static IEnumerable<T> Skip<T>(this IEnumerable<T> source, T item) where T : class
        {
            Condition.ArgumentIsNotNull(source, nameof(source));
            return item == null ? source : source.SkipWhile(o => !Equals(o, item)).Skip(1);
        }
    }
}
