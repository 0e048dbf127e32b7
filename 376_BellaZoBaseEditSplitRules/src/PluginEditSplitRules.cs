/*
 * Lets a user choose, by checking entries in the base control, which split-enabled main accounts
 * the current account has split rules to. FillControl reloads those accounts and the current
 * account's split rules. It also re-expands account types and classes that were expanded before
 * and still exist. IsModified compares the checked items with the current unmanaged splits. Save
 * turns that difference into rule deletions and creations through PluginModelFacade. While
 * registered, an AddedRule handler adds new split rules of the current account to the control.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.EditSplitRules
{
    public sealed class PluginEditSplitRules
        : TemplatePluginControlContext<IMainAccount, ControlRules>, IPluginManagementControl
    {
        #region Dependant Interfaces

        /// <summary>
        /// Save sends every rule deletion and creation through this facade.
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        #endregion

        #region Constructor

        public PluginEditSplitRules()
        {
            Caption = Properties.Resources.Caption;
            Rank = 3;
            HelpTopic = "252.html#c1421";
        }

        #endregion

        #region Protected Methods

        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        protected override void DefineAccess()
        {
            DefineAccess("accounting/management/edit_rules_split", Properties.Resources.AccessCaption, Properties.Resources.AccessDescription);
        }

        protected override void FillControl()
        {
            // Expansion state is captured before Clear so a refill keeps the user's open nodes.
            // Classes are re-expanded only when at least one previously expanded type is still
            // present.
            List<IAccountType> expandedAccountTypes = BaseControl.GetExpandedAccountTypes().ToList();
            List<AccountClass> expandedAccountClasses = BaseControl.GetExpandedAccountClasses().ToList();
            BaseControl.Clear();
            BaseControl.AccountFixed = Current;
            var accounts = Current.MandatoryClient.GetAvailableMainAccounts().Where(a => a.Split);
            BaseControl.Add(accounts);
            var rules = Current.GetAvailableRules(RuleType.Split, RuleSide.FirstOnly);
            BaseControl.Add(rules);
            var intersectAccountTypes = expandedAccountTypes.Intersect(BaseControl.GetAccountTypes()).ToList();
            if (intersectAccountTypes.Any())
            {
                BaseControl.Expand(intersectAccountTypes);
                var intersAccountClasses = expandedAccountClasses.Intersect(BaseControl.GetAccountClasses()).ToList();
                if (intersAccountClasses.Any())
                {
                    BaseControl.Expand(intersAccountClasses);
                }
            }
            // Edit permission is re-read on every fill, using the same key that DefineAccess
            // registers.
            BaseControl.AllowEdit = Access("accounting/management/edit_rules_split");
        }

        protected override bool Handle(IMainAccount account)
        {
            // Returns the opposite of the account's Split flag, while FillControl lists only
            // accounts whose flag is set.
            return !account.Split;
        }

        protected override bool IsModified()
        {
            var accounts = BaseControl.GetChecked().ToList();
            var splits = Current.GetSplits().Where(s => !s.Type.IsManaged).ToList();
            // Symmetric difference of the two lists: checked {A,B} against splits {B,C} yields {C}
            // plus {A}, so the result is true. Equal sets yield nothing and false.
            return splits.Except(accounts).Union(accounts.Except(splits)).Any();
        }

        protected override void PrepareControl()
        {
            BaseControl.Dock = DockStyle.Fill;
            BaseControl.DoubleClick += control_DoubleClick;
        }

        protected override void Register()
        {
            if (Current != null)
            {
                Current.AddedRule += Current_AddedRule;
            }
        }

        protected override void Save()
        {
            // Detaching first keeps the rules saved below from reaching Current_AddedRule and
            // being added to the control mid-save. Register reattaches the handler at the end.
            Unregister();
            var checkedAccounts = BaseControl.GetChecked().Cast<IMainAccount>().ToList();
            // Splits whose complementary rule has a managed type are left out, so this method
            // never deletes them.
            var currentSplits = Current.GetAvailableRules(RuleType.Split, RuleSide.FirstOnly).Where(r => !r.GetComplementary(Current).Type.IsManaged).ToList();
            var accToSplit = Rule.GetAccounts(currentSplits, Current).Cast<IMainAccount>().ToList();
            // Example: checked {A,B} and existing split targets {B,C} give A to create and C to
            // delete.
            var accToCreate = checkedAccounts.Except(accToSplit).ToList();
            var accToDelete = accToSplit.Except(checkedAccounts).ToArray();
            // A split rule is removed when its complementary item is no longer checked.
            var splitsToDelete = currentSplits.Where(r => !checkedAccounts.Contains(r.GetComplementary(Current))).ToArray();
            if (splitsToDelete.Any()) PluginModelFacade.Delete(splitsToDelete);
            // Blind contras of the removed targets are deleted after their split rules.
            var contrasToDelete = Rule.GetBlindContras(accToDelete);
            if (contrasToDelete.Any()) PluginModelFacade.Delete(contrasToDelete.ToArray());
            var splits = accToCreate.Select(s => new Rule(RuleType.Split, Current, s)).ToArray();
            if (splits.Any()) PluginModelFacade.Save(splits);
            // For each new target, one Contra rule is created per account from GetMissingContras,
            // with that account first and the target second.
            var contras = accToCreate
                .SelectMany(s => Rule.GetMissingContras(s)
                .Select(c => new Rule(RuleType.Contra, c, s))).ToArray();
            if (contras.Any()) PluginModelFacade.Save(contras);
            Register();
        }

        protected override void UnPrepareControl()
        {
            BaseControl.DoubleClick -= control_DoubleClick;
        }

        protected override void Unregister()
        {
            if (Current != null)
            {
                Current.AddedRule -= Current_AddedRule;
            }
        }

        protected override void UpdateAccess()
        {
            BaseControl.AllowEdit = Access("accounting/management/edit_rules_split");
        }

        #endregion

        #region Private Methods

        private void control_DoubleClick(object sender, EventArgs e)
        {
            if (BaseControl.Selected != null &&
                BaseControl.Selected is IMainAccount)
            {
                OnDemand((IMainAccount)BaseControl.Selected);
            }
        }

        private void Current_AddedRule(object sender, TypedEventArgs<Rule> e)
        {
            // Only split rules whose first account is the current one are shown. OnChanged reports
            // the edit.
            if (e.Argument.Type == RuleType.Split && e.Argument.Account1 == Current)
            {
                BaseControl.Add(new List<Rule>() { e.Argument });
                OnChanged();
            }
        }

        #endregion
    }
}
