/*
 * Edits one budget plan through a form control. PrepareControl loads the choices for accounting
 * units, assessments and mandatory clients. FillControl copies the current plan's fields and the
 * accounts of its groups and filters into the control. IsModified and IsSavable read the control
 * back: one compares it with the plan, the other checks the required fields. Save turns the edits
 * into a plan data record plus groups and filters to create or delete, all written inside one
 * transaction started through the repeater. Both Requirement properties must be set before
 * PrepareControl or Save run, since those methods dereference them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

using static BellaZo.Budget.EditPlan.Properties.Resources;

namespace BellaZo.Budget.EditPlan
{
    public sealed class PluginEditPlan : TemplatePluginControlContext<IPlan, ControlPlan>, BellaZo.Budget.Lib.IPluginControl
    {
        public PluginEditPlan()
        {
            Caption = Properties.Resources.Caption;
            Rank = 1;
            HelpTopic = @"330.html#c1267";
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        protected override void DefineAccess()
        {
            DefineAccess(@"accounting/budget/edit_plan", AccessCaption, AccessDescription);
        }

        protected override void FillControl()
        {
            BaseControl.PlanId = Current.Id;
            BaseControl.PlanNumber = Current.Number;
            BaseControl.PlanName = Current.Name;
            BaseControl.PlanDescription = Current.Description;
            BaseControl.PlanAccountingUnit = Current.AccountingUnit;
            BaseControl.PlanAssessment = Current.Assessment;
            BaseControl.PlanMandatoryClient = Current.MandatoryClient;

            // Groups and filters reach the control only as their accounts; Save maps the edited
            // account lists back to Group and Filter objects.
            BaseControl.SetGroupAccounts(Current.GetAvailableGroups().Select(f => f.Account).ToList());
            BaseControl.SetFilterAccounts(Current.GetAvailableFilters().Select(f => f.Account).ToList());
        }

        protected override bool IsModified()
        {
            var res = false;

            // Each check is OR-ed into res, so a single differing field, such as a changed name
            // alone, marks the plan as modified.
            res |= BaseControl.PlanNumber != Current.Number;
            res |= BaseControl.PlanName != Current.Name;
            res |= BaseControl.PlanDescription != Current.Description;
            res |= BaseControl.PlanAccountingUnit != Current.AccountingUnit;
            res |= BaseControl.PlanAssessment != Current.Assessment;
            // The account lists are compared with SetEquals rather than position by position.
            res |= !BaseControl.GetGroupAccounts().ToList().SetEquals(Current.GetAvailableGroups().Select(f => f.Account).ToList());
            res |= !BaseControl.GetFilterAccounts().ToList().SetEquals(Current.GetAvailableFilters().Select(f => f.Account).ToList());

            return res;
        }

        protected override bool IsSavable()
        {
            var savable = true;

            // Number and name must be non-blank and an accounting unit must be chosen; description
            // and assessment may stay empty.
            savable &= !string.IsNullOrWhiteSpace(BaseControl.PlanNumber);
            savable &= !string.IsNullOrWhiteSpace(BaseControl.PlanName);
            savable &= BaseControl.PlanAccountingUnit != null;

            return savable;
        }

        protected override void PrepareControl()
        {
            BaseControl.AddRange(PluginModelFacade.GetAvailable<IAccountingUnit>());
            BaseControl.AddRange(PluginModelFacade.GetAvailable<Assessment>());
            BaseControl.AddRange(PluginModelFacade.GetAvailable<IMandatoryClient>());
        }

        protected override void Save()
        {
            var number = BaseControl.PlanNumber;
            var name = BaseControl.PlanName;
            var description = BaseControl.PlanDescription;
            var accountingUnit = BaseControl.PlanAccountingUnit;
            var assessment = BaseControl.PlanAssessment;

            // All control values are read here, before the transaction starts, so the lambda below
            // only uses values already captured.
            var data = new PlanData(Current, number, name, description, accountingUnit, assessment);

            // Diff example: if the current accounts are {A, B} and the wanted ones are {B, C}, the
            // group for A is deleted, a new Group(Current, C) is created, and B is left untouched.
            var groupAccountsCurrent = Current.GetAvailableGroups().Select(f => f.Account).ToList();
            var groupsWanted = BaseControl.GetGroupAccounts().ToList();
            var groupsToDelete = Current.GetAvailableGroups().WhereNot(l => groupsWanted.Contains(l.Account)).ToList();
            var groupsToCreate = groupsWanted.WhereNot(l => groupAccountsCurrent.Contains(l)).Select(a => new Group(Current, a)).ToList();

            // Filters follow the same diff as groups, matched by account.
            var filterAccountsCurrent = Current.GetAvailableFilters().Select(f => f.Account).ToList();
            var filtersWanted = BaseControl.GetFilterAccounts().ToList();
            var filtersToDelete = Current.GetAvailableFilters().WhereNot(l => filtersWanted.Contains(l.Account)).ToList();
            var filtersToCreate = filtersWanted.WhereNot(l => filterAccountsCurrent.Contains(l)).Select(a => new Filter(Current, a)).ToList();

            // Saving the plan data and applying both create/delete lists happen in one lambda
            // passed to Start, so all of these changes go through the same transaction.
            PluginTransactionRepeater.Clone(SaveActionName).Start(() =>
            {
                PluginModelFacade.Save<IPlanData>(data);
                PluginModelFacade.SaveAndDelete(groupsToCreate, groupsToDelete);
                PluginModelFacade.SaveAndDelete(filtersToCreate, filtersToDelete);
            });
        }
    }
}
