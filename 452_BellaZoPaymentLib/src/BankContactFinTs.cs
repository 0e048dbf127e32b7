/*
 * Wraps a FinTS account and exposes its fields under the program's own names. ToData writes the
 * account as one XML element with one attribute per field. FromData reads such an element back
 * into a new account, so the two methods must keep the same attribute names.
 */
using System;
using System.Xml.Linq;
using Subsembly.FinTS;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// An account reached through a FinTS contact; its data (ToData) is what a FinTS banking
    /// account stores to name its account.
    /// </summary>
    public sealed class BankContactFinTs
    {
        public BankContactFinTs(FinAcct account)
        {
            // The account reference is kept as given, and every property reads through it, so
            // later changes to the account show here.
            FinAcct = account;
        }

        public string BankCodeNumber => FinAcct.BankCode;

        public string Bic => FinAcct.BIC;

        public string Currency => FinAcct.Currency;

        public FinAcct FinAcct { get; }

        public FinAcctTypeClass FinAccountTypeClass => FinAcct.AcctTypeClass;

        public string Iban => FinAcct.IBAN;

        public string Number => FinAcct.AcctNo;

        public string Owner => FinAcct.HolderName;

        /// <summary>
        /// The account read back from its data.
        /// </summary>
        public static BankContactFinTs FromData(string data)
        {
            // XElement.Parse throws on text that is not well-formed XML.
            var element = XElement.Parse(data);
            // A missing attribute gives null; only Currency (EUR) and TypeClass (Current) have
            // defaults. Enum.Parse throws on a type class name it doesn't know.
            return new BankContactFinTs(new FinAcct
            {
                BankCode = (string)element.Attribute("BankCode"),
                AcctNo = (string)element.Attribute("AcctNo"),
                IBAN = (string)element.Attribute("IBAN"),
                BIC = (string)element.Attribute("BIC"),
                HolderName = (string)element.Attribute("HolderName"),
                Currency = (string)element.Attribute("Currency") ?? "EUR",
                AcctTypeClass = (FinAcctTypeClass)Enum.Parse(typeof(FinAcctTypeClass), (string)element.Attribute("TypeClass") ?? "Current")
            });
        }

        public string ToData()
        {
            // Null fields are written as empty strings, so they come back as empty strings and not
            // null. An empty Currency therefore stays empty instead of taking EUR when read back.
            return new XElement("Account",
                new XAttribute("BankCode", FinAcct.BankCode ?? string.Empty),
                new XAttribute("AcctNo", FinAcct.AcctNo ?? string.Empty),
                new XAttribute("IBAN", FinAcct.IBAN ?? string.Empty),
                new XAttribute("BIC", FinAcct.BIC ?? string.Empty),
                new XAttribute("HolderName", FinAcct.HolderName ?? string.Empty),
                new XAttribute("Currency", FinAcct.Currency ?? string.Empty),
                new XAttribute("TypeClass", FinAcct.AcctTypeClass.ToString())).ToString(SaveOptions.DisableFormatting);
        }

        public override string ToString()
        {
            return FinAcct.ToString();
        }
    }
}
