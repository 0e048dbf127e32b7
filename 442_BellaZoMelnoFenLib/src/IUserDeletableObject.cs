using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// An object that a user marks as deleted instead of removing it.
    /// </summary>
    public interface IUserDeletableObject : IUserCreatedObject
    {
        bool IsDeleted { get; }

        /// <summary>
        /// The time of the deletion; DateTime.MinValue while not deleted.
        /// </summary>
        DateTime TimeDeletion { get; }

        User UserDeletion { get; }

        /// <summary>
        /// Raised once the object is marked as deleted.
        /// </summary>
        event EventHandler Deleted;

        void Delete(User user);
    }
}
