/*
 * Edits an employee account's personnel group and its billing and causation rules, each rule
 * pairing the employee with a project account and a weighting. FillControl loads the available
 * accounts into ControlEmployeeRules and applies the weightings of the employee's stored,
 * non-deleted rules. IsModified and Save compare the control against those stored rules, which are
 * read again from the facade on each check. Save builds a Modifications snapshot before the
 * transaction starts; building it may ask the user, through FormSelectPayrolls, which payrolls
 * should get matching billings or causations. Only that snapshot is passed to the action run
 * through PluginTransactionRepeater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;
using BellaZo.Payroll.EditRules.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.EditRules
{
   public class PluginEditEmployeeRules
      : TemplatePluginControlContext<IInternalAccount, ControlEmployeeRules>,
        IPluginManagementControl
   {
      public PluginEditEmployeeRules()
      {
         Caption = Resources.CaptionConfig;
      }

      [Requirement]
      public IPluginPayrollAccountSystem AccountSystem { get; set; }

      [Requirement]
      public IPluginModelFacade Facade { get; set; }

      [Requirement]
      public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

      protected override void ClearControl()
      {
         BaseControl.Clear();
      }

      protected override void DefineAccess()
      {
         // Two access keys are registered, but Handle checks only the config key.
         DefineAccess(@"Payroll", Resources.AccessCaptionBase, Resources.AccessDescriptionBase);
         DefineAccess(@"Payroll/Config", Resources.AccessCaptionConfig, Resources.AccesssDescriptionConfig);
      }

      protected override void FillControl()
      {
         BaseControl.Clear();
         BaseControl.AddPersonnelGroupAccounts(AccountSystem.GetAvailablePersonnelGroups());
         BaseControl.SelectedPersonnelGroupAccount = AccountSystem.GetPersonnelGroup(Current);
         BaseControl.AddBillingAccounts(AccountSystem.GetAvailableBillingAccounts().OrderBy(a => a.Number));
         BaseControl.AddCausationAccounts(AccountSystem.GetAvailableCausationAccounts().OrderBy(a => a.Number));
         // Stored weightings are applied after the account lists are filled; these same stored
         // rules are what BillingRulesModified and CausationRulesModified later compare the
         // control against.
         foreach (BillingAccountRule rule in OldBillingRules())
            BaseControl.SetBillingWeighting(rule.Project, rule.Weighting);
         foreach (CausationAccountRule rule in OldCausationRules())
            BaseControl.SetCausationWeighting(rule.Project, rule.Weighting);
      }

      protected override bool Handle(IInternalAccount account)
      {
         // Conditions short-circuit left to right, so the access and employee checks run only when
         // the payroll account system is configured.
         return AccountSystem.Configured && Access(@"Payroll/Config") && AccountSystem.IsEmployee(account);
      }

      protected override bool IsModified()
      {
         // Each of these checks reads the stored rules from the facade again, so the comparison
         // uses the store's current state.
         return PersonnelGroupAccountModified() || BillingRulesModified() || CausationRulesModified();
      }

      protected override bool IsSavable()
      {
         // A deleted personnel group blocks saving even if it is the group already stored for the
         // employee.
         return BaseControl.SelectedPersonnelGroupAccount != null &&
           !BaseControl.SelectedPersonnelGroupAccount.IsDeleted;
      }

      protected override void Save()
      {
         if (PersonnelGroupAccountModified())
            AccountSystem.SetPersonnelGroup(Current, BaseControl.SelectedPersonnelGroupAccount);
         // The snapshot is built before Start because building it may show modal dialogs owned by
         // this control's form; the action given to Start reads only the snapshot, not the
         // control.
         Modifications modifications = GetModifications();
         PluginTransactionRepeater
         .Clone(Resources.ActionNameSave)
         .Start(() => Save(modifications));
      }

      protected override void UpdateAccess()
      {
         OnChanged();
      }

      private IEnumerable<Payroll.Lib.Payroll> AskForPayrollsToUseSameBillings()
      {
         // Candidates are this employee's non-deleted payrolls that have no available billings,
         // newest first by Year and then Month; when there are none, no dialog is shown.
         var payrolls =
            GetPayrollsWithoutBillings().OrderByDescending(p => p.Year).ThenByDescending(p => p.Month);
         if (payrolls.Any())
         {
            FormSelectPayrolls dialog =
               new FormSelectPayrolls
               { Payrolls = payrolls, Description = Resources.QuestionSameBilling };
            if (dialog.ShowDialog(BaseControl.FindForm()) == DialogResult.OK)
               return dialog.Checked;
         }
         // A cancelled dialog and an empty candidate list both yield an empty sequence, so no
         // billings are added.
         return new Payroll.Lib.Payroll[0];
      }

      private IEnumerable<Payroll.Lib.Payroll> AskForPayrollsToUseSameCausations()
      {
         // Same selection as for billings, but for payrolls that have no available causations.
         var payrolls =
            GetPayrollsWithoutCausations().OrderByDescending(p => p.Year).ThenByDescending(p => p.Month);
         if (payrolls.Any())
         {
            FormSelectPayrolls dialog =
               new FormSelectPayrolls
               { Payrolls = payrolls, Description = Resources.QuestionSameCausation };
            if (dialog.ShowDialog(BaseControl.FindForm()) == DialogResult.OK)
               return dialog.Checked;
         }
         return new Payroll.Lib.Payroll[0];
      }

      private bool BillingRulesModified()
      {
         // Except removes the projects of stored rules, so a newly selected account counts as a
         // change even when no stored weighting differs.
         IEnumerable<IInternalAccount> newBillingAccounts =
            BaseControl.GetSelectedBillingAccounts().Except(OldBillingAccounts());
         return OldBillingRules().Any(IsModified) || newBillingAccounts.Any();
      }

      private bool CausationRulesModified()
      {
         IEnumerable<IInternalAccount> newCausationAccounts =
            BaseControl.GetSelectedCausationAccounts().Except(OldCausationAccounts());
         return OldCausationRules().Any(IsModified) || newCausationAccounts.Any();
      }

      private Modifications GetModifications()
      {
         // PersonalGroupAccount is copied even when unchanged; Save(Modifications) uses it only
         // when PersonalGroupAccountChanged is set.
         Modifications result = new Modifications();
         result.PersonalGroupAccountChanged = PersonnelGroupAccountModified();
         result.PersonalGroupAccount = BaseControl.SelectedPersonnelGroupAccount;
         // Any billing change rebuilds the rules wholesale: every stored rule is marked for
         // deletion and one new rule is created per selected account, instead of existing rules
         // being edited in place.
         if (BillingRulesModified())
         {
            result.BillingRulesToDelete = OldBillingRules().ToArray();
            IEnumerable<IInternalAccount> billingAccounts = BaseControl.GetSelectedBillingAccounts();
            result.BillingRulesToCreate = billingAccounts.Select(NewBillingRule).ToArray();
            // SelectMany pairs each chosen payroll with each selected account; for example, 2
            // payrolls and 3 accounts give 6 Billing objects, each carrying that account's current
            // weighting from the control.
            if (billingAccounts.Any())
               result.NewBillings =
                  AskForPayrollsToUseSameBillings().SelectMany(payroll => billingAccounts, NewBilling).ToArray();
         }
         // Causations follow the same rebuild-and-ask steps as billings, checked independently of
         // whether billings changed.
         if (CausationRulesModified())
         {
            result.CausationRulesToDelete = OldCausationRules().ToArray();
            IEnumerable<IInternalAccount> causationAccounts = BaseControl.GetSelectedCausationAccounts();
            result.CausationRuleToCreate = causationAccounts.Select(NewCausationRule).ToArray();
            if (causationAccounts.Any())
               result.NewCausations =
                  AskForPayrollsToUseSameCausations().SelectMany(payroll => causationAccounts, NewCausation).ToArray();
         }
         return result;
      }

      private List<Payroll.Lib.Payroll> GetPayrollsWithoutBillings()
      {
         return Facade.Select<Payroll.Lib.Payroll>(p => !p.IsDeleted && p.Employee == Current &&
           !p.GetAvailableBillings().Any());
      }

      private List<Payroll.Lib.Payroll> GetPayrollsWithoutCausations()
      {
         return Facade.Select<Payroll.Lib.Payroll>(p => !p.IsDeleted && p.Employee == Current &&
           !p.GetAvailableCausations().Any());
      }

      private bool IsModified(BillingAccountRule rule)
      {
         // This is a lifted decimal? comparison, so a null weighting from the control counts as
         // differing from any stored weighting.
         return BaseControl.GetBillingWeighting(rule.Project) != rule.Weighting;
      }

      private bool IsModified(CausationAccountRule rule)
      {
         return BaseControl.GetCausationWeighting(rule.Project) != rule.Weighting;
      }

      private bool IsRelevant(BillingAccountRule billingAccountRule)
      {
         // Deleted rules are skipped here, so they are never compared, deleted again or shown.
         return (billingAccountRule.Employee == Current) && !billingAccountRule.IsDeleted;
      }

      private bool IsRelevant(CausationAccountRule causationAccountRule)
      {
         return (causationAccountRule.Employee == Current) && !causationAccountRule.IsDeleted;
      }

      private Billing NewBilling(
        Payroll.Lib.Payroll payroll,
        IInternalAccount billedProject)
      {
         decimal? weighting = BaseControl.GetBillingWeighting(billedProject);
         // weighting.Value throws InvalidOperationException when the control has no weighting for
         // the account; callers pass only accounts returned by GetSelectedBillingAccounts.
         return new Billing(payroll, billedProject, weighting.Value);
      }

      private BillingAccountRule NewBillingRule(IInternalAccount billedProject)
      {
         decimal? weighting = BaseControl.GetBillingWeighting(billedProject);
         return new BillingAccountRule(Current, billedProject, weighting.Value);
      }

      private Causation NewCausation(
        Payroll.Lib.Payroll payroll,
        IInternalAccount causationProject)
      {
         decimal? weighting = BaseControl.GetCausationWeighting(causationProject);
         return new Causation(payroll, causationProject, weighting.Value);
      }

      private CausationAccountRule NewCausationRule(IInternalAccount causationProject)
      {
         decimal? weighting = BaseControl.GetCausationWeighting(causationProject);
         return new CausationAccountRule(Current, causationProject, weighting.Value);
      }

      private IEnumerable<IInternalAccount> OldBillingAccounts()
      {
         return OldBillingRules().Select(o => o.Project);
      }

      private IEnumerable<BillingAccountRule> OldBillingRules()
      {
         // Each call queries all billing rules from the facade and then filters them in memory
         // with IsRelevant.
         return Facade.Select<BillingAccountRule>().Where(IsRelevant);
      }

      private IEnumerable<IInternalAccount> OldCausationAccounts()
      {
         return OldCausationRules().Select(o => o.Project);
      }

      private IEnumerable<CausationAccountRule> OldCausationRules()
      {
         return Facade.Select<CausationAccountRule>().Where(IsRelevant);
      }

      private bool PersonnelGroupAccountModified()
      {
         // Reference identity is used, so a distinct instance for the same group counts as
         // modified, while a null selection against a null stored group counts as unchanged.
         return !ReferenceEquals(BaseControl.SelectedPersonnelGroupAccount, AccountSystem.GetPersonnelGroup(Current));
      }

      private void Save(Modifications modifications)
      {
         if (modifications.PersonalGroupAccountChanged)
            AccountSystem.SetPersonnelGroup(Current, modifications.PersonalGroupAccount);
         // Within each kind, stored rules are deleted before their replacements are saved; the Any
         // checks skip facade calls for empty arrays.
         if (modifications.BillingRulesToDelete.Any())
            Facade.Delete(modifications.BillingRulesToDelete);
         if (modifications.BillingRulesToCreate.Any())
            Facade.Save(modifications.BillingRulesToCreate);
         if (modifications.NewBillings.Any())
            Facade.Save(modifications.NewBillings);
         if (modifications.CausationRulesToDelete.Any())
            Facade.Delete(modifications.CausationRulesToDelete);
         if (modifications.CausationRuleToCreate.Any())
            Facade.Save(modifications.CausationRuleToCreate);
         if (modifications.NewCausations.Any())
            Facade.Save(modifications.NewCausations);
      }

      /// <summary>
      /// Holds everything Save(Modifications) writes; the arrays start empty so that categories
      /// GetModifications leaves untouched need no null checks.
      /// </summary>
      internal class Modifications
      {
         internal IInternalAccount PersonalGroupAccount;
         internal Boolean PersonalGroupAccountChanged;
         internal BillingAccountRule[] BillingRulesToCreate = new BillingAccountRule[0];
         internal BillingAccountRule[] BillingRulesToDelete = new BillingAccountRule[0];
         internal CausationAccountRule[] CausationRulesToDelete = new CausationAccountRule[0];
         internal CausationAccountRule[] CausationRuleToCreate = new CausationAccountRule[0];
         internal Billing[] NewBillings = new Billing[0];
         internal Causation[] NewCausations = new Causation[0];
      }
   }
}
