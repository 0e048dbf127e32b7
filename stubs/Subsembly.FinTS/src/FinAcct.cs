// Stand-in for Subsembly's bank account, written for this project from its callers (305 names
// files after its IBAN and hands it to the DTAZV and SEPA builders; 318 lists a contact's accounts
// by number, currency and type class); not the real library.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Subsembly.FinTS
{
    public sealed class FinAcct
    {
        public string BankCode { get; set; }

        public string AcctNo { get; set; }

        public string IBAN { get; set; }

        public string BIC { get; set; }

        public string HolderName { get; set; }

        public string Currency { get; set; } = "EUR";

        public FinAcctTypeClass AcctTypeClass { get; set; } = FinAcctTypeClass.Current;

        /// <summary>
        /// The same account: equal IBAN, or equal bank code and account number.
        /// </summary>
        public bool IsSameAccount(FinAcct other)
        {
            if (other == null)
                return false;
            if (!string.IsNullOrEmpty(IBAN) && !string.IsNullOrEmpty(other.IBAN))
                return string.Equals(IBAN, other.IBAN, StringComparison.OrdinalIgnoreCase);
            return BankCode == other.BankCode && (AcctNo ?? "").TrimStart('0') == (other.AcctNo ?? "").TrimStart('0');
        }

        public override string ToString() => string.IsNullOrEmpty(IBAN) ? BankCode + "/" + AcctNo : IBAN;

        internal XElement ToXml()
        {
            return new XElement("Account",
                new XAttribute("BankCode", BankCode ?? ""),
                new XAttribute("AcctNo", AcctNo ?? ""),
                new XAttribute("IBAN", IBAN ?? ""),
                new XAttribute("BIC", BIC ?? ""),
                new XAttribute("HolderName", HolderName ?? ""),
                new XAttribute("Currency", Currency ?? ""),
                new XAttribute("TypeClass", AcctTypeClass.ToString()));
        }

        internal static FinAcct FromXml(XElement element)
        {
            return new FinAcct
            {
                BankCode = Text(element, "BankCode"),
                AcctNo = Text(element, "AcctNo"),
                IBAN = Text(element, "IBAN"),
                BIC = Text(element, "BIC"),
                HolderName = Text(element, "HolderName"),
                Currency = Text(element, "Currency") ?? "EUR",
                AcctTypeClass = Text(element, "TypeClass") == null ? FinAcctTypeClass.Current : (FinAcctTypeClass)Enum.Parse(typeof(FinAcctTypeClass), Text(element, "TypeClass"))
            };
        }

        /// <summary>
        /// An attribute's value; null when missing or empty.
        /// </summary>
        internal static string Text(XElement element, string attribute)
        {
            var value = (string)element.Attribute(attribute);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        internal static decimal Amount(XElement element, string attribute)
        {
            var value = Text(element, attribute);
            return value == null ? 0m : decimal.Parse(value, NumberStyles.Number | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }
    }
}
