namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A deletable object that belongs to a parent: it counts as deleted as well once its parent
    /// is deleted.
    /// </summary>
    public abstract class UserDeletableObject<TParent> : UserDeletableObject where TParent : class
    {
        protected UserDeletableObject()
        {
        }

        protected UserDeletableObject(TParent parent)
        {
            Condition.ArgumentIsNotNull(parent, nameof(parent));
            Parent = parent;
            AddImplicitDeletionGuide(parent as IUserDeletableObject);
        }

        public TParent Parent { get; }

        internal override object ParentObject => Parent;
    }
}
