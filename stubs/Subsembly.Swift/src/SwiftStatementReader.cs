// Stand-in for Subsembly's MT940 statement reader, written for this project from its caller (305
// GetBankMovementsFromMt940: ReadField until EOF; at the account field it checks the account, at
// each statement line it takes StatementLine and RunningBalance.DecValue); not the real library.
// Each ReadField call reads on to the next point the caller acts on: a statement's account field
// (:25:), a complete statement line (:61: with its :86:), or the end. The other fields are taken in
// on the way: the opening balance (:60F:/:60M:) starts the running balance, and each line adds its
// amount to it, so it holds the balance after that line.
using System;
using System.Globalization;

namespace Subsembly.Swift
{
    public sealed class SwiftStatementReader
    {
        private readonly SwiftReader _reader;
        private string _currency;

        /// <summary>
        /// A reader for MT940 (account statement) or MT942 (interim report) text.
        /// </summary>
        public SwiftStatementReader(SwiftReader reader, int messageType)
        {
            if (messageType != 940 && messageType != 942)
                throw new ArgumentException("Gelesen werden MT940 und MT942, nicht MT" + messageType + ".", nameof(messageType));

            _reader = reader ?? throw new ArgumentNullException(nameof(reader));
            MessageType = messageType;
        }

        public int MessageType { get; }

        public SwiftStatementReaderState State { get; private set; } = SwiftStatementReaderState.Initial;

        /// <summary>
        /// The field of the current state: the account field (:25:) or the statement line (:61:).
        /// </summary>
        public SwiftField Field { get; private set; }

        public SwiftStatementLine StatementLine { get; private set; }

        /// <summary>
        /// The statement's balance after the current line (the opening balance before the first).
        /// </summary>
        public SwiftBalance RunningBalance { get; private set; }

        public void ReadField()
        {
            StatementLine = null;

            SwiftField field;
            while ((field = _reader.ReadField()) != null)
            {
                switch (field.Tag)
                {
                    case "20":
                        // A new statement: its balance starts anew.
                        RunningBalance = null;
                        break;
                    case "25":
                        Field = field;
                        State = SwiftStatementReaderState.ReadingTag61;
                        return;
                    case "60F":
                    case "60M":
                        RunningBalance = ParseBalance(field.Content);
                        _currency = RunningBalance.Currency;
                        break;
                    case "34F":
                        // MT942 names its currency in the floor limit: "EUR0," or "EURD0,".
                        if (field.Content.Length >= 3)
                            _currency = field.Content.Substring(0, 3);
                        break;
                    case "61":
                        var next = _reader.PeekField();
                        var details = next != null && next.Tag == "86" ? _reader.ReadField().Content : null;
                        Field = field;
                        StatementLine = new SwiftStatementLine(field.Content, details, _currency);
                        RunningBalance = new SwiftBalance((RunningBalance?.DecValue ?? 0m) + StatementLine.Amount, StatementLine.EntryDate, _currency);
                        State = SwiftStatementReaderState.ReadStructuredMessage;
                        return;
                }
            }

            Field = null;
            State = SwiftStatementReaderState.EOF;
        }

        /// <summary>
        /// "C230105EUR1234,56": credit or debit, date, currency, amount.
        /// </summary>
        private static SwiftBalance ParseBalance(string content)
        {
            var amount = decimal.Parse(content.Substring(10).Trim().Replace(',', '.'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
            return new SwiftBalance(content[0] == 'D' ? -amount : amount, SwiftStatementLine.ParseDate(content.Substring(1, 6)), content.Substring(7, 3));
        }
    }
}
