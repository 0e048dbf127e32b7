// Part of the Subsembly.FinTS stand-in written for this project (not the real library, which talks
// to real banks over the network): the bank a FinDialog "connects" to, in-process on this machine.
// All stand-in banks are kept in one XML file (StoreFile), which a test or a person fills through
// this class: each bank with its bank code, name and BIC, the orders it offers with their lead
// times, its accounts (reached by a FinTS user id) with their booked entries, further payee names
// for the verification of payee, and the orders it has accepted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Subsembly.FinTS
{
    public sealed class FinStandInBank
    {
        private static string _storeFile;

        public FinStandInBank(string bankCode, string bankName, string bic)
        {
            BankCode = bankCode;
            BankName = bankName;
            BIC = bic;
            // Unless set otherwise, the bank offers the four SEPA orders the callers use, postdated
            // ones and direct debits from the next day on, with single booking of multiple debits.
            Params.Add(new FinBankParamSegment("HKCCS", 0, false));
            Params.Add(new FinBankParamSegment("HKCSE", 1, false));
            Params.Add(new FinBankParamSegment("HKDSE", 1, false));
            Params.Add(new FinBankParamSegment("HKDME", 1, true));
        }

        /// <summary>
        /// The file of the stand-in banks: the environment variable SUBSEMBLY_FINTS_STANDIN_BANKS
        /// when set, else Subsembly.FinTS/StandInBanks.xml in the user's local application data.
        /// </summary>
        public static string StoreFile
        {
            get
            {
                return _storeFile
                       ?? Environment.GetEnvironmentVariable("SUBSEMBLY_FINTS_STANDIN_BANKS")
                       ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Subsembly.FinTS", "StandInBanks.xml");
            }
            set
            {
                _storeFile = value;
            }
        }

        public string BankCode { get; }

        public string BankName { get; set; }

        public string BIC { get; set; }

        public List<FinBankParamSegment> Params { get; } = new List<FinBankParamSegment>();

        public List<FinStandInAccount> Accounts { get; } = new List<FinStandInAccount>();

        /// <summary>
        /// Names of account holders at other banks, by IBAN, for the verification of payee.
        /// </summary>
        public Dictionary<string, string> Payees { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public List<FinStandInOrder> Orders { get; } = new List<FinStandInOrder>();

        /// <summary>
        /// All banks of the store file; none when it does not exist.
        /// </summary>
        public static List<FinStandInBank> LoadAll()
        {
            if (!File.Exists(StoreFile))
                return new List<FinStandInBank>();

            return XDocument.Load(StoreFile).Root.Elements("Bank").Select(FromXml).ToList();
        }

        public static void SaveAll(IEnumerable<FinStandInBank> banks)
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(StoreFile));
            Directory.CreateDirectory(directory);
            new XDocument(new XElement("StandInBanks", banks.Select(b => b.ToXml()))).Save(StoreFile);
        }

        /// <summary>
        /// The holder's name for an IBAN: of an account of the bank or a payee it knows; null when
        /// it knows none.
        /// </summary>
        public string GetHolderName(string iban)
        {
            var account = Accounts.FirstOrDefault(a => string.Equals(a.Account.IBAN, iban, StringComparison.OrdinalIgnoreCase));
            if (account != null)
                return account.Account.HolderName;

            return Payees.TryGetValue(iban ?? string.Empty, out var name) ? name : null;
        }

        private XElement ToXml()
        {
            return new XElement("Bank",
                new XAttribute("BankCode", BankCode ?? ""),
                new XAttribute("BankName", BankName ?? ""),
                new XAttribute("BIC", BIC ?? ""),
                Params.Select(p => p.ToXml()),
                Accounts.Select(a => a.ToXml()),
                Payees.Select(p => new XElement("Payee", new XAttribute("IBAN", p.Key), new XAttribute("Name", p.Value))),
                Orders.Select(o => o.ToXml()));
        }

        private static FinStandInBank FromXml(XElement element)
        {
            var bank = new FinStandInBank(FinAcct.Text(element, "BankCode"), FinAcct.Text(element, "BankName"), FinAcct.Text(element, "BIC"));
            // The file holds the orders offered as they were saved, none included.
            bank.Params.Clear();
            bank.Params.AddRange(element.Elements("BankParam").Select(FinBankParamSegment.FromXml));

            bank.Accounts.AddRange(element.Elements("Account").Select(FinStandInAccount.FromXml));
            foreach (var payee in element.Elements("Payee"))
                bank.Payees[(string)payee.Attribute("IBAN")] = (string)payee.Attribute("Name");
            bank.Orders.AddRange(element.Elements("Order").Select(FinStandInOrder.FromXml));
            return bank;
        }
    }
}
