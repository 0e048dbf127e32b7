using BellaZo.Base.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Creates the objects of a banking type from their stored values.
    /// </summary>
    public static class BankingTypeExtension
    {
        /// <summary>
        /// The banking account of the type; null for a type without accounts.
        /// </summary>
        public static BankingAccount Create(this BankingType bankingType, IMainAccount account, bool persistentBooking, bool isDefault, IBankingContact contact, string data)
        {
            switch (bankingType)
            {
                case BankingType.Dta:
                    return BankingAccountDta.FromData(account, persistentBooking, isDefault, data);
                case BankingType.FinTs:
                    return new BankingAccountFinTs(account, persistentBooking, isDefault, (BankingContactFinTs)contact, data);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The transfer protocol of the type; null for a type without protocols.
        /// </summary>
        public static TransferProtocol Create(this BankingType bankingType, string transferInformation, string fileInformation, string hash, BankingAccount bankingAccount, IBankingContact contact)
        {
            switch (bankingType)
            {
                case BankingType.Dta:
                    return new TransferProtocol(transferInformation, fileInformation, hash, bankingAccount);
                case BankingType.FinTs:
                    return new TransferProtocol(transferInformation, (BankingAccountFinTs)bankingAccount, (BankingContactFinTs)contact);
                default:
                    return null;
            }
        }
    }
}
