// Stand-in for Subsembly's FinTS bank contact (access), written for this project from its callers
// (318 creates, edits, synchronises, exports and imports contacts and rolls a failed
// synchronisation back through SaveXml/LoadXml; 306 hands it to the SEPA builders and the order
// script); not the real library. It holds the access data (bank code, user id, customer id) and what
// the last synchronisation with the stand-in bank brought: the bank's name, the accounts and the
// order parameters. Its XML form is this stand-in's own.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Subsembly.FinTS
{
    public sealed class FinContact
    {
        private readonly List<FinAcct> _accounts = new List<FinAcct>();
        private readonly List<FinBankParamSegment> _bankParams = new List<FinBankParamSegment>();

        public string BankCode { get; set; }

        public string UserId { get; set; }

        public string CustomerId { get; set; }

        /// <summary>
        /// The name the user gives the contact.
        /// </summary>
        public string ContactName { get; set; }

        public string BankName { get; internal set; }

        /// <summary>
        /// True when the last synchronisation with the bank succeeded.
        /// </summary>
        public bool IsSynchronised { get; internal set; }

        public IList<FinAcct> Accounts => _accounts.AsReadOnly();

        public IList<FinBankParamSegment> BankParams => _bankParams.AsReadOnly();

        /// <summary>
        /// The bank's parameters for one kind of order; null when the bank does not offer it.
        /// </summary>
        public FinBankParamSegment GetBankParamSegment(string orderType)
        {
            return _bankParams.FirstOrDefault(p => p.OrderType == orderType);
        }

        public string SaveXml() => ToXml().ToString(SaveOptions.DisableFormatting);

        public void LoadXml(string xml) => FromXml(XElement.Parse(xml));

        public void WriteXmlDocument(XmlTextWriter writer)
        {
            new XDocument(ToXml()).WriteTo(writer);
            writer.Flush();
        }

        public void ReadXmlDocument(XmlTextReader reader)
        {
            FromXml(XDocument.Load(reader).Root);
        }

        public override string ToString()
        {
            var name = string.IsNullOrWhiteSpace(ContactName) ? BankName ?? BankCode : ContactName;
            return name + " (" + UserId + ")";
        }

        /// <summary>
        /// Takes what the bank says on synchronisation.
        /// </summary>
        internal void SetBankData(string bankName, IEnumerable<FinAcct> accounts, IEnumerable<FinBankParamSegment> bankParams)
        {
            BankName = bankName;
            _accounts.Clear();
            _accounts.AddRange(accounts);
            _bankParams.Clear();
            _bankParams.AddRange(bankParams);
        }

        private XElement ToXml()
        {
            return new XElement("FinContact",
                new XAttribute("BankCode", BankCode ?? ""),
                new XAttribute("UserId", UserId ?? ""),
                new XAttribute("CustomerId", CustomerId ?? ""),
                new XAttribute("ContactName", ContactName ?? ""),
                new XAttribute("BankName", BankName ?? ""),
                new XAttribute("Synchronised", IsSynchronised ? "true" : "false"),
                _accounts.Select(a => a.ToXml()),
                _bankParams.Select(p => p.ToXml()));
        }

        private void FromXml(XElement element)
        {
            if (element == null || element.Name.LocalName != "FinContact")
                throw new XmlException("Die Datei enthält keinen FinTS-Bankkontakt.");

            BankCode = FinAcct.Text(element, "BankCode");
            UserId = FinAcct.Text(element, "UserId");
            CustomerId = FinAcct.Text(element, "CustomerId");
            ContactName = FinAcct.Text(element, "ContactName");
            IsSynchronised = FinAcct.Text(element, "Synchronised") == "true";
            SetBankData(FinAcct.Text(element, "BankName"),
                        element.Elements("Account").Select(FinAcct.FromXml).ToList(),
                        element.Elements("BankParam").Select(FinBankParamSegment.FromXml).ToList());
        }
    }
}
