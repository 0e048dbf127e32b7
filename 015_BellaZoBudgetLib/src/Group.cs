/*
 * Pairs an account with a plan and reports restricted report access exactly when
 * HasUserRestriction is set.
 */
namespace BellaZo.Budget.Lib {
	public sealed class Group: PlanAccount {
		public Group( IPlan plan, BellaZo.Base.Lib.IAccount account ) : base( plan, account ) { }
		public bool RestrictedReportAccess {
			get {
				return HasUserRestriction;
			}
		}
	}
}
