/*
 * A data chain link that subscribes to the Changed event of every IChangeableObject passed through
 * it. When such an object changes, it goes through the base class again, removed and then added,
 * and is then reported with OnUpdate, so later links receive it afresh. Removing an object from
 * the chain drops its subscription.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A data chain link that hands a changed object (IChangeableObject.Changed) on again, removed
    /// and added, so that later links show its new values.
    /// </summary>
    public class ComponentDataChainChangedObjectUpdate : ComponentDataChain
    {
        public ComponentDataChainChangedObjectUpdate()
        {
        }

        public ComponentDataChainChangedObjectUpdate(IContainer container) : base(container)
        {
        }

        protected override void OnAdd(object obj)
        {
            Watch(obj);
            base.OnAdd(obj);
        }

        protected override void OnAddRange(IList objects)
        {
            foreach (var obj in objects)
            {
                Watch(obj);
            }
            base.OnAddRange(objects);
        }

        protected override void OnRemove(IList objects)
        {
            foreach (var changeable in objects.OfType<IChangeableObject>())
            {
                changeable.Changed -= Object_Changed;
            }
            base.OnRemove(objects);
        }

        private void Watch(object obj)
        {
            if (obj is IChangeableObject changeable)
            {
                // Unsubscribing first means an object added twice still has only one handler,
                // instead of being passed on twice for every change.
                changeable.Changed -= Object_Changed;
                changeable.Changed += Object_Changed;
            }
        }

        private void Object_Changed(object sender, EventArgs e)
        {
            // The base methods are called directly, so this class's own overrides do not
            // unsubscribe and subscribe the object again.
            base.OnRemove(new[] { sender });
            base.OnAdd(sender);
            OnUpdate(sender);
        }
    }
}
