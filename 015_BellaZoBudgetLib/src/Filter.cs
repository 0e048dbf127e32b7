/*
 * Pairs an account with a plan, adding nothing beyond PlanAccount.
 */
namespace BellaZo.Budget.Lib {
    public sealed class Filter: PlanAccount {
        public Filter( IPlan plan, BellaZo.Base.Lib.IAccount account ): base( plan, account ) { }
    }
}
