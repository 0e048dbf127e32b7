using System.Security.Cryptography;
using System.Text;

namespace BellaZo.MelnoFen.Lib
{
    public static class StringMD5Extension
    {
        /// <summary>
        /// The MD5 hash of the text (UTF-8) as lower-case hex digits.
        /// </summary>
        public static string MD5Hex(this string text)
        {
            Condition.ArgumentIsNotNull(text, nameof(text));
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
