// Stand-in for one account statement of a camt message, written for this project from its caller
// (305 hands the first statement to the own ProcessSepaCamtStatement, which checks the account and
// turns the entries into bank movements); not the real library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using static Subsembly.Sepa.SepaBankToCustomerStatement;

namespace Subsembly.Sepa
{
    public sealed class SepaStatement
    {
        internal SepaStatement(XElement statement)
        {
            Id = Value(statement, "Id");
            CreationDateTime = ParseDateTime(Value(statement, "CreDtTm"));
            AccountIBAN = Value(statement, "Acct/Id/IBAN");
            AccountNumber = Value(statement, "Acct/Id/Othr/Id");
            AccountCurrency = Value(statement, "Acct/Ccy");
            AccountOwnerName = Value(statement, "Acct/Ownr/Nm");
            AccountBIC = Value(statement, "Acct/Svcr/FinInstnId/BIC") ?? Value(statement, "Acct/Svcr/FinInstnId/BICFI");

            foreach (var balance in statement.Elements().Where(e => e.Name.LocalName == "Bal"))
            {
                var code = Value(balance, "Tp/CdOrPrtry/Cd");
                var amount = SignedAmount(balance);
                var date = ParseDateTime(Value(balance, "Dt/Dt") ?? Value(balance, "Dt/DtTm"));
                // Opening: booked opening (OPBD) or the previous closing (PRCD); closing: CLBD.
                if ((code == "OPBD" || code == "PRCD") && OpeningBalance == null)
                {
                    OpeningBalance = amount;
                    OpeningBalanceDate = date;
                }
                else if (code == "CLBD")
                {
                    ClosingBalance = amount;
                    ClosingBalanceDate = date;
                }
            }

            Entries = statement.Elements().Where(e => e.Name.LocalName == "Ntry").Select(e => new SepaStatementEntry(e)).ToList().AsReadOnly();
        }

        public string Id { get; }

        public DateTime? CreationDateTime { get; }

        public string AccountIBAN { get; }

        /// <summary>
        /// The account number where the statement names the account without IBAN.
        /// </summary>
        public string AccountNumber { get; }

        public string AccountCurrency { get; }

        public string AccountOwnerName { get; }

        public string AccountBIC { get; }

        public decimal? OpeningBalance { get; }

        public DateTime? OpeningBalanceDate { get; }

        public decimal? ClosingBalance { get; }

        public DateTime? ClosingBalanceDate { get; }

        public IList<SepaStatementEntry> Entries { get; }

        /// <summary>
        /// Amt with CdtDbtInd: a debit (DBIT) is negative.
        /// </summary>
        internal static decimal SignedAmount(XElement element)
        {
            var text = Value(element, "Amt");
            if (string.IsNullOrEmpty(text))
                return 0m;

            var amount = decimal.Parse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
            return Value(element, "CdtDbtInd") == "DBIT" ? -amount : amount;
        }

        /// <summary>
        /// An ISO date or date-time; the date-time is kept as written, without converting its offset.
        /// </summary>
        internal static DateTime? ParseDateTime(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            if (text.Length == 10)
                return DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);

            return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture).DateTime;
        }
    }
}
