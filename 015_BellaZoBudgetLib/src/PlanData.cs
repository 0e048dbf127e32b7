/*
 * Holds the immutable data of a plan version: its owning plan, accounting unit and assessment,
 * together with number, name and description passed to the base class.
 */
namespace BellaZo.Budget.Lib
{
    using MelnoFen.Lib;
using Base.Lib;

    public sealed class PlanData : NumberNameDescriptionData, IPlanData
    {
        public PlanData(IPlan plan, string number, string name, string description, IAccountingUnit accountingUnit, Assessment assessment) : base(number, name, description, true, true)
        {
            // Plan and accounting unit must not be null, and no other values are checked here.
            plan.ArgumentIsNotNull(nameof(plan));
            accountingUnit.ArgumentIsNotNull(nameof(accountingUnit));

            this.Plan = plan;
            this.AccountingUnit = accountingUnit;
            this.Assessment = assessment;
        }

        public IAccountingUnit AccountingUnit { get; }

        public Assessment Assessment { get; }

        public IPlan Plan { get; }
    }
}
