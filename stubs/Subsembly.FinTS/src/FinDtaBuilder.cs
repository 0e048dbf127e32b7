// Stand-in for Subsembly's DTAZV file builder, written for this project from its caller (305
// DtazvBuilder: one Q record, a T record per foreign transfer, the Z record, then ToBytes written
// to the file, with TotalValue and TotalCount shown on the cover sheet); not the real library.
// The records follow the published DTAZV layout of the Deutsche Bundesbank (DFÜ-Abkommen,
// Anlage 3): Q and Z records of 256 bytes, T records of 768 bytes, upper-case text, T records
// written as EU standard transfers (payment kind 13, shared charges).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Subsembly.Swift;

namespace Subsembly.FinTS
{
    public sealed class FinDtaBuilder
    {
        private readonly StringBuilder _records = new StringBuilder();
        private FinAcct _account;
        private long _sumOfWholeAmounts;
        private bool _closed;

        /// <param name="fileFormat">1: DTAZV, the only format this stand-in writes.</param>
        /// <param name="year">The year the file belongs to; the records carry their own dates.</param>
        /// <param name="reportToAuthority">Q record: whether the bank passes the reports on to the Bundesbank.</param>
        public FinDtaBuilder(int fileFormat, int year, bool reportToAuthority)
        {
            if (fileFormat != 1)
                throw new NotSupportedException("Geschrieben wird nur DTAZV (1), nicht " + fileFormat + ".");

            Year = year;
            ReportToAuthority = reportToAuthority;
        }

        public int Year { get; }

        public bool ReportToAuthority { get; }

        /// <summary>
        /// The sum of the transfers' amounts.
        /// </summary>
        public decimal TotalValue { get; private set; }

        /// <summary>
        /// The number of T records.
        /// </summary>
        public int TotalCount { get; private set; }

        /// <summary>
        /// The file's header: the ordering account and party, the creation date, the day's running
        /// number of the file and the execution date.
        /// </summary>
        public void AppendRecordQ(FinAcct account, SwiftTextLines orderingParty, DateTime creationDate, int dailyNumber, DateTime executionDate)
        {
            if (_account != null)
                throw new InvalidOperationException("Der Q-Satz ist schon geschrieben.");
            _account = account ?? throw new ArgumentNullException(nameof(account));

            var record = new StringBuilder(256);
            record.Append("0256Q");
            record.Append(Numeric(BankCode(account), 8));
            record.Append(Numeric(account.AcctNo, 10));
            record.Append(Lines(orderingParty, 4));
            record.Append(Date(creationDate));
            record.Append(Numeric((dailyNumber % 100).ToString(CultureInfo.InvariantCulture), 2));
            record.Append(Date(executionDate));
            record.Append(ReportToAuthority ? "J" : "N");
            record.Append("00");
            record.Append(Numeric(BankCode(account), 8));
            record.Append(' ', 68);
            Add(record, 256);
        }

        /// <summary>
        /// One transfer to a payee abroad.
        /// </summary>
        public void AppendRecordT(FinIntRemitt remittance, DateTime executionDate)
        {
            if (_account == null || _closed)
                throw new InvalidOperationException("Ein T-Satz steht zwischen Q-Satz und Z-Satz.");
            if (remittance == null)
                throw new ArgumentNullException(nameof(remittance));

            var whole = decimal.Truncate(remittance.Amount);
            var cents = (int)((remittance.Amount - whole) * 100m);

            var record = new StringBuilder(768);
            record.Append("0768T");
            record.Append(Numeric(BankCode(_account), 8));
            record.Append(Alpha(_account.Currency ?? "EUR", 3));
            record.Append(Numeric(_account.AcctNo, 10));
            record.Append(Date(executionDate));
            record.Append('0', 8);                                   // bank code of the charges account
            record.Append(' ', 3);                                   // currency of the charges account
            record.Append('0', 10);                                  // charges account
            record.Append(Alpha(remittance.PayeeBIC, 11));
            record.Append(Alpha(remittance.PayeeCountry, 3));        // country of the payee's bank
            record.Append(' ', 4 * 35);                              // payee's bank by address (not with a BIC)
            record.Append(Alpha(remittance.PayeeCountry, 3));
            record.Append(Lines(remittance.Payee, 4));
            record.Append(' ', 2 * 35);                              // instructions to the bank
            record.Append(Alpha("/" + remittance.PayeeIBAN, 35));
            record.Append(Alpha(remittance.Currency, 3));
            record.Append(Numeric(whole.ToString(CultureInfo.InvariantCulture), 14));
            record.Append(Numeric(cents.ToString(CultureInfo.InvariantCulture), 2)).Append('0');
            record.Append(Lines(remittance.Purpose, 4));
            record.Append('0', 4 * 2);                               // instruction keys
            record.Append(' ', 25);
            record.Append("00");                                     // charges shared
            record.Append("13");                                     // EU standard transfer
            record.Append(' ', 27);
            record.Append(' ', 35);
            record.Append('0');                                      // report key
            record.Append(' ', 51);
            record.Append("00");
            Add(record, 768);

            TotalValue += remittance.Amount;
            TotalCount++;
            _sumOfWholeAmounts += (long)whole;
        }

