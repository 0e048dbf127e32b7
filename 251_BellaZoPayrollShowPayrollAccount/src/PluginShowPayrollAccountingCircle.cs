using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.ShowPayrollAccountingCircle
{
    public partial class PluginShowPayrollAccountingCircle : TemplatePluginContextFunction<BellaZo.Payroll.Lib.Payroll>
    {
        [Requirement]
        public Lib.IPluginAccountingCircle PluginGetCircle { get; set; }

        [Requirement]
        public BellaZo.Base.Lib.IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        public PluginShowPayrollAccountingCircle()
        {
            CaptionSingular = Properties.Resources.CaptionSingular;
            CaptionPlural = Properties.Resources.CaptionPlural;

            Rank = "pr-";
        }

        protected override void Call(BellaZo.Payroll.Lib.Payroll payroll)
        {
            // The single-payroll case is wrapped in a one-element array so one and several
            // payrolls go through the same multi-payroll Call.
            Call(new BellaZo.Payroll.Lib.Payroll[] { payroll });
        }

        protected override bool Handle(BellaZo.Payroll.Lib.Payroll payroll)
        {
            // Deleted payrolls are excluded before the period lookup.
            if (payroll.IsDeleted)
                return false;

            // A payroll with no accounting period is not offered the action, so Call only receives
            // payrolls with an assigned period.
            if (PluginGetCircle.GetAccountingCircle(payroll) == null)
                return false;

            return true;
        }


    }
}
