// Part of the Subsembly.FinTS stand-in written for this project (not the real library, which talks
// to a real bank): one booked entry of an account of the stand-in bank, which the statement
// download returns.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Subsembly.FinTS
{
    public sealed class FinStandInEntry
    {
        public FinStandInEntry(DateTime bookingDate, decimal amount, string remoteName, string remoteIban, string purpose)
        {
            BookingDate = bookingDate.Date;
            ValueDate = bookingDate.Date;
            Amount = amount;
            RemoteName = remoteName;
            RemoteIBAN = remoteIban;
            Purpose = purpose;
        }

        public DateTime BookingDate { get; set; }

        public DateTime ValueDate { get; set; }

        /// <summary>
        /// Signed: a debit is negative.
        /// </summary>
        public decimal Amount { get; set; }

        public string RemoteName { get; set; }

        public string RemoteIBAN { get; set; }

        public string RemoteBIC { get; set; }

        public string Purpose { get; set; }

        public string EndToEndId { get; set; }

        public string MandateId { get; set; }

        public string CreditorId { get; set; }

        /// <summary>
        /// The business transaction code; 166 (SEPA credit) for credits and 116 (SEPA transfer)
        /// for debits when not given.
        /// </summary>
        public string TransactionCode { get; set; }

        public string BookingText { get; set; }

        internal XElement ToXml()
        {
            return new XElement("Entry",
                new XAttribute("BookingDate", BookingDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XAttribute("ValueDate", ValueDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XAttribute("Amount", Amount.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("RemoteName", RemoteName ?? ""),
                new XAttribute("RemoteIBAN", RemoteIBAN ?? ""),
                new XAttribute("RemoteBIC", RemoteBIC ?? ""),
                new XAttribute("Purpose", Purpose ?? ""),
                new XAttribute("EndToEndId", EndToEndId ?? ""),
                new XAttribute("MandateId", MandateId ?? ""),
                new XAttribute("CreditorId", CreditorId ?? ""),
                new XAttribute("TransactionCode", TransactionCode ?? ""),
                new XAttribute("BookingText", BookingText ?? ""));
        }

        internal static FinStandInEntry FromXml(XElement element)
        {
            var bookingDate = DateTime.ParseExact((string)element.Attribute("BookingDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            var valueDate = FinAcct.Text(element, "ValueDate");
            return new FinStandInEntry(bookingDate, FinAcct.Amount(element, "Amount"), FinAcct.Text(element, "RemoteName"), FinAcct.Text(element, "RemoteIBAN"), FinAcct.Text(element, "Purpose"))
            {
                ValueDate = valueDate == null ? bookingDate : DateTime.ParseExact(valueDate, "yyyy-MM-dd", CultureInfo.InvariantCulture),
                RemoteBIC = FinAcct.Text(element, "RemoteBIC"),
                EndToEndId = FinAcct.Text(element, "EndToEndId"),
                MandateId = FinAcct.Text(element, "MandateId"),
                CreditorId = FinAcct.Text(element, "CreditorId"),
                TransactionCode = FinAcct.Text(element, "TransactionCode"),
                BookingText = FinAcct.Text(element, "BookingText")
            };
        }
    }
}
