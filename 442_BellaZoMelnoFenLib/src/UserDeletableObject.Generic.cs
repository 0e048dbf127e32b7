using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A deletable object whose values are kept as versions of data (<typeparamref name="TData"/>,
    /// the last one holds the current values) and that may belong to a parent: it counts as
    /// deleted as well once its parent is deleted. A new data version raises Changed.
    /// </summary>
    public abstract class UserDeletableObject<TData> : VersionedDataObject<TData>, IChangeableObject where TData : class
    {
        private readonly IUserDeletableObject _parent;

        protected UserDeletableObject()
        {
        }

        protected UserDeletableObject(IUserDeletableObject parent)
        {
            Condition.ArgumentIsNotNull(parent, nameof(parent));
            _parent = parent;
            AddImplicitDeletionGuide(parent);
        }

        public event EventHandler Changed;

        public override IUserDeletableObject Parent => _parent;

        protected override void OnDataAdded(TData data)
        {
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Raises Changed, e.g. when a part of the object (not only its data) changed.
        /// </summary>
        protected virtual void OnChanged(EventArgs e)
        {
            Changed?.Invoke(this, e);
        }
    }
}
