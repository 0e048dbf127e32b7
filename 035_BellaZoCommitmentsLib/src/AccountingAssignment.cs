/*
 * Records which account, or which account type, an owner object is assigned to for accounting, and
 * picks the assignments that currently count. TakeLatest reduces a history of assignments to the
 * newest non-split main-account one, possibly the newest split, and the newest for each internal
 * account type. GetPathOptions walks split and branch rules outward from a path of accounts,
 * rejecting rule accounts that conflict with the path's double-degree accounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Lib
{
    public class AccountingAssignment<T> : UserCreatedObject, IComparable<AccountingAssignment<T>>
    {
        public AccountingAssignment(T parent, IAccount account, string accountingText)
        {
            if (parent == null) throw new ArgumentNullException(nameof(parent));
            if (account == null) throw new ArgumentNullException(nameof(account));

            Parent = parent;
            Account = account;
            AccountingText = accountingText;
            AccountType = account.Type;
        }

        /// <summary>
        /// Type-only assignment with no account; accountType is not checked, so a null type gives
        /// an assignment whose Split is true and whose IsSufficient is false.
        /// </summary>
        public AccountingAssignment(T parent, IInternalAccountType accountType, string accountingText)
        {
            if (parent == null) throw new ArgumentNullException(nameof(parent));

            Parent = parent;
            AccountType = accountType;
            AccountingText = accountingText;
        }

        public IAccount Account { get; private set; }

        public string AccountingText { get; private set; }

        public IAccountType AccountType { get; private set; }

        public bool HasAccountAssignment => Account != null;

        /// <summary>
        /// A type must be set, and a main account type also needs an account; any other type is
        /// enough by itself.
        /// </summary>
        public bool IsSufficient
        {
            get
            {
                if (AccountType == null) return false;

                return !(AccountType is IMainAccountType) || HasAccountAssignment;
            }
        }

        public T Parent { get; private set; }

        /// <summary>
        /// Without an account, an assignment is split only when it also has no type; with one, it
        /// follows the main account's Split flag, and a non-main account is never split.
        /// </summary>
        public bool Split => Account == null ? AccountType == null : IsSplit(Account);

        public int CompareTo(AccountingAssignment<T> other)
        {
            var result = Id.CompareTo(other.Id);

            if (result == 0) result = TimeCreation.CompareTo(other.TimeCreation);

            return result;
        }

        /// <summary>
        /// Depth-first walk: the Stack built from path pops its last account first, and each popped
        /// account is recorded once. Each recorded account's non-deleted split or branch rules that
        /// pass IsUnrestricted add further accounts to visit. The result keeps visit order and
        /// includes the starting accounts.
        /// </summary>
        public static List<IAccount> GetPathOptions(List<IAccount> path)
        {
            var mainAccounts = path.Where(a => a.Degree == AccountDegree.Double).ToList();
            var result = new List<IAccount>();
            var stack = new Stack<IAccount>(path);

            while (stack.Count > 0)
            {
                var account = stack.Pop();

                if (result.Contains(account)) continue;
                result.Add(account);

                var subAccounts = Rule.GetAccounts(
                    account
                        .GetAvailableRules()
                        .Where(r => IsSplitOrBranchOption(r, mainAccounts))
                        .ToList(),
                    account);

                foreach (var subAccount in subAccounts.Where(a => !result.Contains(a)))
                    stack.Push(subAccount);
            }

            return result;
        }

        public static Predicate<AccountingAssignment<T>> MatchType(AccountingAssignmentChoice choice)
        {
            // A split choice accepts every split assignment whatever its type; otherwise the
            // assignment must be non-split and carry the very same AccountType object.
            return a => choice.Split ? a.Split : !a.Split && a.AccountType == choice.AccountType;
        }

        public static List<AccountingAssignment<T>> TakeLatest(IEnumerable<AccountingAssignment<T>> assignments)
        {
            var result = new List<AccountingAssignment<T>>();
            // Highest Id first, so First picks the newest; only assignments whose account is a
            // main account count here.
            var accountAssignments = assignments.Where(a => a.Account != null && a.Account is IMainAccount).OrderBy(a => -a.Id).ToList();

            // A split is added only next to a non-split main assignment, and only when that newest
            // account allows any splits; with no non-split main assignment, no main-account entry
            // is returned.
            if (accountAssignments.Any(IsNotSplit))
            {
                var assignment = accountAssignments.First(IsNotSplit);

                result.Add(assignment);

                if (UseAnySplits(assignment) && accountAssignments.Any(IsSplit)) result.Add(accountAssignments.First(IsSplit));
            }

            foreach (var group in assignments.Where(a => a.AccountType != null && a.AccountType is IInternalAccountType).OrderBy(a => -a.Id).ToList().GroupBy(a => a.AccountType))
            {
                result.Add(group.First());
            }

            return result;
        }

        static bool IsNotSplit(AccountingAssignment<T> assignment)
        {
            return !IsSplit(assignment);
        }

        static bool IsSplit(AccountingAssignment<T> assignment)
        {
            return assignment.Account != null && IsSplit(assignment.Account);
        }

        static bool IsSplit(IAccount account)
        {
            return account is IMainAccount && ((IMainAccount)account).Split;
        }

        static bool IsSplitOrBranchOption(Rule r, IEnumerable<IAccount> restrictingAccounts)
        {
            if (r.IsDeleted) return false;

            if (!(r.Type == RuleType.Split || r.Type == RuleType.Branch)) return false;

            return IsUnrestricted(r.Account1, restrictingAccounts) && IsUnrestricted(r.Account2, restrictingAccounts);
        }

        /// <summary>
        /// Restricted means a restricting account of the same split-ness has this type but is a
        /// different account. Example: if the path holds non-split account A of type X, a non-split
        /// rule account B of type X is rejected, while A itself or a split account of type X
        /// passes.
        /// </summary>
        static bool IsUnrestricted(IAccount account, IEnumerable<IAccount> restrictingAccounts)
        {
            var regardSplits = IsSplit(account);
            var restrictingFiler = restrictingAccounts.Where(a => IsSplit(a) == regardSplits);

            return !restrictingFiler.Any(a => a.Type == account.Type) || restrictingFiler.Contains(account);
        }

        static bool UseAnySplits(AccountingAssignment<T> assignment)
        {
            return assignment.Account != null && UseAnySplits(assignment.Account);
        }

        static bool UseAnySplits(IAccount account)
        {
            return account is IMainAccount && ((IMainAccount)account).UseAnySplits;
        }
    }
}
