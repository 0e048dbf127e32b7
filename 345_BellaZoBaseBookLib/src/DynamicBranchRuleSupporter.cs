/*
 * Keeps a running set of branch rules that pass IsBranchRuleNotToOpenItem, then reports which of
 * them the rows of an accounting circle book. Rules count as equal by type and both accounts, and
 * this comparer drives every Distinct and Contains. GetBookedRules finds nothing until Process has
 * stored rules, and Clear empties the set.
 */
using BellaZo.Base.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.BookLib
{
    public class DynamicBranchRuleSupporter : IEqualityComparer<Rule>
    {
        /// <summary>
        /// ToArray returns a new array, so callers cannot change the stored list through it.
        /// </summary>
        public Rule[] DynamicBranchRules { get { return _dynamicBranchRules.ToArray(); } }

        public void Clear() { _dynamicBranchRules.Clear(); }

        /// <summary>
        /// The null-conditional accesses let null arguments be compared without throwing.
        /// </summary>
        public bool Equals(Rule rule1, Rule rule2) => (rule1?.Type == rule2?.Type && rule1?.Account1 == rule2?.Account1 && rule1?.Account2 == rule2?.Account2);

        public IEnumerable<Rule> GetBookedRules(AccountingCircle accountingCircle)
        {
            List<Rule> boockedRules = new List<Rule>();

            foreach (AccountingCircleRow row in accountingCircle.GetAccountingRows())
            {
                boockedRules.AddRange(GetBookedRules(row));
            }

            // One rule can match several rows, or both sides of one row, so duplicates are removed
            // here.
            return boockedRules.Distinct(this);
        }

        /// <summary>
        /// The multiply runs before each XOR, giving (Type*397) ^ (Account1 hash*397) ^ Account2
        /// hash. It uses the same three fields as Equals, so equal rules get equal hashes.
        /// </summary>
        public int GetHashCode(Rule rule) => (int)rule.Type * 397 ^ rule.Account1.GetHashCode() * 397 ^ rule.Account2.GetHashCode();

        public IEnumerable<Rule> Process(IEnumerable<Rule> rules)
        {
            Rule[] dynamicBranchRules = rules.Where(r => r.IsBranchRuleNotToOpenItem()).Distinct(this).ToArray();

            foreach (Rule dynamicBranchRule in dynamicBranchRules)
            {
                // Contains with this comparer stops a rule stored by an earlier call from being
                // added again.
                if (!_dynamicBranchRules.Contains(dynamicBranchRule, this))
                {
                    _dynamicBranchRules.Add(dynamicBranchRule);
                }
            }

            // Returns every distinct match from this call, including rules that were already
            // stored.
            return dynamicBranchRules;
        }

        private IEnumerable<Rule> GetBookedRules(AccountingRow row) => GetBookedRules(row, AccountingSide.Debit).Concat(GetBookedRules(row, AccountingSide.Credit));

        /// <summary>
        /// Passes both of the rule's accounts to row.BooksAll for the given side.
        /// </summary>
        private IEnumerable<Rule> GetBookedRules(AccountingRow row, AccountingSide accountingSide) => _dynamicBranchRules.Where(rule => row.BooksAll(new[] { rule.Account1, rule.Account2 }, accountingSide));

        private readonly List<Rule> _dynamicBranchRules = new List<Rule>();
    }
}
