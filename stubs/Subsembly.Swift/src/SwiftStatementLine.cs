// Stand-in for one MT940 statement line, written for this project from its caller (305 turns each
// line into a bank movement through the own ConvertToBankMovement: amount, dates, the other party's
// bank code, account and name, prima nota, transaction code, purpose lines, end-to-end reference,
// mandate and creditor identifier); not the real library. It reads the :61: field after the SWIFT
// MT940 layout and the :86: field after the German structured layout (transaction code, then
// subfields ?00 booking text, ?10 prima nota, ?20-?29 and ?60-?63 purpose, ?30 bank code or BIC,
// ?31 account or IBAN, ?32-?33 name), with the SEPA keywords EREF+, MREF+, CRED+ in the purpose.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Subsembly.Swift
{
    public sealed class SwiftStatementLine
    {
        private static readonly string[] SepaKeywords = { "EREF+", "KREF+", "MREF+", "CRED+", "DEBT+", "SVWZ+", "ABWA+", "ABWE+", "COAM+", "OAMT+", "IBAN+", "BIC+" };

        internal SwiftStatementLine(string tag61, string tag86, string currency)
        {
            Currency = currency;
            ParseTag61(tag61);
            PurposeLines = new string[0];
            if (tag86 != null)
                ParseTag86(tag86);
        }

        public DateTime ValueDate { get; private set; }

        /// <summary>
        /// The booking date; the value date where the line gives none.
        /// </summary>
        public DateTime EntryDate { get; private set; }

        /// <summary>
        /// Signed: debits (D, and reversals of credits RC) are negative.
        /// </summary>
        public decimal Amount { get; private set; }

        public string Currency { get; }

        public bool IsReversal { get; private set; }

        /// <summary>
        /// The SWIFT transaction type, e.g. "NTRF", "NDDT", "NMSC".
        /// </summary>
        public string TransactionTypeId { get; private set; }

        public string CustomerReference { get; private set; }

        public string BankReference { get; private set; }

        /// <summary>
        /// The three-digit business transaction code (Geschäftsvorfallcode) of :86:, e.g. "166".
        /// </summary>
        public string TransactionCode { get; private set; }

        public string BookingText { get; private set; }

        public string PrimaNota { get; private set; }

        public string[] PurposeLines { get; private set; }

        /// <summary>
        /// The other party's bank code or BIC.
        /// </summary>
        public string RemoteBankCode { get; private set; }

        /// <summary>
        /// The other party's account number or IBAN.
        /// </summary>
        public string RemoteAccountNumber { get; private set; }

        public string RemoteName { get; private set; }

        public string EndToEndId { get; private set; }

        public string MandateId { get; private set; }

        public string CreditorId { get; private set; }

        private void ParseTag61(string content)
        {
            var lines = content.Split('\n');
            var text = lines[0];
            var position = 6;
            ValueDate = ParseDate(text.Substring(0, 6));
            EntryDate = ValueDate;

            if (text.Length >= 10 && text.Skip(6).Take(4).All(char.IsDigit))
            {
                var month = int.Parse(text.Substring(6, 2), CultureInfo.InvariantCulture);
                var day = int.Parse(text.Substring(8, 2), CultureInfo.InvariantCulture);
                var year = ValueDate.Year;
                // A booking in late December for a value date in January (or the other way round)
                // belongs to the neighbouring year.
                if (month - ValueDate.Month > 6)
                    year--;
                else if (ValueDate.Month - month > 6)
                    year++;
                EntryDate = new DateTime(year, month, day);
                position = 10;
            }

            IsReversal = text[position] == 'R';
            if (IsReversal)
                position++;
            var debit = text[position] == 'D';
            position++;

            // An optional funds code (the third letter of the currency) stands before the amount.
            if (char.IsLetter(text[position]))
                position++;

            var start = position;
            while (position < text.Length && (char.IsDigit(text[position]) || text[position] == ','))
                position++;
            var amount = decimal.Parse(text.Substring(start, position - start).Replace(',', '.'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
            // D is a debit and RD the reversal of a debit, i.e. a credit.
            Amount = debit != IsReversal ? -amount : amount;

            TransactionTypeId = text.Length >= position + 4 ? text.Substring(position, 4) : text.Substring(position);
            position += TransactionTypeId.Length;

            var references = text.Substring(position);
            var separator = references.IndexOf("//", StringComparison.Ordinal);
            CustomerReference = separator < 0 ? references : references.Substring(0, separator);
            BankReference = separator < 0 ? null : references.Substring(separator + 2);
        }

        private void ParseTag86(string content)
        {
            // Structured: three digits, then the separator character that starts every subfield.
            if (content.Length < 4 || !content.Take(3).All(char.IsDigit) || char.IsLetterOrDigit(content[3]))
            {
                PurposeLines = content.Split('\n').Where(l => l.Length > 0).ToArray();
                return;
            }

            TransactionCode = content.Substring(0, 3);
            var separator = content[3];
            // The line breaks of the field are not part of the subfields' text.
            var text = content.Replace("\n", string.Empty);
            var purpose = new List<string>();
            var name = new StringBuilder();

            var position = 3;
            while (position < text.Length)
            {
                var next = position + 1;
                while (next < text.Length && !(text[next] == separator && next + 2 < text.Length && char.IsDigit(text[next + 1]) && char.IsDigit(text[next + 2])))
                    next++;

                if (position + 3 <= text.Length && char.IsDigit(text[position + 1]) && char.IsDigit(text[position + 2]))
                {
                    var code = int.Parse(text.Substring(position + 1, 2), CultureInfo.InvariantCulture);
                    var value = next > position + 3 ? text.Substring(position + 3, next - position - 3) : string.Empty;
                    if (code == 0)
                        BookingText = value;
                    else if (code == 10)
                        PrimaNota = value;
                    else if ((code >= 20 && code <= 29) || (code >= 60 && code <= 63))
                        purpose.Add(value);
                    else if (code == 30)
                        RemoteBankCode = value;
                    else if (code == 31)
                        RemoteAccountNumber = value;
                    else if (code == 32 || code == 33)
                        name.Append(value);
                }

                position = next;
            }

            PurposeLines = purpose.ToArray();
            RemoteName = name.Length == 0 ? null : name.ToString().Trim();
            ReadSepaKeywords(string.Concat(purpose));
        }

        private void ReadSepaKeywords(string purpose)
        {
            var found = SepaKeywords
                .Select(k => new { Keyword = k, Index = purpose.IndexOf(k, StringComparison.Ordinal) })
                .Where(k => k.Index >= 0)
                .OrderBy(k => k.Index)
                .ToList();

            for (var i = 0; i < found.Count; i++)
            {
                var start = found[i].Index + found[i].Keyword.Length;
                var end = i + 1 < found.Count ? found[i + 1].Index : purpose.Length;
                var value = purpose.Substring(start, Math.Max(0, end - start)).Trim();
                if (found[i].Keyword == "EREF+")
                    EndToEndId = value;
                else if (found[i].Keyword == "MREF+")
                    MandateId = value;
                else if (found[i].Keyword == "CRED+")
                    CreditorId = value;
            }
        }

        internal static DateTime ParseDate(string yymmdd)
        {
            var year = int.Parse(yymmdd.Substring(0, 2), CultureInfo.InvariantCulture);
            return new DateTime(year < 80 ? 2000 + year : 1900 + year,
                                int.Parse(yymmdd.Substring(2, 2), CultureInfo.InvariantCulture),
                                int.Parse(yymmdd.Substring(4, 2), CultureInfo.InvariantCulture));
        }
    }
}
