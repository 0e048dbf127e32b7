/*
 * Lets only objects that aren't deleted pass down the chain, and subscribes to the Deleted event
 * of each object it passes. A later deletion then turns into a Remove of that object through the
 * chain.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A data chain link that holds back deleted objects and, when an object it passed on is
    /// deleted later, hands on its removal.
    /// </summary>
    public class ComponentDataChainDeletedObjectFilter : ComponentDataChain
    {
        public ComponentDataChainDeletedObjectFilter()
        {
        }

        public ComponentDataChainDeletedObjectFilter(IContainer container) : base(container)
        {
        }

        protected override void OnAdd(object obj)
        {
            // Objects that don't implement IUserDeletableObject count as not deleted and pass.
            if (IsDeleted(obj))
            {
                return;
            }
            Watch(obj);
            base.OnAdd(obj);
        }

        protected override void OnAddRange(IList objects)
        {
            var available = objects.Cast<object>().Where(o => !IsDeleted(o)).ToList();
            available.ForEach(Watch);
            base.OnAddRange(available);
        }

        private static bool IsDeleted(object obj) => obj is IUserDeletableObject deletable && deletable.IsDeleted;

        /// <summary>
        /// Only UserDeletableObject instances are watched. Unsubscribing first keeps a single
        /// subscription when the same object passes twice, so one deletion removes it once.
        /// </summary>
        private void Watch(object obj)
        {
            if (obj is UserDeletableObject deletable)
            {
                deletable.Deleted -= Object_Deleted;
                deletable.Deleted += Object_Deleted;
            }
        }

        /// <summary>
        /// Unsubscribes before removing, so the object no longer holds this link once it is gone.
        /// </summary>
        private void Object_Deleted(object sender, EventArgs e)
        {
            ((UserDeletableObject)sender).Deleted -= Object_Deleted;
            Remove(sender);
        }
    }
}
