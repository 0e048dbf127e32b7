/*
 * Edits a payroll's causations, the hours booked per causation account, using the same
 * project-weighting control as the billings editor. PrepareControl relabels the value column and
 * hides percentages. FillControl lists the causation accounts in number order and shows each
 * causation's Amount on its project. Save compares the control against the payroll's causations,
 * deletes the changed ones, and writes new causations for changed accounts that are still selected
 * and for newly selected accounts. Those writes run inside a transaction from the cloned repeater.
 */
namespace BellaZo.Payroll.EditPayrolls
{
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.Payroll.Lib;
    using BellaZo.Payroll.EditPayrolls.Properties;
    using System.Linq;
    using global::MelnoFen.Kernel.Attributes;

    public class PluginFunctionEditPayrollCausations : TemplatePluginControlContext<BellaZo.Payroll.Lib.Payroll, ControlProjectWeighting>, IPluginManagementControl
    {
        public PluginFunctionEditPayrollCausations()
            :
            base()
        {
            this.Caption = Resources.CaptionEditPayrollCausations;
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
            // The control is cleared before the accounts are added, and the accounts are added
            // before any amounts are placed on their projects.
            this.BaseControl.AddAccounts(this.PluginPayrollAccountSystem.GetAvailableCausationAccounts().OrderByNumber());
            foreach (Causation causation in this.Current.GetAvailableCausations())
            {
                this.BaseControl.SetWeighting(causation.Project, causation.Amount);
            }
        }

        protected override bool Handle(BellaZo.Payroll.Lib.Payroll payroll)
        {
            // Availability requires a configured account system, the edit access, and a payroll
            // that is not deleted.
            return this.PluginPayrollAccountSystem.Configured && this.Access("Payroll/Edit_Payrolls") && !payroll.IsDeleted;
        }

        protected override bool IsModified()
        {
            // A selection that differs from the payroll's causation projects marks the form
            // modified, whatever the amounts are.
            if (!this.BaseControl.GetSelectedAccounts().SetEquals(this.Current.CausationProjects))
            {
                return true;
            }

            return this.Current.GetAvailableCausations().Any(this.IsModified);
        }

        protected override void PrepareControl()
        {
            // The value column gets an hours caption and the percentage display is turned off. The
            // values entered here become Causation.Amount.
            this.BaseControl.CaptionWeighting = "Stunden";
            this.BaseControl.VisiblePercentage = false;
        }

        protected override void Save()
        {
            var selectedAccounts = this.BaseControl.GetSelectedAccounts().ToArray();

            // Example: the stored causations are X=8 and Y=4, and the control has X=8 and Z=2
            // selected. Nothing stored is modified, so nothing is deleted. Z is new, so only Z=2
            // is saved.
            var modifiedCausations = this.Current.GetAvailableCausations().Where(this.IsModified).ToArray();
            var modifiedSelectedAccounts = modifiedCausations.Select(b => b.Project).Intersect(selectedAccounts);
            var newAccounts = selectedAccounts.Except(this.Current.CausationProjects).ToList();
            var newOrUpdatedCausations = modifiedSelectedAccounts.Concat(newAccounts).Select(this.NewCausation).ToArray();

            // The lists are computed up front, so the transaction closure only deletes and saves.
            this.PluginTransactionRepeater
            .Clone(Resources.ActionNameSavrePayrollCausations)
            .Start(() => this.Save(modifiedCausations, newOrUpdatedCausations));
        }

        protected override void UpdateAccess()
        {
            this.OnChanged();
        }

        private bool IsModified(Causation causation)
        {
            // A missing control value compared with a stored amount counts as a modification.
            return this.BaseControl.GetWeighting(causation.Project) != causation.Amount;
        }

        private Causation NewCausation(IInternalAccount project)
        {
            // The hours come straight from the control value, defaulting to zero when no value
            // was entered.
            return new Causation(this.Current, project, this.BaseControl.GetWeighting(project).GetValueOrDefault());
        }

        private void Save(Causation[] modifiedCausations, Causation[] newOrUpdatedCausations)
        {
            // Deleting before saving removes a changed causation before its replacement for the
            // same project is written. Empty arrays skip the facade call.
            if (modifiedCausations.Any()) this.PluginModelFacade.Delete(modifiedCausations);
            if (newOrUpdatedCausations.Any()) this.PluginModelFacade.Save(newOrUpdatedCausations);
        }
    }
}
