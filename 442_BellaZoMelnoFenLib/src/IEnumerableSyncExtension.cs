using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public static class IEnumerableSyncExtension
    {
        /// <summary>
        /// Makes the target hold the same items as the source: items the source lacks are removed,
        /// new ones added at the end; items held by both stay where they are.
        /// </summary>
        public static void Sync<T>(this IEnumerable<T> source, ICollection<T> target)
        {
            Condition.ArgumentIsNotNull(source, nameof(source));
            Condition.ArgumentIsNotNull(target, nameof(target));
            var items = source.ToList();
            foreach (var item in target.Where(t => !items.Contains(t)).ToList())
            {
                target.Remove(item);
            }
            foreach (var item in items.Where(i => !target.Contains(i)))
            {
                target.Add(item);
            }
        }
    }
}
