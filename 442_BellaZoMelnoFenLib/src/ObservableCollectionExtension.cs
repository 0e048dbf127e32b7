using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BellaZo.MelnoFen.Lib
{
    public static class ObservableCollectionExtension
    {
        /// <summary>
        /// Adds the items one by one (each raises its own change).
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            Condition.ArgumentIsNotNull(items, nameof(items));
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Adds the items given one by one.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, params T[] items) => AddRange(collection, (IEnumerable<T>)items);
    }
}
