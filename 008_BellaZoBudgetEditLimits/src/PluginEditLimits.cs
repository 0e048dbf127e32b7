/*
 * Shows and edits the budget limits of the current position as period, position, account and
 * amount tuples. FillControl loads the plan's periods and group accounts into the control, then
 * the stored nonzero limits ordered by period start. IsModified and Save compare those stored
 * tuples with the tuples read back from the control, and Save passes the limits derived from that
 * comparison to the model facade inside a repeater transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Budget.EditLimits.Properties;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.EditLimits
{
    public sealed class PluginEditLimits : TemplatePluginControlContext<IPosition, ControlLimits>, BellaZo.Budget.Lib.IPluginControl
    {
        public PluginEditLimits()
        {
            Caption = Resources.Caption;
            Rank = 4;
            HelpTopic = "332.html#c1282";
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void DefineAccess()
        {
            DefineAccess("accounting/budget/edit_limits", Resources.AccessCaption, Resources.AccessDescription);
        }

        protected override void FillControl()
        {
            // Cleared first so a refill replaces the rows already loaded instead of adding to
            // them.
            BaseControl.Clear();
            BaseControl.AccountingUnit = Current.Plan.AccountingUnit;
            BaseControl.AddRange(Current.Plan.GetAvailablePeriods());
            // Each available group is cast to PlanAccount, so a group of any other type throws
            // InvalidCastException here.
            BaseControl.AddRange(Current.Plan.GetAvailableGroups().Select(f => ((PlanAccount)f).Account));
            BaseControl.SetTuples(GetTuples().OrderBy(t => t.Item1.Begin));
        }

        protected override bool IsModified()
        {
            var tuples = GetTuples().ToList();
            var tuplesControl = BaseControl.GetTuples(Current).ToList();
            return !tuples.SetEquals(tuplesControl);
        }

        protected override void Save()
        {
            var tuplesControl = BaseControl.GetTuples(Current).ToList();
            var tuples = GetTuples().ToList();
            var limitsToCreate = Limit.GetLimitsToCreate(tuples, tuplesControl).ToArray();

            // When the comparison yields no limits to create, no transaction is started and
            // nothing is saved.
            if (limitsToCreate.Any())
                PluginTransactionRepeater.Clone(Resources.SaveActionName).Start(() => PluginModelFacade.Save(limitsToCreate));
        }

        private IEnumerable<Tuple<IPeriod, IPosition, IAccount, decimal>> GetTuples()
        {
            // Zero amounts are dropped, so a stored zero limit is left out of both the control's
            // rows and the comparisons.
            return Current.GetCurrentLimits().Where(f => f.Amount != decimal.Zero).Select(f => new Tuple<IPeriod, IPosition, IAccount, decimal>(f.Period, Current, f.Account, f.Amount));
        }
    }
}
