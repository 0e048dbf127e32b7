using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Counting helpers on sequences.
    /// </summary>
    public static class IEnumerableExtension
    {
        /// <summary>
        /// True for more than one element.
        /// </summary>
        public static bool AreMultiple<T>(this IEnumerable<T> source) => source != null && source.Skip(1).Any();

        /// <summary>
        /// The first default object, or null.
        /// </summary>
        public static T Default<T>(this IEnumerable<T> source) where T : IDefaultObject => source.FirstOrDefault(o => o.IsDefault);

        public static bool HasDefault<T>(this IEnumerable<T> source) where T : IDefaultObject => source.Any(o => o.IsDefault);

        /// <summary>
        /// True for no element; a null sequence has none.
        /// </summary>
        public static bool None<T>(this IEnumerable<T> source) => source == null || !source.Any();

        public static bool None<T>(this IEnumerable<T> source, Func<T, bool> predicate) => source == null || !source.Any(predicate);

        /// <summary>
        /// The default objects first; otherwise the order stays.
        /// </summary>
        public static IOrderedEnumerable<T> OrderByDefault<T>(this IEnumerable<T> source) where T : IDefaultObject =>
            source.OrderBy(o => o.IsDefault ? 0 : 1);

        /// <summary>
        /// The object with the highest id, the one stored last; none (default) of an empty source.
        /// </summary>
        public static T Recent<T>(this IEnumerable<T> source) where T : IIdObject =>
            source.Any() ? source.Aggregate((recent, o) => o.Id > recent.Id ? o : recent) : default(T);

        /// <summary>
        /// True when both hold the same elements, whatever their order and repetitions.
        /// </summary>
        public static IEnumerable<T> WhereNot<T>(this IEnumerable<T> source, Func<T, bool> predicate) => source.Where(o => !predicate(o));

        public static bool SetEquals<T>(this IEnumerable<T> source, IEnumerable<T> other) => new HashSet<T>(source).SetEquals(other);

        /// <summary>
        /// The one element that matches; default when none or several match.
        /// </summary>
        public static T UniqueOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var matches = source.Where(predicate).Take(2).ToList();
            return matches.Count == 1 ? matches[0] : default(T);
        }

        public static bool IsSingle<T>(this IEnumerable<T> source) => source != null && source.Any() && !source.Skip(1).Any();

        /// <summary>
        /// True when any element is null.
        /// </summary>
        public static bool HasAnyElementIsNull<T>(this IEnumerable<T> source) where T : class => source.Any(o => o == null);
    }
}
