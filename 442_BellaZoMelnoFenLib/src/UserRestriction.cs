using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Grants a user access to an object (<see cref="Restricted"/>) whose access is restricted to
    /// the users named by its restrictions; deleted with the object it restricts.
    /// </summary>
    public abstract class UserRestriction : UserDeletableObject, IUserRestriction
    {
        protected UserRestriction(IUserDeletableObject restricted, User user)
        {
            Condition.ArgumentIsNotNull(restricted, nameof(restricted));
            Condition.ArgumentIsNotNull(user, nameof(user));
            Restricted = restricted;
            User = user;
            AddImplicitDeletionGuide(restricted);
        }

        public IUserDeletableObject Restricted { get; }

        public User User { get; }
    }
}
