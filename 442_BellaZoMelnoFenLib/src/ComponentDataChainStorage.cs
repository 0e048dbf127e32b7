/*
 * Holds the objects that passed this link and forwards only the ones it doesn't already hold.
 * Removals and clears are applied to its list before they are passed on. Objects is a read-only
 * view of that list, so it follows later changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A data chain link that keeps the objects that passed it (each once), until they are removed
    /// or the chain is cleared.
    /// </summary>
    public class ComponentDataChainStorage : ComponentDataChain
    {
        private readonly List<object> _objects = new List<object>();

        public ComponentDataChainStorage()
        {
        }

        public ComponentDataChainStorage(IContainer container) : base(container)
        {
        }

        public IEnumerable<object> Objects => _objects.AsReadOnly();

        protected override void OnAdd(object obj)
        {
            // Duplicates are found with Equals through List.Contains and are dropped without being
            // forwarded.
            if (_objects.Contains(obj))
            {
                return;
            }
            _objects.Add(obj);
            base.OnAdd(obj);
        }

        protected override void OnAddRange(IList objects)
        {
            // Drops objects already held and repeats within the batch; with {a} held and [a, b, b]
            // incoming, only [b] is stored and forwarded.
            var added = objects.Cast<object>().Where(o => !_objects.Contains(o)).Distinct().ToList();
            _objects.AddRange(added);
            base.OnAddRange(added);
        }

        protected override void OnClear()
        {
            _objects.Clear();
            base.OnClear();
        }

        protected override void OnRemove(IList objects)
        {
            foreach (var obj in objects)
            {
                _objects.Remove(obj);
            }
            base.OnRemove(objects);
        }
    }
}
