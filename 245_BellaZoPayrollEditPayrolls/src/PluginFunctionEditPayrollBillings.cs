/*
 * Edits how a payroll's billings are split across billing accounts, using a
 * ControlProjectWeighting with one row per account. FillControl lists the account system's billing
 * accounts by number and puts each existing billing's weighting on its project. IsModified and
 * Save compare the control's selection and weightings against the payroll's billings. Save works
 * out what to delete and what to write, then runs those writes through a cloned transaction
 * repeater.
 */
namespace BellaZo.Payroll.EditPayrolls
{
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.Payroll.Lib;
    using BellaZo.Payroll.EditPayrolls.Properties;
    using System.Linq;
    using global::MelnoFen.Kernel.Attributes;

    public class PluginFunctionEditPayrollBillings : TemplatePluginControlContext<BellaZo.Payroll.Lib.Payroll, ControlProjectWeighting>, IPluginManagementControl
    {
        public PluginFunctionEditPayrollBillings()
            :
            base()
        {
            this.Caption = Resources.CaptionEditPayrollBillings;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade
        {
            get;
            set;
        }

        [Requirement]
        public IPluginPayrollAccountSystem PluginPayrollAccountSystem
        {
            get;
            set;
        }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater
        {
            get;
            set;
        }

        protected override void DefineAccess()
        {
            this.DefineAccess("Payroll", Resources.AccessCaptionBase, Resources.AccessDescriptionBase);
            this.DefineAccess("Payroll/Edit_Payrolls", Resources.AccessCaptionEdit, Resources.AccessDescriptionEdit);
        }

        protected override void FillControl()
        {
            this.BaseControl.Clear();
            // The control is cleared first, so no rows or weightings from a previously shown
            // payroll remain. The accounts are listed before any weighting is set on their
            // projects.
            this.BaseControl.AddAccounts(this.PluginPayrollAccountSystem.GetAvailableBillingAccounts().OrderBy(a => a.Number));
            foreach (Billing billing in this.Current.GetAvailableBillings())
            {
                this.BaseControl.SetWeighting(billing.Project, billing.Weighting);
            }
        }

        protected override bool Handle(BellaZo.Payroll.Lib.Payroll payroll)
        {
            // The function is offered only when the account system is configured, the user holds
            // the edit access defined above, and the payroll is not deleted.
            return this.PluginPayrollAccountSystem.Configured && this.Access("Payroll/Edit_Payrolls") && !payroll.IsDeleted;
        }

        protected override bool IsModified()
        {
            // A change in which accounts are selected counts as a modification even when every
            // stored weighting still matches.
            if (!this.BaseControl.GetSelectedAccounts().SetEquals(this.Current.BillingProjects))
            {
                return true;
            }

            return this.Current.GetAvailableBillings().Any(this.IsModified);
        }

        protected override void Save()
        {
            var selectedAccounts = this.BaseControl.GetSelectedAccounts().ToArray();

            // Example: the stored billings are A=50 and B=30, and the control has A=60 and C=20
            // selected. Only A is modified, and A is still selected. C is the only new account, so
            // A is deleted and A=60 and C=20 are saved.
            var modifiedBillings = this.Current.GetAvailableBillings().Where(this.IsModified).ToArray();
            var modifiedSelectedAccounts = modifiedBillings.Select(b => b.Project).Intersect(selectedAccounts);
            var newAccounts = selectedAccounts.Except(this.Current.BillingProjects).ToList();
            var newOrUpdatedBillings = modifiedSelectedAccounts.Concat(newAccounts).Select(this.NewBilling).ToArray();

            // The arrays are built before the transaction starts, so the closure only performs the
            // writes.
            this.PluginTransactionRepeater
            .Clone(Resources.ActionNameSavePayrollBillings)
            .Start(() => this.Save(modifiedBillings, newOrUpdatedBillings));
        }

        protected override void UpdateAccess()
        {
            this.OnChanged();
        }

        private bool IsModified(Billing billing)
        {
            // This is a nullable comparison, so an empty control value against a stored weighting
            // counts as a change.
            return this.BaseControl.GetWeighting(billing.Project) != billing.Weighting;
        }

        private Billing NewBilling(IInternalAccount project)
        {
            // An account with no weighting entered gets a billing weighted 0.
            return new Billing(this.Current, project, this.BaseControl.GetWeighting(project) ?? 0);
        }

        private void Save(Billing[] modifiedBillings, Billing[] newOrUpdatedBillings)
        {
            // Deletes run before saves, so an edited billing's old record is removed before its
            // replacement for the same project is written. Each call is skipped when its array is
            // empty.
            if (modifiedBillings.Any()) this.PluginModelFacade.Delete(modifiedBillings);
            if (newOrUpdatedBillings.Any()) this.PluginModelFacade.Save(newOrUpdatedBillings);
        }
    }
}
