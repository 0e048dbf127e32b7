/*
 * Collects intermediate branch and split rules. Any rule whose type and account pair already match
 * a stored rule, as judged by IsRuleToUndirected, is refused. BranchRulesToAdd and SplitRulesToAdd
 * are deferred filters over the live list, so they also show rules added after they were obtained.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public class AccountingCircleBuilderResult
    {
        readonly List<Rule> _intermediateRules = new List<Rule>();

        public IEnumerable<Rule> BranchRulesToAdd
        {
            get { return _intermediateRules.Where(r => r.Type == RuleType.Branch); }
        }

        public IEnumerable<Rule> SplitRulesToAdd
        {
            get { return _intermediateRules.Where(r => r.Type == RuleType.Split); }
        }

        public void AddRule(Rule rule)
        {
            Condition.ArgumentIsNotNull(rule, nameof(rule));
            Condition.ArgumentIs(rule, r => !ExistsIntermediateRule(r.Account1, r.Account2, r.Type), nameof(rule));

            _intermediateRules.Add(rule);
        }

        public void AddRules(Rule[] rules)
        {
            Condition.ArgumentIsNotNull(rules, nameof(rules));

            // Rules are checked and added one at a time, so a rule that duplicates an earlier rule
            // in the same array is caught as well.
            foreach (Rule rule in rules)
                AddRule(rule);
        }

        public bool ExistsIntermediateRule(IAccount account1, IAccount account2, RuleType ruleType)
        {
            return _intermediateRules.Any(r => r.Type == ruleType && r.IsRuleToUndirected(account1, account2));
        }
    }
}
