/*
 * Holds the identifying data of a bank account exchanged by files in read-only fields and converts
 * it to and from a single XML element. ToData writes every field as an attribute, and FromData
 * parses such an element back through the constructor, so a stored account comes back with the
 * same values.
 */
using System.Xml.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// A bank account whose data is exchanged by files: payments are written as SEPA XML, DTA or
    /// DTAZV files, statements are read from MT940 or camt.053 files. The SEPA data format (e.g.
    /// "3.3") chooses the pain versions written.
    /// </summary>
    public sealed class BankingAccountDta : BankingAccount
    {
        private readonly string _accountNumber;
        private readonly string _bank;
        private readonly string _bankCodeNumber;
        private readonly string _bic;
        private readonly string _iban;
        private readonly string _owner;

        /// <summary>
        /// Any text argument may be null and is stored as an empty string. The properties therefore
        /// never return null, and ToData never passes a null value to an XAttribute, which would
        /// throw.
        /// </summary>
        public BankingAccountDta(IMainAccount account, bool persistentBooking, bool isDefault, string name, string owner, string bankCodeNumber, string accountNumber, string bank, string iban, string bic, string sepaDataFormat)
            : base(account, persistentBooking, isDefault)
        {
            BankContactName = name ?? string.Empty;
            _owner = owner ?? string.Empty;
            _bankCodeNumber = bankCodeNumber ?? string.Empty;
            _accountNumber = accountNumber ?? string.Empty;
            _bank = bank ?? string.Empty;
            _iban = iban ?? string.Empty;
            _bic = bic ?? string.Empty;
            SepaDataFormat = sepaDataFormat ?? string.Empty;
        }

        public override string AccountNumber => _accountNumber;

        public override string Bank => _bank;

        public override string BankCodeNumber => _bankCodeNumber;

        public string BankContactName { get; }

        public override BankingType BankingType => BankingType.Dta;

        public override string Bic => _bic;

        public override string Iban => _iban;

        /// <summary>
        /// No check is made here: the account counts as usable whatever its fields hold, even when
        /// all of them are empty.
        /// </summary>
        public override bool IsUsable => true;

        /// <summary>
        /// The account's name is the bank contact name, which is passed first to the constructor
        /// and stored as the Name attribute.
        /// </summary>
        public override string Name => BankContactName;

        public override string Owner => _owner;

        public string SepaDataFormat { get; }

        /// <summary>
        /// The account read back from its stored data.
        /// </summary>
        public static BankingAccountDta FromData(IMainAccount account, bool persistentBooking, bool isDefault, string data)
        {
            // XElement.Parse throws an XmlException on malformed data, and the root element's name
            // is not checked. A missing attribute casts to null, which the constructor then turns
            // into an empty string.
            var element = XElement.Parse(data);
            return new BankingAccountDta(account, persistentBooking, isDefault,
                (string)element.Attribute("Name"),
                (string)element.Attribute("Owner"),
                (string)element.Attribute("BankCodeNumber"),
                (string)element.Attribute("AccountNumber"),
                (string)element.Attribute("Bank"),
                (string)element.Attribute("Iban"),
                (string)element.Attribute("Bic"),
                (string)element.Attribute("SepaDataFormat"));
        }

        public override string ToData()
        {
            // The attribute names must stay equal to the ones FromData reads, or that field would
            // come back empty. DisableFormatting keeps the stored data on one line.
            return new XElement("BankingAccountDta",
                new XAttribute("Name", BankContactName),
                new XAttribute("Owner", _owner),
                new XAttribute("BankCodeNumber", _bankCodeNumber),
                new XAttribute("AccountNumber", _accountNumber),
                new XAttribute("Bank", _bank),
                new XAttribute("Iban", _iban),
                new XAttribute("Bic", _bic),
                new XAttribute("SepaDataFormat", SepaDataFormat)).ToString(SaveOptions.DisableFormatting);
        }
    }
}
