// Stand-in for one payment block (PmtInf) of a SEPA payment document, written for this project
// from what its callers build (per source account: the account, the execution or collection date,
// single or batch booking, for direct debits the creditor identifier); not the real library.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Subsembly.Sepa
{
    public sealed class SepaPaymentInfo
    {
        private readonly List<SepaTransaction> _transactions = new List<SepaTransaction>();

        internal SepaPaymentInfo(SepaDocument document, string holderName, string iban, string bic, DateTime requestedDate, bool batchBooking)
        {
            if (string.IsNullOrWhiteSpace(holderName))
                throw new ArgumentException("Der Name des Kontoinhabers fehlt.", nameof(holderName));
            if (!SepaIBAN.IsValid(iban))
                throw new ArgumentException($"Die IBAN \"{iban}\" des eigenen Kontos ist nicht korrekt.", nameof(iban));
            if (!string.IsNullOrEmpty(bic) && !SepaBIC.IsValid(bic))
                throw new ArgumentException($"Der BIC \"{bic}\" des eigenen Kontos ist nicht korrekt.", nameof(bic));

            Document = document;
            PaymentInfoId = SepaDocument.NewId();
            AccountHolderName = holderName.Trim();
            AccountIBAN = iban;
            AccountBIC = string.IsNullOrEmpty(bic) ? null : bic;
            RequestedDate = requestedDate.Date;
            BatchBooking = batchBooking;
        }

        public SepaDocument Document { get; }

        public string PaymentInfoId { get; set; }

        /// <summary>
        /// The own account: the debtor of credit transfers, the creditor of direct debits.
        /// </summary>
        public string AccountHolderName { get; }

        public string AccountIBAN { get; }

        public string AccountBIC { get; }

        /// <summary>
        /// The requested execution date (credit transfer) or collection date (direct debit).
        /// </summary>
        public DateTime RequestedDate { get; }

        /// <summary>
        /// True: the bank books the block as one sum; false: each transaction on its own.
        /// </summary>
        public bool BatchBooking { get; }

        /// <summary>
        /// Direct debits only: the creditor identifier (e.g. DE98ZZZ09999999999), checked when a
        /// transaction is added.
        /// </summary>
        public string CreditorSchemeId { get; set; }

        /// <summary>
        /// Direct debits only: CORE or B2B.
        /// </summary>
        public string LocalInstrument { get; set; } = "CORE";

        /// <summary>
        /// Direct debits only: FRST, RCUR, OOFF or FNAL.
        /// </summary>
        public string SequenceType { get; set; } = "RCUR";

        public IList<SepaTransaction> Transactions => _transactions.AsReadOnly();

        public decimal ControlSum => _transactions.Sum(t => t.Amount);

        /// <summary>
        /// Adds a transaction; a direct debit needs a valid creditor identifier on the block and a
        /// mandate reference with its date of signature on the transaction.
        /// </summary>
        public void AddTransaction(SepaTransaction transaction)
        {
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));

            if (Document.MessageInfo.IsDirectDebit)
            {
                if (!IsValidCreditorSchemeId(CreditorSchemeId))
                    throw new ArgumentException($"Die Gläubiger-Identifikationsnummer \"{CreditorSchemeId}\" ist nicht korrekt.");
                if (string.IsNullOrWhiteSpace(transaction.MandateId))
                    throw new ArgumentException("Für die Lastschrift an \"" + transaction.RemoteName + "\" fehlt die Mandatsreferenz.");
                if (transaction.MandateDateOfSignature == default(DateTime))
                    throw new ArgumentException("Für die Lastschrift an \"" + transaction.RemoteName + "\" fehlt das Datum der Mandatsunterschrift.");
            }

            _transactions.Add(transaction);
        }

        /// <summary>
        /// A creditor identifier: country code, two check digits, three characters of business code
        /// and the national identifier; the check digits are those of ISO 7064 (mod 97) over the
        /// national identifier followed by the country code, the business code left out.
        /// </summary>
        public static bool IsValidCreditorSchemeId(string id)
        {
            if (string.IsNullOrEmpty(id) || id.Length < 8 || id.Length > 35 || !id.All(char.IsLetterOrDigit))
                return false;

            var text = (id.Substring(7) + id.Substring(0, 4)).ToUpperInvariant();
            var rest = 0;
            foreach (var c in text)
            {
                if (c > 127)
                    return false;
                var value = char.IsDigit(c) ? c - '0' : c - 'A' + 10;
                rest = (value > 9 ? rest * 100 + value : rest * 10 + value) % 97;
            }

            return rest == 1;
        }
    }
}
