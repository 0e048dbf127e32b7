using Subsembly.FinTS;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// A version of a FinTS contact: the FinTS contact (access data, accounts, bank parameters),
    /// stored as its XML.
    /// </summary>
    public sealed class BankingContactFinTsData : BankingContactData
    {
        public BankingContactFinTsData(BankingContactFinTs bankingContact, FinContact finContact)
            : base(bankingContact)
        {
            FinContact = finContact;
        }

        public FinContact FinContact { get; }

        public override string ToData()
        {
            return FinContact.SaveXml();
        }
    }
}
