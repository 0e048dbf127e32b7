/*
 * Edits, for a personnel group account, which expense account each wage element is booked to; each
 * assignment is stored as a WageExpenseAccountRule linking the element, the group and the account.
 * FillControl lists the available expense accounts and wage elements and maps each element to the
 * account of its stored rule. IsModified and Save derive the same two sets from the stored rules
 * and the control: rules to delete, and elements needing a new rule. Save fixes both sets as
 * arrays and then runs the writes through PluginTransactionRepeater.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Payroll.EditRules.Properties;
using BellaZo.Payroll.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Payroll.EditRules
{
   public class PluginEditWageExpenseAccountRules
      : TemplatePluginControlContext<IInternalAccount, ControlWageExpenseAccountRules>,
        IPluginManagementControl
   {
      public PluginEditWageExpenseAccountRules()
      {
         Caption = Resources.CaptionConfig;
      }

      [Requirement]
      public IPluginModelFacade PluginModelFacade { get; set; }

      [Requirement]
      public IPluginPayrollAccountSystem PluginPayrollAccountSystem { get; set; }

      [Requirement]
      public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

      protected override void ClearControl()
      {
         BaseControl.Clear();
      }

      protected override void DefineAccess()
      {
         DefineAccess(@"Payroll", Resources.AccessCaptionBase, Resources.AccessDescriptionBase);
         DefineAccess(@"Payroll/Config", Resources.AccessCaptionConfig, Resources.AccesssDescriptionConfig);
      }

      protected override void FillControl()
      {
         BaseControl.Clear();
         BaseControl.Accounts = PluginPayrollAccountSystem.GetAvailableExpenseAccounts();
         BaseControl.AddRange(PluginPayrollAccountSystem.GetAvailableWageElementsExpense());
         // Only non-deleted rules of the current group are applied; an element without such a rule
         // gets no account set here.
         foreach (WageExpenseAccountRule rule in OldRules())
            BaseControl[rule.Element] = rule.ExpenseAccount;
      }

      protected override bool Handle(IInternalAccount account)
      {
         // Applies only when payroll is configured, the user has the config access and the account
         // is a personnel group.
         return PluginPayrollAccountSystem.Configured && Access(@"Payroll/Config") &&
           PluginPayrollAccountSystem.IsPersonalGroup(account);
      }

      protected override bool IsModified()
      {
         // Rules whose element now shows another account, or none, are deleted; elements without
         // an unchanged old rule that now have an account get a new rule.
         return RulesToDelete().Any() || NewAssignedElements().Any();
      }

      protected override void Save()
      {
         // Both sets are materialised before Start, so the transaction writes what the control
         // showed at this moment rather than reading the control later.
         WageExpenseAccountRule[] toDelete = RulesToDelete().ToArray();
         WageExpenseAccountRule[] newRules = NewRules().ToArray();
         PluginTransactionRepeater
         .Clone(Resources.ActionNameSave)
         .Start(() => Save(toDelete, newRules));
      }

      protected override void UpdateAccess()
      {
         OnChanged();
      }

      private bool IsModified(WageExpenseAccountRule rule)
      {
         // An element whose account changed has its old rule deleted and gets a new one.
         return BaseControl[rule.Element] != rule.ExpenseAccount;
      }

      private bool IsRelevant(WageExpenseAccountRule rule)
      {
         return !rule.IsDeleted && rule.PersonnelGroup == Current;
      }

      private IEnumerable<WageElement> NewAssignedElements()
      {
         // Example: with stored rules A→X and B→Y and the control showing A→X, B→Z and C→W, the
         // unchanged elements are {A}. Selected {A,B,C} minus {A} gives {B,C}, so new rules B→Z
         // and C→W are created and B→Y is deleted.
         var oldElements = OldRules().Where(r => !IsModified(r)).Select(r => r.Element).ToList();
         return BaseControl.SelectedElements().Except(oldElements).ToList();
      }

      private WageExpenseAccountRule NewRule(WageElement element)
      {
         var expenseAccount = BaseControl[element];
         return new WageExpenseAccountRule(element, Current, expenseAccount);
      }

      private IEnumerable<WageExpenseAccountRule> NewRules()
      {
         return NewAssignedElements().Select(NewRule);
      }

      private IEnumerable<WageExpenseAccountRule> OldRules()
      {
         // Filtering happens in the predicate passed to Select, and each call queries the facade
         // again.
         return PluginModelFacade.Select<WageExpenseAccountRule>(IsRelevant);
      }

      private IEnumerable<WageExpenseAccountRule> RulesToDelete()
      {
         return OldRules().Where(IsModified);
      }

      private void Save(WageExpenseAccountRule[] toDelete, WageExpenseAccountRule[] newRules)
      {
         // Deletes run before saves, so an element's replaced rule is removed before its new rule
         // is stored.
         if (toDelete.Any())
            PluginModelFacade.Delete(toDelete);
         if (newRules.Any())
            PluginModelFacade.Save(newRules);
      }
   }
}
