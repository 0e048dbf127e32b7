// Part of the Subsembly.FinTS stand-in written for this project (not the real library, which talks
// to a real bank): an order the stand-in bank accepted and keeps, with the SEPA document it got.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Subsembly.FinTS
{
    public sealed class FinStandInOrder
    {
        public FinStandInOrder(DateTime received, string userId, string orderType, string accountIban, string document)
        {
            Received = received;
            UserId = userId;
            OrderType = orderType;
            AccountIBAN = accountIban;
            Document = document;
        }

        public DateTime Received { get; }

        public string UserId { get; }

        public string OrderType { get; }

        public string AccountIBAN { get; }

        /// <summary>
        /// The pain.001 or pain.008 XML of the order.
        /// </summary>
        public string Document { get; }

        internal XElement ToXml()
        {
            return new XElement("Order",
                new XAttribute("Received", Received.ToString("s", CultureInfo.InvariantCulture)),
                new XAttribute("UserId", UserId ?? ""),
                new XAttribute("OrderType", OrderType ?? ""),
                new XAttribute("AccountIBAN", AccountIBAN ?? ""),
                new XCData(Document));
        }

        internal static FinStandInOrder FromXml(XElement element)
        {
            return new FinStandInOrder(DateTime.Parse((string)element.Attribute("Received"), CultureInfo.InvariantCulture),
                                       FinAcct.Text(element, "UserId"),
                                       FinAcct.Text(element, "OrderType"),
                                       FinAcct.Text(element, "AccountIBAN"),
                                       element.Value);
        }
    }
}
