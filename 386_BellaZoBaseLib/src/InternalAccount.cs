/*
 * Account limited to the internal degree. After the base constructor has run, the constructor
 * rejects any account class whose degree is not Internal. The BeforeAdd override accepts only
 * rules of type Branch, and rejects anything else through Condition.ArgumentIs.
 */
#region Using

using BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Ein Nebenkonto.
    /// </summary>
    public class InternalAccount: Account, IInternalAccount
    {
        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public InternalAccount(AccountClass accountClass): base(accountClass)
        {
            ShouldBeInternal(accountClass);
        }
        
        #endregion

        #region Overrides

        protected override void BeforeAdd(Rule rule)
        {
            // Only the rule type is tested; unlike MainAccount, no cache is updated here.
            Condition.ArgumentIs(rule, IsBranchRule, nameof(rule), "Einem Nebenkonto können nur Zweigbuchungsregeln für es hinzugefügt werden.");
        }

        #endregion

        #region Static Methods

        private static bool IsBranchRule(Rule rule)
        {
            return rule.Type == RuleType.Branch;
        }

        private static bool IsInternal(AccountClass accountClass)
        {
            return accountClass.Degree == AccountDegree.Internal;
        }

        private static void ShouldBeInternal(AccountClass accountClass)
        {
            Condition.ArgumentIs(accountClass, IsInternal, nameof(accountClass), "Kontenklasse sollte in der Nebenkontenstufe liegen.");
        }

        #endregion
    }
}
