// Stand-in for Subsembly's SepaIBAN, written for this project from its callers (043 ValidatorIban
// and AssistantBankContact, 074 DATEV import, 305, 306, 322, 339); not the real library.
// The check itself is handed on to IbanNet (strict: electronic form, upper case, no spaces; country,
// length, BBAN pattern and check digits). The German parts are the fixed places of a German IBAN:
// bank code = characters 5-12, account number = characters 13-22.
using IbanNet;

namespace Subsembly.Sepa
{
    /// <summary>
    /// An IBAN as a value (for example the creditor account of a payee verification result), plus
    /// the static checks and splits of IBAN strings.
    /// </summary>
    public readonly struct SepaIBAN
    {
        private static readonly IbanValidator Validator = new IbanValidator();

        public SepaIBAN(string iban)
        {
            IBAN = string.IsNullOrWhiteSpace(iban) ? null : iban.Replace(" ", "").ToUpperInvariant();
        }

        /// <summary>
        /// The IBAN in electronic form; null when the value holds none.
        /// </summary>
        public string IBAN { get; }

        public bool IsNull => IBAN == null;

        /// <summary>
        /// True for a complete IBAN in electronic form with correct check digits; null, blank and
        /// grouped input (with spaces) is not valid.
        /// </summary>
        public static bool IsValid(string iban)
        {
            return !string.IsNullOrEmpty(iban) && Validator.Validate(iban).IsValid;
        }

        /// <summary>
        /// The two-letter country code at the start, upper case; null for input shorter than two
        /// characters.
        /// </summary>
        public static string GetCountryCode(string iban)
        {
            return iban == null || iban.Length < 2 ? null : iban.Substring(0, 2).ToUpperInvariant();
        }

        /// <summary>
        /// The eight-digit bank code of a German IBAN; null for any other IBAN.
        /// </summary>
        public static string GetGermanBankCode(string iban)
        {
            return IsGermanForm(iban) ? iban.Substring(4, 8) : null;
        }

        /// <summary>
        /// The account number of a German IBAN without the leading zeros that fill it up to ten
        /// digits; null for any other IBAN.
        /// </summary>
        public static string GetGermanAcctNo(string iban)
        {
            if (!IsGermanForm(iban))
                return null;

            var number = iban.Substring(12, 10).TrimStart('0');
            return number.Length == 0 ? "0" : number;
        }

        public override string ToString() => IBAN ?? string.Empty;

        private static bool IsGermanForm(string iban)
        {
            if (iban == null || iban.Length != 22 || GetCountryCode(iban) != "DE")
                return false;

            for (var i = 2; i < 22; i++)
            {
                if (iban[i] < '0' || iban[i] > '9')
                    return false;
            }

            return true;
        }
    }
}
