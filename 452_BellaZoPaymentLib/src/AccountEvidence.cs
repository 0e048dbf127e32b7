using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// How far a bank movement speaks for a main account (and one of its open items), rated from 0
    /// (nothing) to 100: the other party's account is one of the contact's bank contacts (40), its
    /// name is the account's or the contact's (20), the open item's number stands in the purpose
    /// (30), the open item's balance is the movement's amount (10).
    /// </summary>
    public sealed class AccountEvidence : ICloneable
    {
        private readonly Contact _contact;
        private SimpleBalance _balance;

        public AccountEvidence(BankMovement movement, IMainAccount mainAccount, Contact contact)
        {
            Movement = movement;
            MainAccount = mainAccount;
            _contact = contact;
        }

        /// <summary>
        /// The balance of one of the account's open items; setting it takes its open item.
        /// </summary>
        public SimpleBalance Balance
        {
            set
            {
                _balance = value;
                OpenItem = value?.Account as IOpenItemAccount ?? OpenItem;
            }
        }

        public IMainAccount MainAccount { get; }

        public BankMovement Movement { get; }

        public IOpenItemAccount OpenItem { get; set; }

        public decimal Rating
        {
            get
            {
                var rating = 0m;
                if (IsContactsBankAccount())
                {
                    rating += 40m;
                }
                if (IsNamed())
                {
                    rating += 20m;
                }
                if (OpenItem != null && !string.IsNullOrWhiteSpace(OpenItem.Number) && Contains(Movement.Purpose, OpenItem.Number))
                {
                    rating += 30m;
                }
                if (_balance != null && _balance.Amount != 0m && Math.Abs(_balance.Amount) == Math.Abs(Movement.Amount))
                {
                    rating += 10m;
                }
                return rating;
            }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        private static bool Contains(string text, string part)
        {
            return (text ?? string.Empty).IndexOf(part.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private bool IsContactsBankAccount()
        {
            var number = Normalize(Movement.CorrespondentBankAccountNumber);
            if (_contact == null || number.Length == 0)
            {
                return false;
            }
            return _contact.BankContacts.Any(b => Normalize(b.Iban) == number
                || (Normalize(b.Number).TrimStart('0') == number.TrimStart('0') && Normalize(b.BankCodeNumber) == Normalize(Movement.CorrespondentSortCode)));
        }

        private bool IsNamed()
        {
            var words = Words(Movement.CorrespondentName);
            if (words.Count == 0)
            {
                return false;
            }
            return new[] { MainAccount?.Name, _contact?.Name, _contact?.NameTypeIndependent }
                .Where(n => !string.IsNullOrWhiteSpace(n))
                .Any(n => Words(n).Any(words.Contains));
        }

        private static string Normalize(string text)
        {
            return (text ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
        }

        /// <summary>
        /// The words of a name of at least three letters, upper case.
        /// </summary>
        private static HashSet<string> Words(string name)
        {
            return new HashSet<string>((name ?? string.Empty).ToUpperInvariant()
                .Split(new[] { ' ', ',', '.', '-', '/', '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(w => w.Length >= 3));
        }
    }
}
