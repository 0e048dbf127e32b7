namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Whether the user may delete the object: one that is already deleted can't be deleted
    /// again; objects whose dependants forbid it override this.
    /// </summary>
    public abstract partial class UserDeletableObject
    {
        public virtual bool IsDeletable => !IsDeleted;
    }
}
