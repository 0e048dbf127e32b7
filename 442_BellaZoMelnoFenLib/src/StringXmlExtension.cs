using System.Linq;
using System.Xml;

namespace BellaZo.MelnoFen.Lib
{
    public static class StringXmlExtension
    {
        /// <summary>
        /// The text without the characters that XML (and so a WCF message) cannot carry; null stays
        /// null.
        /// </summary>
        public static string RemoveNotSupportedChars(this string text) =>
            text == null ? null : new string(text.Where(XmlConvert.IsXmlChar).ToArray());
    }
}
