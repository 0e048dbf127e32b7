using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Queries over stored objects: those not deleted, the new ones, by id, by number, by tags.
    /// </summary>
    public static class IEnumerableUserDeletableObjectExtension
    {
        /// <summary>
        /// The objects that are not deleted.
        /// </summary>
        public static IEnumerable<T> Available<T>(this IEnumerable<T> source) where T : IUserDeletableObject =>
            source.Where(o => !o.IsDeleted);

        /// <summary>
        /// The first object with the number, or null.
        /// </summary>
        public static T ByNumber<T>(this IEnumerable<T> source, string number) where T : INumberNameDescriptionObject =>
            source.FirstOrDefault(o => o.Number == number);

        /// <summary>
        /// A key of the ids, e.g. "3-7-NULL".
        /// </summary>
        public static string CreateKey(this IEnumerable<IIdObject> source) => string.Join("-", source.Select(o => o.CreateKey()));

        /// <summary>
        /// A key of the id; "NULL" for no object.
        /// </summary>
        public static string CreateKey(this IIdObject obj) => obj == null ? "NULL" : obj.Id.ToString();

        /// <summary>
        /// The objects not yet stored as booked data (see IdObject.IsDynamic).
        /// </summary>
        public static IEnumerable<T> Dynamic<T>(this IEnumerable<T> source) where T : IIdObject => source.Where(o => !o.IsPersisted);

        /// <summary>
        /// The tags of the objects, each once.
        /// </summary>
        public static IEnumerable<Tag> GetAvailableTags<T>(this IEnumerable<T> source) where T : ITagHolderObject =>
            source.SelectMany(o => o.Tags).Distinct();

        /// <summary>
        /// The objects that carry every one of the tags (a tag without value matches any value).
        /// </summary>
        public static IEnumerable<T> GetByTags<T>(this IEnumerable<T> source, IEnumerable<Tag> tags) where T : ITagHolderObject
        {
            var required = tags.ToList();
            return source.Where(o => required.All(t => o.Tags.Any(ot => ot.Name == t.Name && (!t.HasValue || ot.Value == t.Value))));
        }

        /// <summary>
        /// True when an object has the number.
        /// </summary>
        public static bool IsOccupied<T>(this IEnumerable<T> source, string number) where T : INumberNameDescriptionObject =>
            source.Any(o => o.Number == number);

        public static IOrderedEnumerable<T> OrderById<T>(this IEnumerable<T> source) where T : IIdObject => source.OrderBy(o => o.Id);

        public static IOrderedEnumerable<T> OrderByIdDescending<T>(this IEnumerable<T> source) where T : IIdObject => source.OrderByDescending(o => o.Id);

        public static IOrderedEnumerable<T> OrderByNumber<T>(this IEnumerable<T> source) where T : INumberNameDescriptionObject =>
            source.OrderBy(o => o.Number, StringComparer.Ordinal);

        /// <summary>
        /// The objects in packages of at most size objects, in order.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Packages<T>(this IEnumerable<T> source, int size)
        {
            Condition.ArgumentIs(size, s => s > 0, nameof(size));
            var package = new List<T>(size);
            foreach (var o in source)
            {
                package.Add(o);
                if (package.Count == size)
                {
                    yield return package;
                    package = new List<T>(size);
                }
            }
            if (package.Count > 0)
            {
                yield return package;
            }
        }

        /// <summary>
        /// The objects stored as booked data.
        /// </summary>
        public static IEnumerable<T> Persisted<T>(this IEnumerable<T> source) where T : IIdObject => source.Where(o => o.IsPersisted);

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class => source.Where(o => o != null);
    }
}
