/*
 * Serves as the base for plan objects tied to one account. The constructor rejects a null plan or
 * account, stores both, and registers the account through AddImplicitDeletionGuide. Number, Name
 * and Description are read from the account on each access, and ToString formats the plan and
 * account with a resource string.
 */
using BellaZo.Budget.Lib.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    public abstract class PlanAccount : UserDeletableObject, INumberNameDescriptionObject
    {
        protected PlanAccount(IPlan plan, IAccount account) : base(plan)
        {
            Condition.ArgumentIsNotNull(plan, nameof(plan));
            Condition.ArgumentIsNotNull(account, nameof(account));

            Plan = plan;
            Account = account;

            AddImplicitDeletionGuide(account);
        }

        public IAccount Account { get; }
        public string Description => Account.Description;
        public string Name => Account.Name;

        public string Number => Account.Number;

        public IPlan Plan { get; }

        public override string ToString()
        {
            return string.Format(Resources.ToStringPlanAccount, Plan, Account);
        } 
    }
}
