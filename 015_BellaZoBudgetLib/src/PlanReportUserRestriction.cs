/*
 * Ties a user to a plan's reports, optionally narrowed to one group, with the plan held as the
 * base class's Restricted object.
 */
namespace BellaZo.Budget.Lib {
    [System.Diagnostics.DebuggerDisplay( "Id {Id} , Gruppierung ({Group?.Number},  {Group?.Name}), Login {User.Login}" )]
    public class PlanReportUserRestriction: MelnoFen.Lib.UserRestriction, IPlanReportUserRestriction {

        public PlanReportUserRestriction( IPlan plan, MelnoFen.Lib.User user ): base(plan, user) { }

        public PlanReportUserRestriction(Group group, MelnoFen.Lib.User user): base( group.Plan, user ) {
            MelnoFen.Lib.Condition.ArgumentIsNotNull( group, nameof( group ) );
            Group = group;
        }

        public Group Group { get; }
        public IPlan Plan => ( IPlan ) Restricted;

        public bool Match( Group group, MelnoFen.Lib.User user ) {
            // Groups are compared by reference, so a plan-wide restriction (null Group) matches
            // only a null group, while users are compared by Id.
            return ( object ) Group == ( object ) group && User.Id == user.Id;
        }

    }
}
