using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditBranchRules
{
    /// <summary>
    /// Finds the account type rules of an account type that lose their last branch rule: a rule
    /// between two account types stands for the branch rules between their accounts.
    /// </summary>
    internal sealed class AccountTypeRuleHelper
    {
        private readonly IAccountType _accountType;

        public AccountTypeRuleHelper(IAccountType accountType)
        {
            Condition.ArgumentIsNotNull(accountType, nameof(accountType));
            _accountType = accountType;
        }

        /// <summary>
        /// The type's rules to those types of the deleted branch rules' other accounts that keep
        /// no branch rule with the type, once the deleted rules are gone and the added ones
        /// stored.
        /// </summary>
        public IEnumerable<AccountTypeRule> GetAccountTypeRulesWithOutAccountRules(Rule[] deletedRules, Rule[] addedRules, Rule[] availableRules)
        {
            var remaining = availableRules.Except(deletedRules).Concat(addedRules).ToList();
            var types = deletedRules.Select(r => r.GetComplementary(_accountType)).Distinct().ToList();

            return _accountType.GetAvailabeRules()
                .Where(r => types.Contains(GetOther(r)) && !remaining.Any(a => Joins(a, GetOther(r))))
                .ToList();
        }

        private IAccountType GetOther(AccountTypeRule rule) => rule.AccountType1 == _accountType ? rule.AccountType2 : rule.AccountType1;

        private bool Joins(Rule rule, IAccountType other) =>
            (rule.Account1.Type == _accountType && rule.Account2.Type == other) || (rule.Account1.Type == other && rule.Account2.Type == _accountType);
    }
}
