using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// A main account that is a bank account, with how its data is exchanged with the bank (see
    /// BankingType): its bank details, whether it is booked persistently (movements booked as real
    /// circles) or dynamically, and whether it is the client's default bank account. Its number
    /// and description are the bank account's, so banking accounts order by them.
    /// </summary>
    public abstract class BankingAccount : UserDeletableObject, IDefaultObject, INumberNameDescriptionObject
    {
        protected BankingAccount(IMainAccount account, bool persistentBooking, bool isDefault)
        {
            Account = account;
            PersistentBooking = persistentBooking;
            IsDefault = isDefault;
        }

        public IMainAccount Account { get; }

        public abstract string AccountNumber { get; }

        public abstract string Bank { get; }

        public abstract string BankCodeNumber { get; }

        public abstract BankingType BankingType { get; }

        public abstract string Bic { get; }

        public virtual IBankingContact Contact => null;

        public abstract string Iban { get; }

        public bool IsDefault { get; }

        /// <summary>
        /// Whether data can be exchanged with the bank through this account.
        /// </summary>
        public abstract bool IsUsable { get; }

        public abstract string Name { get; }

        public abstract string Owner { get; }

        public bool PersistentBooking { get; }

        string INumberNameDescriptionObject.Number => Account.Number;

        string INumberNameDescriptionObject.Description => Account.Description;

        /// <summary>
        /// The bank details as text, as they are stored.
        /// </summary>
        public abstract string ToData();

        public override string ToString()
        {
            return Account + " (" + (string.IsNullOrWhiteSpace(Iban) ? BankCodeNumber + "/" + AccountNumber : Iban) + ")";
        }
    }
}
