/*
 * Lists the statement formats as three fixed instances with display names, compared by reference
 * because the constructor is private. The nested Legacy class guesses a file's format from marker
 * strings near its start.
 */
using System.IO;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The formats of account statement files read into bank movements.
    /// </summary>
    public sealed class FormatBankAccountStatement
    {
        public static readonly FormatBankAccountStatement Camt052Camt053Xml = new FormatBankAccountStatement("camt.052/camt.053 (XML)");

        public static readonly FormatBankAccountStatement Mt940Txt = new FormatBankAccountStatement("MT940");

        public static readonly FormatBankAccountStatement Unknown = new FormatBankAccountStatement("unbekannt");

        private FormatBankAccountStatement(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Tells the format of a file from its beginning.
        /// </summary>
        public static class Legacy
        {
            public static FormatBankAccountStatement TryDetectImportFormat(string fileName)
            {
                string text;
                using (var reader = new StreamReader(fileName))
                {
                    // Only the first 1024 characters are examined. An empty file gives an empty
                    // text and therefore Unknown.
                    var chars = new char[1024];
                    var count = reader.Read(chars, 0, chars.Length);
                    text = new string(chars, 0, count);
                }
                // The camt markers are checked first, so an XML file that also contains ":20:" is
                // still taken as camt.
                if (text.Contains("camt.052") || text.Contains("camt.053") || text.Contains("BkToCstmrStmt") || text.Contains("BkToCstmrAcctRpt"))
                {
                    return Camt052Camt053Xml;
                }
                // MT940 is recognised by a leading "{1:" block or by the :20: or :25: tags
                // anywhere in the examined text.
                if (text.TrimStart().StartsWith("{1:") || text.Contains(":20:") || text.Contains(":25:"))
                {
                    return Mt940Txt;
                }
                return Unknown;
            }
        }
    }
}
