// Part of the Subsembly.Swift stand-in written for this project (not the real library): how the
// bytes of a statement file become text.
using System.Text;

namespace Subsembly.Swift
{
    internal static class SwiftText
    {
        /// <summary>
        /// UTF-8 where the bytes are valid UTF-8, otherwise ISO 8859-1, the usual code of German
        /// statement files (every byte is one character, so nothing is lost).
        /// </summary>
        public static string Decode(byte[] bytes, int count)
        {
            try
            {
                return new UTF8Encoding(false, true).GetString(bytes, 0, count);
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(28591).GetString(bytes, 0, count);
            }
        }
    }
}
