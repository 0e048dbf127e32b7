using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public static class IEnumerableNumberNameDescriptionObjectExtension
    {
        /// <summary>
        /// The numbers of the objects joined by the separator, e.g. "1-2-3" for a position below
        /// its rows.
        /// </summary>
        public static string NumberPath<T>(this IEnumerable<T> source, string separator) where T : INumberNameDescriptionObject
        {
            Condition.ArgumentIsNotNull(source, nameof(source));
            return string.Join(separator, source.Select(o => o.Number));
        }

        /// <summary>
        /// Orders further by number (ordinal), as OrderByNumber does.
        /// </summary>
        public static IOrderedEnumerable<T> ThenByNumber<T>(this IOrderedEnumerable<T> source) where T : INumberNameDescriptionObject
        {
            Condition.ArgumentIsNotNull(source, nameof(source));
            return source.ThenBy(o => o.Number, System.StringComparer.Ordinal);
        }
    }
}
