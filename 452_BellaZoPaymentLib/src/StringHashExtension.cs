using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BellaZo.Payment.Lib
{
    public static class StringHashExtension
    {
        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes as 32 lower-case hex digits (a transfer protocol's
        /// file hash).
        /// </summary>
        public static string MD5Hex(this string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)).Select(b => b.ToString("x2")));
            }
        }
    }
}
