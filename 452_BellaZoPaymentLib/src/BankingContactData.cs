using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// One version of the data of a banking contact.
    /// </summary>
    public abstract class BankingContactData : UserCreatedObject
    {
        protected BankingContactData(IBankingContact bankingContact)
        {
            BankingContact = bankingContact;
        }

        public IBankingContact BankingContact { get; }

        /// <summary>
        /// The data as text, as it is stored.
        /// </summary>
        public abstract string ToData();
    }
}
