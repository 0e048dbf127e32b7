/*
 * Gathers balances into a dictionary keyed by string, and each subclass decides in AddBalance how
 * a balance is stored or merged. AddRange checks its input and then feeds the balances one by one
 * into AddBalance. The static helpers build keys from a balance's assessment, its progression date
 * range and its accounts. GetBalances returns the dictionary's current values.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public abstract class BalanceAccumulator<TBalance> where TBalance : Balance
    {
        /// <summary>
        /// Filled only through the subclass's AddBalance. The key is usually one built by the
        /// static Create*Key helpers.
        /// </summary>
        protected readonly Dictionary<string, TBalance> Balances = new Dictionary<string, TBalance>();

        public abstract void AddBalance(TBalance balance);

        public void AddRange(IEnumerable<TBalance> balances)
        {
            Condition.ArgumentIsNotNull(balances, nameof(balances));
            Condition.ArgumentsAreNotNull(balances, nameof(balances));

            foreach (var balance in balances)
            {
                AddBalance(balance);
            }
        }

        protected static string CreateAccountsKey(Balance balance)
        {
            return balance.Accounts.Cast<IIdObject>().CreateKey();
        }

        protected static string CreateBaseKey(Balance balance)
        {
            return balance.Assessment.CreateKey();
        }

        protected static string CreateDateKey(Balance balance)
        {
            // Formats with ToShortDateString, so the key text depends on the current culture's
            // short date format.
            return balance.BeginProgression.ToShortDateString() + "-" + balance.EndProgression.ToShortDateString();
        }

        protected static string CreateKey(Balance balance)
        {
            // Joins the base, date and accounts keys with hyphens, so balances with the same
            // assessment, progression dates and accounts produce the same key.
            return CreateBaseKey(balance) + "-" + CreateDateKey(balance) + "-" + CreateAccountsKey(balance);
        }

        public IEnumerable<TBalance> GetBalances()
        {
            return Balances.Values;
        }
    }
}
