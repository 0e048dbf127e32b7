using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A right given to or taken from a user: the path of the right and the access, true
    /// (granted), false (denied) or null (open, decided by the caller's intermediate value).
    /// Changes are stored as new records; the latest record of a user and path counts.
    /// </summary>
    public class Authorization : UserCreatedObject
    {
        public Authorization(User user, string path, bool? access)
        {
            Condition.ArgumentIsNotNull(user, nameof(user));
            Condition.ArgumentIsNotNull(path, nameof(path));
            User = user;
            Path = path;
            Access = access;
        }

        public bool? Access { get; }

        public string Path { get; }

        public User User { get; }

        /// <summary>
        /// The latest record of the user and path: the one with the highest id, of equal ids
        /// the last in the list; null when there is none.
        /// </summary>
        public static Authorization FindLatest(IEnumerable<Authorization> authorizations, User user, string path)
        {
            Condition.ArgumentIsNotNull(authorizations, nameof(authorizations));
            return authorizations.Where(a => a.User == user && a.Path == path).OrderBy(a => a.Id).LastOrDefault();
        }

        public override string ToString() => User + ": " + Path;
    }
}
