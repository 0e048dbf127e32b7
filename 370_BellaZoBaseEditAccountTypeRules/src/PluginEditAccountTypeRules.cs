using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.EditAccountTypeRules.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditAccountTypeRules
{
    /// <summary>
    /// Page of an account type in the account management: the other account types of its set
    /// (same main type), checked where an account type rule joins them with it; ticking or
    /// unticking stores or deletes those rules.
    /// </summary>
    public sealed class PluginEditAccountTypeRules : TemplatePluginControlContext<IAccountType, ControlEditAccountTypeRules>, IPluginManagementControl
    {
        public PluginEditAccountTypeRules()
        {
            Caption = Resources.MenuCaption;
            Rank = Constants.RANK_EDIT_ACCOUNT_TYPE_RULES;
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
            DefineAccess(Constants.ACCESS_EDIT_ACCOUNT_TYPE_RULES, Resources.AccessCaption, Resources.AccessDescription);
        }

        protected override void FillControl()
        {
            BaseControl.Clear();
            BaseControl.AccountType = Current;
            BaseControl.AddRange(GetPossibleAccountTypes(Current));
            BaseControl.SetChecked(GetRuleAccountTypes());
        }

        /// <summary>
        /// Only unmanaged types whose set holds another unmanaged type get the page.
        /// </summary>
        protected override bool Handle(IAccountType accountType)
        {
            return !accountType.IsManaged && GetPossibleAccountTypes(accountType).Any();
        }

        protected override bool IsModified()
        {
            var checkedTypes = BaseControl.GetChecked().ToList();
            var ruleTypes = GetRuleAccountTypes().ToList();
            return checkedTypes.Except(ruleTypes).Union(ruleTypes.Except(checkedTypes)).Any();
        }

        protected override void PrepareControl()
        {
            BaseControl.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        protected override void Save()
        {
            var checkedTypes = BaseControl.GetChecked().ToList();
            var rules = Current.GetAvailabeRules().Where(r => !GetOther(r).IsManaged).ToList();
            var toDelete = rules.Where(r => !checkedTypes.Contains(GetOther(r))).ToList();
            var toSave = checkedTypes.Except(GetRuleAccountTypes()).Select(t => new AccountTypeRule(Current, t)).ToList();

            // The rules are built before the transaction, so a repeated attempt stores the same.
            PluginTransactionRepeater.Clone(Resources.ActionNameSave).Start(() => PluginModelFacade.SaveAndDelete(toSave, toDelete));
        }

        protected override void UpdateAccess()
        {
            BaseControl.Enabled = Access(Constants.ACCESS_EDIT_ACCOUNT_TYPE_RULES);
        }

        private static IEnumerable<IAccountType> GetPossibleAccountTypes(IAccountType accountType)
        {
            return accountType.GetSet().Where(t => t != accountType && !t.IsManaged);
        }

        /// <summary>
        /// The type that the rule joins with the current one.
        /// </summary>
        private IAccountType GetOther(AccountTypeRule rule)
        {
            return rule.AccountType1 == Current ? rule.AccountType2 : rule.AccountType1;
        }

        private IEnumerable<IAccountType> GetRuleAccountTypes()
        {
            return Current.GetRuleAccountTypes().Where(t => !t.IsManaged);
        }
    }
}
