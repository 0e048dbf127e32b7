/*
 * Fills in the missing accounts on each side of an accounting circle's rows by deducing each
 * account that the existing accounts leave with only one possible choice. For each row and side,
 * the missing types come from the first account's type set, limited to the types given to the
 * constructor. Extend is then run repeatedly. A missing type is filled when the branch rules of
 * all related existing accounts agree on one complementary account. If no existing account's type
 * has a rule with it, it is filled when the type has exactly one available account. Rule lookups
 * between types and the available accounts of each type are cached for the life of the instance.
 */
using System;
using System.Collections.Generic;
namespace BellaZo.Payroll.TransactionData
{
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    using System.Linq;
    public partial class AccountingCircleCompleter
    {
        /// <summary>
        /// Only types in this list are ever proposed as completions; other missing types are
        /// ignored.
        /// </summary>
        private readonly List<IAccountType> _accountTypesForCompletion = new List<IAccountType>();
        private readonly Dictionary<IAccountType, List<IAccount>> _cachedAvailbleAccounts = new Dictionary<IAccountType, List<IAccount>>();
        /// <summary>
        /// Caches whether two account types are linked by a rule, stored under both orders.
        /// </summary>
        private readonly HashGrid<IAccountType, IAccountType, bool> _restrictions = new HashGrid<IAccountType, IAccountType, bool>();
        public AccountingCircleCompleter(IEnumerable<IAccountType> accountTypes)
        {
            _accountTypesForCompletion.AddRange(accountTypes);
        }
        /// <summary>
        /// Completions are produced lazily, so each is added to its row before later ones are
        /// computed.
        /// </summary>
        public void Complete(AccountingCircle circle)
        {
            foreach (var completion in GetCompletions(circle))
            {
                completion.AccountingRow.Add(completion);
            }
        }
        public IEnumerable<AccountingRowAccount> GetCompletions(AccountingCircle circle)
        {
            return GetCompletions(circle, AccountingSide.Debit).Concat(GetCompletions(circle, AccountingSide.Credit));
        }
        /// <summary>
        /// Completion accounts are computed once per group from its first row and then paired with
        /// every row of that group.
        /// </summary>
        public IEnumerable<AccountingRowAccount> GetCompletions(AccountingCircle circle, AccountingSide side)
        {
            return (from pair in RowGroupsWithSameAccountCombination(circle, side)
                    select new { pair, completionAccounts = GetCompletionAccounts(pair.Value.First(), side).ToList() }).SelectMany(a => a.pair.Value, (a, row) => new { a, row }).SelectMany(a => a.a.completionAccounts,
				(a, account) => new AccountingRowAccount(a.row, account, side));
        }
        public IEnumerable<AccountingRowAccount> GetCompletions(AccountingCircleRow row, AccountingSide side)
        {
            return GetCompletionAccounts(row, side).Select(a => new AccountingRowAccount(row, a, side));
        }
        private static List<IAccount> CombinableAccounts(IAccount account, IAccountType accountType)
        {
            // Keeps the complementary account of each available branch rule only when it has the
            // requested type, with duplicates removed.
            return account.GetAvailableBranchRules().Where(r => r.GetComplementary(account).Type == accountType).Select(r => r.GetComplementary(account)).Distinct().ToList();
        }
        /// <summary>
        /// Runs one pass and reports whether any account was added. It appends the found accounts
        /// and removes their types from missingAccountTypes. Accounts found in a pass only help
        /// other types on the next call, which is why the caller loops.
        /// </summary>
        private bool Extend(List<IAccount> accounts, List<IAccountType> missingAccountTypes)
        {
            if (accounts.Count < 1 || missingAccountTypes.Count < 1)
            {
                return false;
            }
            var extendedAccounts = new List<IAccount>();
            // Types that no existing account has a rule with stay here and fall back to the type's
            // whole list of available accounts.
            var availableAccountTypes = new List<IAccountType>(missingAccountTypes);
            foreach (var missingAccountType in missingAccountTypes)
            {
                var availableAccounts = (List<IAccount>)null;
                foreach (var account in accounts.Where(RulesMustDefineCombinableAccountsOf(missingAccountType)))
                {
                    availableAccountTypes.Remove(missingAccountType);
                    var combinable = CombinableAccounts(account, missingAccountType);
                    if (availableAccounts == null)
                    {
                        availableAccounts = combinable;
                    }
                    else
                    {
                        // Intersects the candidates of every related account. An empty result
                        // stops the search and leaves the type unfilled, and because the type was
                        // already removed above, the fallback is not tried.
                        availableAccounts.RemoveAll(a => !combinable.Contains(a));
                    }
                    if (availableAccounts.Count < 1)
                    {
                        break;
                    }
                }
                if (availableAccounts != null && availableAccounts.Count == 1)
                {
                    extendedAccounts.Add(availableAccounts[0]);
                }
            }
            foreach (var availableAccountType in availableAccountTypes)
            {
                var availableAccounts = GetAvailableAccounts(availableAccountType);
                if (availableAccounts.Count == 1)
                {
                    extendedAccounts.Add(availableAccounts[0]);
                }
            }
            accounts.AddRange(extendedAccounts);
            extendedAccounts.ForEach(a => missingAccountTypes.Remove(a.Type));
            return extendedAccounts.Count > 0;
        }
        private static IEnumerable<IAccount> GetAccounts(AccountingCircleRow row, AccountingSide side)
        {
            return row.GetAccountingRowAccountsBySide(side).Select(ara => ara.Account).ToList();
        }
        private List<IAccount> GetAvailableAccounts(IAccountType accountType)
        {
            if (!_cachedAvailbleAccounts.TryGetValue(accountType, out var result))
            {
                result = accountType.GetAvailableAccounts().ToList();
                _cachedAvailbleAccounts.Add(accountType, result);
            }
            return result;
        }
        /// <summary>
        /// Needs at least one account on the side, since MissingAccountTypes calls First().
        /// Example: debit holds A of type T1, with set {T1,T2,T3}. A's rules give B1 and B2 for T2,
        /// so T2 waits. No account relates to T3, and its only available account C is added. If T3
        /// has a rule with T2, C then yields only B2, and {B1,B2} narrows to B2, so the result is
        /// {C,B2}.
        /// </summary>
        private IEnumerable<IAccount> GetCompletionAccounts(AccountingCircleRow row, AccountingSide side)
        {
            var accounts = row.GetAccountingRowAccountsBySide(side).Select(ara => ara.Account).ToList();
			var result = new List<IAccount>(accounts);
            var missingAccountTypes = MissingAccountTypes(accounts).ToList();
			while (Extend(result, missingAccountTypes))
            {
            }
			// Only the added accounts are returned, not those already on the row.
			return result.Except(accounts).ToList();
        }
        private bool AnAccountTypeRuleExistsBetween(IAccountType type1, IAccountType type2)
        {
            if (_restrictions.ContainsKey(type1, type2))
            {
                return _restrictions[type1, type2];
            }
            // The answer taken from type1's rule types is stored for both orders, so a later
            // lookup of (type2, type1) reuses it.
            var result = type1.GetRuleAccountTypes().Contains(type2);
            _restrictions[type1, type2] = result;
            _restrictions[type2, type1] = result;
            return result;
        }
        private IEnumerable<IAccountType> MissingAccountTypes(IEnumerable<IAccount> usedAccounts)
        {
            return usedAccounts.First().Type.GetSet().Except(usedAccounts.Select(a => a.Type)).Intersect(_accountTypesForCompletion);
        }
        private Func<IAccount, bool> RulesMustDefineCombinableAccountsOf(IAccountType accountType)
        {
            // Used as the filter in Extend to pick the existing accounts whose type has a rule
            // with the missing type.
            return a => AnAccountTypeRuleExistsBetween(a.Type, accountType);
        }
    }
}