        /// <summary>
        /// The file's end: the sum of the amounts' whole units and the number of T records.
        /// </summary>
        public void AppendRecordZ()
        {
            if (_account == null)
                throw new InvalidOperationException("Der Z-Satz folgt auf den Q-Satz.");

            var record = new StringBuilder(256);
            record.Append("0256Z");
            record.Append(Numeric(_sumOfWholeAmounts.ToString(CultureInfo.InvariantCulture), 15));
            record.Append(Numeric(TotalCount.ToString(CultureInfo.InvariantCulture), 15));
            record.Append(' ', 221);
            Add(record, 256);
            _closed = true;
        }

        /// <summary>
        /// The records written so far, one byte a character.
        /// </summary>
        public byte[] ToBytes() => Encoding.ASCII.GetBytes(_records.ToString());

        private void Add(StringBuilder record, int length)
        {
            if (record.Length != length)
                throw new InvalidOperationException($"Interner Fehler: Satzlänge {record.Length} statt {length}.");
            _records.Append(record);
        }

        private static string BankCode(FinAcct account)
        {
            if (!string.IsNullOrEmpty(account.BankCode))
                return account.BankCode;
            return account.IBAN != null && account.IBAN.StartsWith("DE") && account.IBAN.Length == 22 ? account.IBAN.Substring(4, 8) : null;
        }

        private static string Date(DateTime date) => date.ToString("yyMMdd", CultureInfo.InvariantCulture);

        private static string Numeric(string digits, int length)
        {
            digits = new string((digits ?? string.Empty).Where(char.IsDigit).ToArray());
            return digits.Length > length ? digits.Substring(digits.Length - length) : digits.PadLeft(length, '0');
        }

        private static string Lines(SwiftTextLines lines, int count)
        {
            var text = new StringBuilder(count * 35);
            for (var i = 0; i < count; i++)
                text.Append(Alpha(lines != null && i < lines.Lines.Length ? lines.Lines[i] : null, 35));
            return text.ToString();
        }

        /// <summary>
        /// Upper case in the DTAZV character set: umlauts written out (Ä as AE), accents dropped,
        /// other characters as spaces; cut or filled with spaces to the field's length.
        /// </summary>
        private static string Alpha(string text, int length)
        {
            var result = new StringBuilder(length);
            foreach (var c in (text ?? string.Empty).ToUpperInvariant())
            {
                if (c == 'Ä') result.Append("AE");
                else if (c == 'Ö') result.Append("OE");
                else if (c == 'Ü') result.Append("UE");
                else if (c == 'ß') result.Append("SS");
                else
                {
                    var plain = c.ToString().Normalize(NormalizationForm.FormD)[0];
                    result.Append((plain >= 'A' && plain <= 'Z') || (plain >= '0' && plain <= '9') || " .,&-/+*$%".IndexOf(plain) >= 0 ? plain : ' ');
                }
            }

            var value = result.ToString();
            return value.Length > length ? value.Substring(0, length) : value.PadRight(length);
        }
    }
}
