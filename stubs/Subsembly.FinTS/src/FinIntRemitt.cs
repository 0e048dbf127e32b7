// Stand-in for Subsembly's foreign (DTAZV) credit transfer, written for this project from its
// callers (305's DTAZV builder gets one per instruction from the own code and appends it as a T
// record); not the real library.
using System;
using Subsembly.Swift;

namespace Subsembly.FinTS
{
    public sealed class FinIntRemitt
    {
        /// <param name="payee">The payee's name and address, up to four lines.</param>
        /// <param name="payeeIban">The payee's IBAN; its first two letters are the payee's country.</param>
        /// <param name="payeeBic">The BIC of the payee's bank.</param>
        /// <param name="amount">The amount, more than zero.</param>
        /// <param name="currency">The ISO currency code, e.g. EUR.</param>
        /// <param name="purpose">The purpose, up to four lines.</param>
        public FinIntRemitt(SwiftTextLines payee, string payeeIban, string payeeBic, decimal amount, string currency, SwiftTextLines purpose)
        {
            if (payee == null || payee.Lines.Length == 0)
                throw new ArgumentException("Der Zahlungsempfänger fehlt.", nameof(payee));
            if (string.IsNullOrEmpty(payeeIban) || payeeIban.Length < 5)
                throw new ArgumentException("Die IBAN des Zahlungsempfängers fehlt.", nameof(payeeIban));
            if (amount <= 0m)
                throw new ArgumentException("Der Betrag muss größer als 0 sein.", nameof(amount));

            Payee = payee;
            PayeeIBAN = payeeIban;
            PayeeBIC = payeeBic;
            Amount = amount;
            Currency = string.IsNullOrEmpty(currency) ? "EUR" : currency;
            Purpose = purpose ?? new SwiftTextLines(null);
        }

        public SwiftTextLines Payee { get; }

        public string PayeeIBAN { get; }

        public string PayeeBIC { get; }

        public string PayeeCountry => PayeeIBAN.Substring(0, 2).ToUpperInvariant();

        public decimal Amount { get; }

        public string Currency { get; }

        public SwiftTextLines Purpose { get; }
    }
}
