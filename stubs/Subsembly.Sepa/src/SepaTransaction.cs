// Stand-in for one transaction of a SEPA payment document, written for this project from what its
// callers hand to a pain.001 or pain.008 document (each instruction's amount, payee or payer with
// IBAN and BIC, reference and, for direct debits, the mandate); not the real library.
using System;

namespace Subsembly.Sepa
{
    /// <summary>
    /// One credit transfer (the remote party is the creditor) or one direct debit (the remote party
    /// is the debtor). The constructor checks the values that every schema requires; texts longer
    /// than the schema allows are cut when the document is written.
    /// </summary>
    public sealed class SepaTransaction
    {
        public SepaTransaction(decimal amount, string remoteName, string remoteIban, string remoteBic, string remittanceInformation)
        {
            if (amount <= 0m || amount > 999999999.99m || decimal.Round(amount, 2) != amount)
                throw new ArgumentException($"Der Betrag {amount} ist für SEPA nicht zulässig (größer 0, höchstens zwei Nachkommastellen).", nameof(amount));
            if (string.IsNullOrWhiteSpace(remoteName))
                throw new ArgumentException("Der Name des Zahlungsempfängers bzw. Zahlungspflichtigen fehlt.", nameof(remoteName));
            if (!SepaIBAN.IsValid(remoteIban))
                throw new ArgumentException($"Die IBAN \"{remoteIban}\" ist nicht korrekt.", nameof(remoteIban));
            if (!string.IsNullOrEmpty(remoteBic) && !SepaBIC.IsValid(remoteBic))
                throw new ArgumentException($"Der BIC \"{remoteBic}\" ist nicht korrekt.", nameof(remoteBic));

            Amount = amount;
            RemoteName = remoteName.Trim();
            RemoteIBAN = remoteIban;
            RemoteBIC = string.IsNullOrEmpty(remoteBic) ? null : remoteBic;
            RemittanceInformation = remittanceInformation;
        }

        /// <summary>
        /// The payer's reference, passed through to the payee; "NOTPROVIDED" when blank.
        /// </summary>
        public string EndToEndId { get; set; }

        public decimal Amount { get; }

        public string RemoteName { get; }

        public string RemoteIBAN { get; }

        /// <summary>
        /// Null when the document goes without the remote BIC (IBAN only).
        /// </summary>
        public string RemoteBIC { get; }

        /// <summary>
        /// The unstructured purpose, at most 140 characters in the document.
        /// </summary>
        public string RemittanceInformation { get; }

        /// <summary>
        /// Direct debits only: the mandate reference and the day it was signed.
        /// </summary>
        public string MandateId { get; set; }

        public DateTime MandateDateOfSignature { get; set; }
    }
}
