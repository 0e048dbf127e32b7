using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The record of one exchange with the bank: the content of a file read (with its name and MD5
    /// hash) or the messages of a FinTS dialog, with the banking account and contact.
    /// </summary>
    public sealed class TransferProtocol : UserCreatedObject
    {
        public TransferProtocol(string content, string fileName, string md5, BankingAccount bankingAccount)
        {
            BankingType = BankingType.Dta;
            TransferInformation = content ?? string.Empty;
            FileInformation = fileName ?? string.Empty;
            Hash = md5 ?? string.Empty;
            BankingAccount = bankingAccount;
            BankingContact = bankingAccount?.Contact;
        }

        public TransferProtocol(string transferInformation, BankingAccountFinTs bankingAccount, BankingContactFinTs bankingContact)
        {
            BankingType = BankingType.FinTs;
            TransferInformation = transferInformation ?? string.Empty;
            FileInformation = string.Empty;
            Hash = string.Empty;
            BankingAccount = bankingAccount;
            BankingContact = bankingContact;
        }

        public BankingAccount BankingAccount { get; }

        public IBankingContact BankingContact { get; }

        public BankingType BankingType { get; }

        public string FileInformation { get; }

        public string Hash { get; }

        public string TransferInformation { get; }
    }
}
