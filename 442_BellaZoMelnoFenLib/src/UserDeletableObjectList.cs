using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A list of user-deletable objects that holds only the undeleted ones: an object deleted
    /// after it was added leaves the list, and the list reports each change.
    /// </summary>
    public class UserDeletableObjectList<T> : IEnumerable<T> where T : IUserDeletableObject
    {
        private readonly List<T> _items = new List<T>();

        /// <summary>
        /// Raised when an object is added or leaves the list by its deletion.
        /// </summary>
        public event EventHandler Changed;

        public void Add(T item)
        {
            if (item == null || item.IsDeleted || _items.Contains(item)) return;
            _items.Add(item);
            item.Deleted += OnItemDeleted;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public bool Contains(T item) => _items.Contains(item) && !item.IsDeleted;

        public IEnumerator<T> GetEnumerator() => _items.Where(i => !i.IsDeleted).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void OnItemDeleted(object sender, EventArgs e)
        {
            var item = (T)sender;
            item.Deleted -= OnItemDeleted;
            _items.Remove(item);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
