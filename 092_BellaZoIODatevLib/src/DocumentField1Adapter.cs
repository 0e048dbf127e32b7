using System;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Belegfeld 1 of a DATEV bookings file takes only letters a-z/A-Z, digits and the signs
    /// $ &amp; % * + - /: a document or open-item number is written without the other characters, and a
    /// number read back from such a file is compared the same way.
    /// </summary>
    public static class DocumentField1Adapter
    {
        private const string ALLOWED_SIGNS = "$&%*+-/";

        public static string EnforceValidity(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            return new string(value.Where(IsValidCharacter).ToArray());
        }

        public static bool Match(string number, string documentField1)
        {
            return string.Equals(EnforceValidity(number), EnforceValidity(documentField1), StringComparison.Ordinal);
        }

        private static bool IsValidCharacter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || ALLOWED_SIGNS.IndexOf(c) >= 0;
        }
    }
}
