// Stand-in for a bank parameter segment of FinTS (what the bank says about one kind of order),
// written for this project from its callers (306 asks the SEPA builders whether the bank offers an
// order, its minimal lead time in days and whether single booking is allowed); not the real
// library. The kinds are named by their FinTS segment codes: HKCCS single SEPA transfer, HKCSE
// postdated single transfer, HKDSE postdated single direct debit, HKDME postdated multiple direct
// debits.
using System.Globalization;
using System.Xml.Linq;

namespace Subsembly.FinTS
{
    public sealed class FinBankParamSegment
    {
        public FinBankParamSegment(string orderType, int minLeadTime, bool singleBookingAllowed)
        {
            OrderType = orderType;
            MinLeadTime = minLeadTime;
            SingleBookingAllowed = singleBookingAllowed;
        }

        public string OrderType { get; }

        /// <summary>
        /// Days between today and the earliest execution or collection date.
        /// </summary>
        public int MinLeadTime { get; }

        /// <summary>
        /// Multiple direct debits: whether the bank books each debit on its own when asked to.
        /// </summary>
        public bool SingleBookingAllowed { get; }

        internal XElement ToXml()
        {
            return new XElement("BankParam",
                new XAttribute("OrderType", OrderType),
                new XAttribute("MinLeadTime", MinLeadTime.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("SingleBookingAllowed", SingleBookingAllowed ? "true" : "false"));
        }

        internal static FinBankParamSegment FromXml(XElement element)
        {
            return new FinBankParamSegment(
                (string)element.Attribute("OrderType"),
                int.Parse(FinAcct.Text(element, "MinLeadTime") ?? "0", CultureInfo.InvariantCulture),
                FinAcct.Text(element, "SingleBookingAllowed") == "true");
        }
    }
}
