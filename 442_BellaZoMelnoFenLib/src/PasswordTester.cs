using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Judges whether a password is secure enough.
    /// </summary>
    public static class PasswordTester
    {
        private const int _MIN_DISTINCT_CHARACTERS = 5;
        private const int _MIN_KINDS = 2;
        private const int _MIN_LENGTH = 8;

        /// <summary>
        /// Secure is a password of at least 8 characters, of at least two kinds (lower case,
        /// upper case, digits, others) and at least 5 different characters.
        /// </summary>
        public static bool IsSecure(string password)
        {
            if (password == null || password.Length < _MIN_LENGTH)
            {
                return false;
            }

            var kinds = new[]
            {
                password.Any(char.IsLower),
                password.Any(char.IsUpper),
                password.Any(char.IsDigit),
                password.Any(c => !char.IsLetterOrDigit(c))
            }.Count(k => k);

            return kinds >= _MIN_KINDS && password.Distinct().Count() >= _MIN_DISTINCT_CHARACTERS;
        }
    }
}
