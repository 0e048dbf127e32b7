namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A deletable object that belongs to a parent object counts as deleted once its parent is.
    /// </summary>
    public abstract partial class UserDeletableObject
    {
        protected UserDeletableObject()
        {
        }

        protected UserDeletableObject(IUserDeletableObject parent)
        {
            Condition.ArgumentIsNotNull(parent, nameof(parent));
            AddImplicitDeletionGuide(parent);
        }

        /// <summary>
        /// The object this one belongs to (in a tree, it hangs below it); none by default.
        /// </summary>
        public virtual IUserDeletableObject Parent => null;
    }
}
