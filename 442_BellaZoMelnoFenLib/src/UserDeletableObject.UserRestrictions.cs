/*
 * Restricts access to an object to specific users through attached restrictions, ignoring those
 * marked deleted. Users are compared by Id, not by instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Access restricted to users: an object with restrictions grants access to the users that
    /// one of its available restrictions names.
    /// </summary>
    public abstract partial class UserDeletableObject
    {
        private readonly List<IUserRestriction> _userRestrictions = new List<IUserRestriction>();

        public bool HasUserRestriction => GetAvailableUserRestrictions().Any();

        /// <summary>
        /// Returns false when no restrictions are available, so callers check HasUserRestriction to
        /// tell "unrestricted" from "denied".
        /// </summary>
        public bool AccessGranted(User user)
        {
            Condition.ArgumentIsNotNull(user, nameof(user));
            return GetAvailableUserRestrictions().Any(r => r.User.Id == user.Id);
        }

        /// <summary>
        /// The same restriction, as judged by Contains, is added only once.
        /// </summary>
        public void AddUserRestriction(IUserRestriction restriction)
        {
            Condition.ArgumentIsNotNull(restriction, nameof(restriction));
            if (!_userRestrictions.Contains(restriction))
            {
                _userRestrictions.Add(restriction);
            }
        }

        public IEnumerable<IUserRestriction> GetAvailableUserRestrictions() => _userRestrictions.Where(r => !r.IsDeleted).ToList();

        /// <summary>
        /// A user named by several restrictions appears once, as the first instance found.
        /// </summary>
        public IEnumerable<User> GetUsersAccessGranted() => GetAvailableUserRestrictions().Select(r => r.User).GroupBy(u => u.Id).Select(g => g.First()).ToList();
    }
}
