// Stand-in for Subsembly's SepaBIC, written for this project from its callers (305, 306, 322);
// not the real library. The check follows the BIC's published form (ISO 9362): four letters for
// the institution, two letters for the country, two letters or digits for the location and an
// optional branch of three letters or digits, all upper case.
using System.Text.RegularExpressions;

namespace Subsembly.Sepa
{
    public static class SepaBIC
    {
        private static readonly Regex Pattern = new Regex("^[A-Z]{6}[A-Z0-9]{2}([A-Z0-9]{3})?$", RegexOptions.CultureInvariant);

        /// <summary>
        /// True for a BIC of 8 or 11 characters in the form above; null and blank are not valid.
        /// </summary>
        public static bool IsValid(string bic)
        {
            return !string.IsNullOrEmpty(bic) && Pattern.IsMatch(bic);
        }
    }
}
