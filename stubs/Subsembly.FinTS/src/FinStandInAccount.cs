// Part of the Subsembly.FinTS stand-in written for this project (not the real library, which talks
// to a real bank): an account of the stand-in bank, the user id that reaches it, its balance before
// the first entry and its booked entries.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Subsembly.FinTS
{
    public sealed class FinStandInAccount
    {
        public FinStandInAccount(string userId, FinAcct account)
        {
            UserId = userId;
            Account = account;
        }

        /// <summary>
        /// The FinTS user id whose contact sees this account.
        /// </summary>
        public string UserId { get; set; }

        public FinAcct Account { get; }

        public decimal OpeningBalance { get; set; }

        public List<FinStandInEntry> Entries { get; } = new List<FinStandInEntry>();

        internal XElement ToXml()
        {
            var element = Account.ToXml();
            element.Add(new XAttribute("UserId", UserId ?? ""),
                        new XAttribute("OpeningBalance", OpeningBalance.ToString(CultureInfo.InvariantCulture)),
                        Entries.Select(e => e.ToXml()));
            return element;
        }

        internal static FinStandInAccount FromXml(XElement element)
        {
            var account = new FinStandInAccount(FinAcct.Text(element, "UserId"), FinAcct.FromXml(element))
            {
                OpeningBalance = FinAcct.Amount(element, "OpeningBalance")
            };
            account.Entries.AddRange(element.Elements("Entry").Select(FinStandInEntry.FromXml));
            return account;
        }
    }
}
