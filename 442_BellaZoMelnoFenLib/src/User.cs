using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BellaZo.MelnoFen.Lib.Properties;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A user of the application, known by the login name; password hash and names are kept in
    /// versions (<see cref="UserData"/>), the last one current. The user with the login "admin"
    /// is the administrator, who holds every right.
    /// </summary>
    public class User : VersionedDataObject<UserData>, INumberNameDescriptionObject
    {
        public const string ADMINISTRATOR_LOGIN = "admin";

        public User(string login)
        {
            Condition.ArgumentIsNotNull(login, nameof(login));
            Login = login;
        }

        public string Description => string.Empty;

        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameForeName))]
        public string ForeName => GetLast()?.ForeName;

        public bool IsAdmin => Login == ADMINISTRATOR_LOGIN;

        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameLogin))]
        public string Login { get; }

        /// <summary>
        /// Fore and surname; the login while the user has neither.
        /// </summary>
        public string Name
        {
            get
            {
                var name = (ForeName + " " + SurName).Trim();
                return name.Length == 0 ? Login : name;
            }
        }

        public string Number => Login;

        public string Passhash => GetLast()?.PassHash;

        [Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameSurName))]
        public string SurName => GetLast()?.SurName;

        /// <summary>
        /// The hash stored for a login and its password: SHA-256 of both, as lower-case hex.
        /// </summary>
        public static string CalculateHash(string login, string password)
        {
            Condition.ArgumentIsNotNull(login, nameof(login));
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(login + (password ?? string.Empty)));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        public override string ToString() => Login;

        /// <summary>
        /// The name with the login, e.g. "Anna Berg (anna)"; the login alone while the user has
        /// no name.
        /// </summary>
        public string ToStringLong() => Name == Login ? Login : Name + " (" + Login + ")";
    }
}
