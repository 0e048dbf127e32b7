using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BellaZo.MelnoFen.Lib
{
    public static partial class Util
    {
        private const string _BASE_WEB_URL = "http://www.bellazo.example/";

        private const string _SETUP_URL = "http://www.bellazo.example/setup";

        // Passwords in connection files are kept from plain sight, not from the program itself:
        // every installation reads the files of every other.
        private static readonly byte[] _Key = Encoding.UTF8.GetBytes("BellaZo.MelnoFen.Connection.Key!");
        private static readonly byte[] _Vector = Encoding.UTF8.GetBytes("MelnoFen.Vector!");

        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(_Key, _Vector))
            {
                var data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(_Key, _Vector))
            {
                var data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// The product's web site (pre-configured connections, updates, release pages): the
        /// appSettings entry BellaZoBaseWebUrl of the program's config, else the product's.
        /// </summary>
        public static string GetBellaZoBaseWebUrl() => ConfigurationManager.AppSettings["BellaZoBaseWebUrl"] ?? _BASE_WEB_URL;

        /// <summary>
        /// The folder of the program's updates (version.txt, setups, Excel add-ins): the appSettings
        /// entry BellaZoSetupUrl of the program's config, else the product's web site.
        /// </summary>
        public static string GetBellaZoSetupUrl() => ConfigurationManager.AppSettings["BellaZoSetupUrl"] ?? _SETUP_URL;

        /// <summary>
        /// The name of the program's deployment below the update folder: the Uid its parts share.
        /// </summary>
        public static string GetClickOnceUid(string uid) => uid;

        /// <summary>
        /// A developer's run, under the debugger: it looks for no updates.
        /// </summary>
        public static bool IsDeveloperApplication() => Debugger.IsAttached;

        /// <summary>
        /// The name with every character that a file name cannot hold replaced by '_'.
        /// </summary>
        public static string ToValidFileName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
