using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.BookLib
{
    public partial class Leaf
    {
        /// <summary>
        /// The accounts the leaf may take, ordered by number: on a percent line the split accounts
        /// of its source's main account; on a line without account type the main and internal
        /// accounts of the client; on an open item line the open items of the branch's main
        /// account; otherwise the unlocked accounts of its account type that the accounts already
        /// assigned on the branch allow by their branch rules (saved or, given here, dynamic).
        /// </summary>
        public IEnumerable<IAccount> GetPossibleAccounts(Rule[] dynamicBranchRules)
        {
            IEnumerable<IAccount> accounts;
            if (Branch.Source != null && AccountDegree.GetValueOrDefault(Lib.AccountDegree.Double) == Lib.AccountDegree.Double)
            {
                var source = Branch.Source.Account;
                var splits = source != null ? source.GetSplits() : MandatoryClient.GetAvailableMainAccounts().Where(a => a.Split);
                accounts = splits.Where(a => !a.IsLocked && (AccountType == null || a.Type == AccountType)).Cast<IAccount>();
            }
            else if (AccountType == null)
            {
                accounts = MandatoryClient.GetAvailableAccounts().Where(a => !a.IsLocked && !(a is IOpenItemAccount));
            }
            else if (AccountDegree == Lib.AccountDegree.OpenItem)
            {
                var main = Branch.Account;
                accounts = main != null
                    ? main.GetAvailableOpenItems().Cast<IAccount>()
                    : AccountType.GetAvailableAccounts();
                accounts = accounts.Where(a => !a.IsLocked);
            }
            else
            {
                accounts = AccountType.GetAvailableAccountsNotLocked();
                if (Side != null)
                {
                    var rules = dynamicBranchRules ?? new Rule[0];
                    foreach (var dependency in GetSiblingsAccountDependencies())
                    {
                        var siblingAccount = dependency.Key.Account;
                        var allowed = dependency.Value
                            .Concat(rules.Where(r => r.IsRuleTo(siblingAccount)).Select(r => r.Account1 == siblingAccount ? r.Account2 : r.Account1).Where(a => a.Type == AccountType))
                            .ToList();
                        accounts = accounts.Where(allowed.Contains);
                    }
                }
            }
            return accounts.Distinct().OrderByNumber().ToList();
        }
    }
}
