/*
 * Edits one payroll's wage-entry accounts, personnel group and average causation rate in a
 * ControlPayrollData. FillControl loads the payroll into the control, and IsModified compares the
 * control against the current payroll. Save turns the modified entries into wage accountings and
 * turns a changed group or rate into a new PayrollData. Both are then saved inside one repeater
 * Start call. Liability payrolls have no employee, are shown liability accounts instead of expense
 * accounts, and ignore the personnel group when checking for changes.
 */
namespace BellaZo.Payroll.EditPayrolls
{
    using System.Linq;
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.Payroll.EditPayrolls.Properties;
    using BellaZo.Payroll.Lib;
    using global::MelnoFen.Kernel.Attributes;

    /// <summary>
    /// The data of a payroll (ControlPayrollData): its wage entries with the account of each wage
    /// element, its personnel group and average causation rate. Saving stores a new wage
    /// accounting for each changed account and a new data version when group or rate changed.
    /// </summary>
    public class PluginEditPayrollData : TemplatePluginControlContext<BellaZo.Payroll.Lib.Payroll, ControlPayrollData>, IPluginManagementControl
    {
        public PluginEditPayrollData()
        {
            this.Caption = Resources.CaptionEditPayrollData;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginPayrollAccountSystem PluginPayrollAccountSystem { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Two access paths are registered, the base payroll path and the edit path. Handle checks
        /// only the edit path.
        /// </summary>
        protected override void DefineAccess()
        {
            this.DefineAccess("Payroll", Resources.AccessCaptionBase, Resources.AccessDescriptionBase);
            this.DefineAccess("Payroll/Edit_Payrolls", Resources.AccessCaptionEdit, Resources.AccessDescriptionEdit);
        }

        protected override void FillControl()
        {
            // The control is cleared before it is refilled, so repeated fills do not add the
            // entries twice. BeginUpdate and EndUpdate bracket the whole load.
            this.BaseControl.BeginUpdate();
            this.BaseControl.Clear();
            this.BaseControl.SetPeriod(this.Current.Year, this.Current.Month);
            if (!this.Current.IsLiability)
            {
                this.BaseControl.SetEmployee(this.Current.Employee);
            }
            this.BaseControl.SetAvailablePersonnelGroups(this.PluginPayrollAccountSystem.GetAvailablePersonnelGroups());
            this.BaseControl.SetAccounts(this.Current.IsLiability
                ? this.PluginPayrollAccountSystem.GetAvailableLiabilityAccounts()
                : this.PluginPayrollAccountSystem.GetAvailableExpenseAccounts());
            this.BaseControl.AddEntries(this.Current.WageEntries);
            this.BaseControl.PersonnelGroup = this.Current.PersonnelGroup;
            this.BaseControl.AverageCausationRate = this.Current.AverageCausationRate;
            this.BaseControl.EndUpdate();
        }

        protected override bool Handle(BellaZo.Payroll.Lib.Payroll payroll)
        {
            // The function is offered only when the payroll account system is configured, the user
            // has edit access and the payroll is not deleted.
            return this.PluginPayrollAccountSystem.Configured && this.Access("Payroll/Edit_Payrolls") && !payroll.IsDeleted;
        }

        protected override bool IsModified()
        {
            return this.BaseControl.ModifiedEntries().Any() || this.IsDataModified();
        }

        protected override void Save()
        {
            // Modified entries are grouped by wage element, and each element gets one
            // WageAccounting that uses the account of the group's first entry. For example, three
            // modified entries spread over two elements give two accountings.
            var accountings = this.BaseControl.ModifiedEntries()
                .GroupBy(e => e.Element)
                .Select(g => new WageAccounting(this.Current, g.Key, this.BaseControl.GetAccount(g.First())))
                .ToArray();
            // An empty array stands for "no data change", so the save step can use the same Any
            // test for both kinds of object.
            var data = this.IsDataModified()
                ? new[] { new PayrollData(this.Current, this.BaseControl.PersonnelGroup, this.BaseControl.AverageCausationRate) }
                : new PayrollData[0];

            // Both arrays are built before the transaction starts, so the lambda only writes. Each
            // kind of object is saved only when there is something to save.
            this.PluginTransactionRepeater
            .Clone(Resources.ActionNameSavePayrollData)
            .Start(() =>
            {
                if (accountings.Any()) this.PluginModelFacade.Save(accountings);
                if (data.Any()) this.PluginModelFacade.Save(data);
            });
        }

        protected override void UpdateAccess()
        {
            // A change in access rights is passed on as an ordinary Changed notification.
            this.OnChanged();
        }

        private bool IsDataModified()
        {
            // The personnel group counts as modified only for non-liability payrolls, while the
            // rate is always compared. For example, a liability payroll with a different group but
            // the same rate is not modified.
            return (!this.Current.IsLiability && this.BaseControl.PersonnelGroup != this.Current.PersonnelGroup)
                || this.BaseControl.AverageCausationRate != this.Current.AverageCausationRate;
        }
    }
}
