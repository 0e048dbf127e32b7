using BellaZo.Base.Lib;
using Subsembly.FinTS;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// A bank account whose data is exchanged by FinTS through a banking contact: one of the
    /// accounts the contact reaches (its data names the account).
    /// </summary>
    public sealed class BankingAccountFinTs : BankingAccount
    {
        private readonly BankContactFinTs _account;
        private BankingContactFinTs _contact;

        public BankingAccountFinTs(IMainAccount account, bool persistentBooking, bool isDefault, BankingContactFinTs contact, string data)
            : base(account, persistentBooking, isDefault)
        {
            _contact = contact;
            _account = BankContactFinTs.FromData(data);
        }

        public override string AccountNumber => _account.Number;

        public override string Bank => _contact?.FinContact?.BankName ?? string.Empty;

        public override string BankCodeNumber => _account.BankCodeNumber;

        public override BankingType BankingType => BankingType.FinTs;

        public override string Bic => _account.Bic;

        public override IBankingContact Contact => _contact;

        public string Currency => _account.Currency;

        public FinAcct FinAccount => _account.FinAcct;

        public FinAcctTypeClass FinAccountTypeClass => _account.FinAccountTypeClass;

        public override string Iban => _account.Iban;

        public override bool IsUsable => _contact != null && !_contact.IsDeleted && _contact.FinContact != null;

        public override string Name => _contact?.Name ?? string.Empty;

        public override string Owner => _account.Owner;

        /// <summary>
        /// Has the account use another contact (e.g. the contact of the user's profile) for this
        /// session; the stored contact stays.
        /// </summary>
        public void SetIntermediateBankingContact(BankingContactFinTs contact)
        {
            _contact = contact;
        }

        public override string ToData()
        {
            return _account.ToData();
        }
    }
}
