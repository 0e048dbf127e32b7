namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object that a user marks as deleted instead of removing it.
    /// </summary>
    public interface IUserDeletableObject : IUserCreatedObject
    {
        bool IsDeleted { get; }

        void Delete(User user);
    }
}
