using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using Subsembly.FinTS;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// A client's FinTS access to a bank; its current data version holds the FinTS contact.
    /// </summary>
    public sealed class BankingContactFinTs : UserDeletableObject, IBankingContact
    {
        private readonly List<BankingContactData> _data = new List<BankingContactData>();

        public BankingContactFinTs(IMandatoryClient mandatoryClient)
        {
            MandatoryClient = mandatoryClient;
        }

        public BankingContactData Current => _data.LastOrDefault();

        public FinContact FinContact => (Current as BankingContactFinTsData)?.FinContact;

        public IMandatoryClient MandatoryClient { get; }

        public string Name => FinContact == null ? string.Empty : string.IsNullOrWhiteSpace(FinContact.ContactName) ? FinContact.ToString() : FinContact.ContactName;

        public void Add(BankingContactData data)
        {
            if (!_data.Contains(data))
            {
                _data.Add(data);
            }
        }

        /// <summary>
        /// The accounts the contact reaches, as its last synchronisation brought them.
        /// </summary>
        public BankContactFinTs[] GetSupportedAccounts()
        {
            return FinContact == null ? new BankContactFinTs[0] : FinContact.Accounts.Select(a => new BankContactFinTs(a)).ToArray();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
