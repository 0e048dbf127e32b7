namespace BellaZo.Payroll.EditPayrolls
{
    using System.Linq;
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.Payroll.EditPayrolls.Properties;
    using BellaZo.Payroll.Lib;
    using global::MelnoFen.Kernel.Attributes;

    /// <summary>
    /// The payrolls of an employee account (ControlPayrolls), newest period first; a payroll
    /// chosen in the list is the context of its functions (edit, finish, show the circle).
    /// </summary>
    public class PluginEmployeePayrolls : TemplatePluginControlContext<IInternalAccount, ControlPayrolls>, IPluginManagementControl
    {
        public PluginEmployeePayrolls()
        {
            this.Caption = Resources.CaptionPayrolls;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginPayrollAccountSystem PluginPayrollAccountSystem { get; set; }

        protected override void DefineAccess()
        {
            this.DefineAccess("Payroll", Resources.AccessCaptionBase, Resources.AccessDescriptionBase);
        }

        protected override void FillControl()
        {
            this.BaseControl.BeginUpdate();
            this.BaseControl.Clear();
            this.BaseControl.VisibleColumnEmployeeName = false;
            this.BaseControl.VisibleColumnEmployeeNumber = false;
            this.BaseControl.AddRange(this.PluginModelFacade.GetAvailable<BellaZo.Payroll.Lib.Payroll>()
                .Where(p => p.Employee == this.Current)
                .OrderByDescending(p => p.Year).ThenByDescending(p => p.Month));
            this.BaseControl.EndUpdate();
        }

        protected override bool Handle(IInternalAccount account)
        {
            return this.PluginPayrollAccountSystem.Configured && this.Access("Payroll") && this.PluginPayrollAccountSystem.IsEmployee(account);
        }

        protected override bool IsModified() => false;

        protected override bool IsSavable() => false;

        protected override void Save()
        {
        }

        protected override void UpdateAccess()
        {
            this.OnChanged();
        }
    }
}
