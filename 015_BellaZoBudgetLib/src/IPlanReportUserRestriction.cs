using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// Grants a report user the report of a plan's group (or of the plan, without group).
    /// </summary>
    public interface IPlanReportUserRestriction : IUserRestriction, IIdObject, IPackageExecutionObject
    {
        Group Group { get; }

        IPlan Plan { get; }

        bool Match(Group group, User user);
    }
}
