// Stand-in for Word's bookmark and field collections, written for this project from its caller
// (266), which only enumerates them.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class CollectionClass : Bookmarks, Fields
    {
        private readonly List<object> _items;

        internal CollectionClass()
            : this(new List<object>())
        {
        }

        internal CollectionClass(List<object> items)
        {
            _items = items;
        }

        internal void Add(object item)
        {
            _items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
