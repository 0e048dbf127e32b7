/*
 * Edits a plan's limits as a grid of period, position, account and amount tuples. FillControl
 * loads the current plan's groups, periods, positions and limits into BaseControl, then restores
 * the previous selection. IsModified compares the plan's limits with the grid's tuples as sets.
 * Save passes both lists to Limit.GetLimitsToCreate and saves the result through
 * PluginModelFacade, started from a clone of PluginTransactionRepeater.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Budget.EditLimits.Properties;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Budget.EditLimits
{
    public sealed class PluginEditPlanLimits : TemplatePluginControlContext<IPlan, ControlPlanLimits>, BellaZo.Budget.Lib.IPluginControl
    {
        #region Fields

        /// <summary>
        /// Periods seen at the last FillControl. An empty start means a plan with periods differs
        /// on the first IsModified check.
        /// </summary>
        IPeriod[] _knownPeriods = new IPeriod[0];

        #endregion

        #region Requirements

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        #endregion

        #region Constructors

        public PluginEditPlanLimits()
            : base()
        {
            Caption = Resources.Caption;
            Rank = 4;
            HelpTopic = "330.html#c1275";
        }
        #endregion

        #region Methods

        protected override void CurrentChanged()
        {
            // Resets only when the account column's visibility no longer matches whether the new
            // plan has groups, e.g. hidden while groups now exist.
            if (BaseControl.VisibleAccount != Current.GetAvailableGroups().Any())
                Reset();
        }

        protected override void DefineAccess()
        {
            DefineAccess("accounting/budget/edit_limits", Resources.AccessCaption, Resources.AccessDescription);
        }

        protected override void FillControl()
        {
            // Selection is read before Clear so SetSelection can restore it after the grid is
            // refilled.
            var selectedAccount = BaseControl.SelectedCroup;
            var selectedGridRow = BaseControl.SelectedGridRow;

            BaseControl.Clear();

            if (Current != null)
            {
                _knownPeriods = Current.GetAvailablePeriods().ToArray();

                BaseControl.AccountingUnit = Current.AccountingUnit;
                BaseControl.VisibleAccount = Current.GetAvailableGroups().Any();
                BaseControl.AddRange(Current.GetAvailableGroups().Select(f => ((PlanAccount)f).Account));
                BaseControl.AddRange(Current.GetAvailablePeriods().OrderBy(p => p.Begin));
                BaseControl.AddRange(Current.GetPositions().Available().OrderBy(p => p.Row.GetIfNotNull(r => r.Number)).ThenByNumber());
                BaseControl.AddRange(GetTuples());
                BaseControl.SetSelection(selectedGridRow, selectedAccount);
            }
        }

        protected override bool IsModified()
        {
            var currentPeriods = Current.GetAvailablePeriods();
            // A changed period set rebuilds the grid from the plan and reports no modification, so
            // unsaved grid edits are dropped.
            if (!_knownPeriods.SetEquals(currentPeriods))
            {
                FillControl();
                return false;
            }

            // Set comparison ignores row order; Tuple equality compares each component.
            return !GetTuples().ToList().SetEquals(BaseControl.GetTuples().ToList());
        }

        protected override void Save()
        {
            var newLimits = BaseControl.GetTuples().ToList();
            var currentLimits = GetTuples().ToList();

            var limits = Limit.GetLimitsToCreate(currentLimits, newLimits).ToArray();
            // Nothing is saved and no transaction starts when GetLimitsToCreate yields no limits.
            if (limits.Any())
                PluginTransactionRepeater.Clone(Resources.SaveActionName).Start(() => PluginModelFacade.Save(limits));
        }

        private IEnumerable<Tuple<IPeriod, IPosition, IAccount, decimal>> GetTuples()
        {
            return Current.GetCurrentLimits().Select(l => new Tuple<IPeriod, IPosition, IAccount, decimal>(l.Period, l.Position, l.Account, l.Amount));
        }
        #endregion
    }
}
