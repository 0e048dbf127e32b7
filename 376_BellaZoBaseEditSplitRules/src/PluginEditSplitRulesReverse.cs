/*
 * Edits, for a split main account, which other main accounts have split rules pointing at it,
 * shown as a checked list in a shared rules control. FillControl loads the client's non-split main
 * accounts and the existing split rules. ClearControl and FillControl together keep the tree's
 * expanded types and classes across reloads. IsModified compares the checked accounts with the
 * saved sources, and Save turns the difference into rule deletions and creations through
 * PluginModelFacade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.EditSplitRules.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditSplitRules
{
    #region Editre reverse

    /// <summary>
    /// Plugin Editre valable en forçant les correspondant comptes de contrepartie
    /// </summary>
    public sealed class PluginEditSplitRulesReverse : TemplatePluginControlContext<IMainAccount, ControlRules>, IPluginManagementControl
    {
        public PluginEditSplitRulesReverse()
        {
            _expandedClasses = new List<AccountClass>();
            _expandedTypes = new List<IAccountType>();

            Caption = Resources.CaptionReverse;
            Rank = (int)AccountRank.Split;
            HelpTopic = "252.html#c1421";
        }

        /// <summary>
        /// Plugin pour la gestion des données
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        protected override void ClearControl()
        {
            // Take a snapshot of the expansion state before Clear wipes it, so that FillControl
            // can restore it.
            _expandedTypes = BaseControl.GetExpandedAccountTypes().ToList();
            _expandedClasses = BaseControl.GetExpandedAccountClasses().ToList();

            BaseControl.Clear();
        }

        protected override void DefineAccess()
        {
            DefineAccess("accounting/management/edit_rules_split",
                Resources.AccessCaption, Resources.AccessDescription);
        }

        protected override void FillControl()
        {
            BaseControl.Clear();

            BaseControl.AccountFixed = Current;

            var mainAccounts = Current.MandatoryClient.GetAvailableMainAccounts().Where(a => !a.Split);
            BaseControl.Add(mainAccounts);
            
            var savedRefuses = Current.GetAvailableRules(RuleType.Split, RuleSide.Both);
            BaseControl.Add(savedRefuses);

            // chargement des comptes déjà expandus
            var types = _expandedTypes.Intersect(BaseControl.GetAccountTypes()).ToList();
            // Only remembered types still present after the reload are expanded again. Classes are
            // restored only when at least one type was.
            if (types.Any())
            {
                BaseControl.Expand(types);

                var classes = _expandedClasses.Intersect(BaseControl.GetAccountClasses()).ToList();
                if (classes.Any())
                    BaseControl.Expand(classes);
            }

            // Editing depends on this access key, and UpdateAccess reapplies the same check.
            BaseControl.AllowEdit = Access("accounting/management/edit_rules_split");
        }

        protected override bool Handle(IMainAccount account)
        {
            // This plugin applies only to split main accounts.
            return account.Split;
        }

        protected override bool IsModified()
        {
            var checkedAccounts = BaseControl.GetChecked().ToList();
            var savedAccounts = Current.GetSources().ToList();

            // This is the symmetric difference of the saved and checked accounts, and any element
            // means a change. For example, saved {A,B} and checked {B,C} yield A and C.
            return savedAccounts.Except(checkedAccounts)
                .Union(checkedAccounts.Except(savedAccounts))
                .FirstOrDefault() != null;
        }

        protected override void PrepareControl()
        {
            BaseControl.Dock = DockStyle.Fill;
            BaseControl.DoubleClick += control_DoubleClick;
        }

        protected override void Register()
        {
            // When no account is current, the subscription is skipped.
            if (Current != null)
                Current.AddedRule += new EventHandler<TypedEventArgs<Rule>>(Current_AddedRule);
        }

        protected override void Save()
        {
            // The AddedRule handler stays detached during the writes below and is reattached by
            // Register at the end.
            Unregister();

            var checkedAccounts = BaseControl.GetChecked().ToList();

            var rules = Current.GetAvailableRules(RuleType.Split, RuleSide.Both).ToList();
            var savedRefuses = Rule.GetAccounts(rules, Current);
            // Newly checked accounts are those that have no existing split rule toward Current.
            var acceptedRefuses = checkedAccounts.Except(savedRefuses).Cast<IMainAccount>().ToList();

            // Suppressions
            var removedSplits = rules.Where(r => !checkedAccounts.Contains(r.GetComplementary(Current))).ToArray();
            // A rule is removed when the account on its other side is unchecked. With rules for B
            // and C and {A,B} checked, the C rule is deleted and a rule from A to Current is
            // created below.
            if (removedSplits.Any())
                PluginModelFacade.Delete(removedSplits);

            // Contra rules that GetBlindContras returns for Current are deleted on every save,
            // even when no split rule changed.
            var contras = Rule.GetBlindContras(new[] { Current });
            if (contras.Any())
                PluginModelFacade.Delete(contras.ToArray());

            // Création
            var rulesToAdd = acceptedRefuses.Select(s => new Rule(RuleType.Split, s, Current)).ToArray();
            if (rulesToAdd.Any())
                PluginModelFacade.Save(rulesToAdd);

            // Each new account gets one Contra rule per missing contra of Current, so two new
            // accounts and three missing contras give six rules.
            var contraRulesToAdd = acceptedRefuses.SelectMany(s =>
                Rule.GetMissingContras(Current).Select(c => new Rule(RuleType.Contra, c, s))).ToArray();
            if (contraRulesToAdd.Any())
                PluginModelFacade.Save(contraRulesToAdd);

            Register();
        }

        protected override void UnPrepareControl()
        {
            BaseControl.DoubleClick -= control_DoubleClick;
        }

        protected override void Unregister()
        {
            if (Current != null)
                Current.AddedRule -= new EventHandler<TypedEventArgs<Rule>>(Current_AddedRule);
        }

        protected override void UpdateAccess()
        {
            BaseControl.AllowEdit = Access("accounting/management/edit_rules_split");
        }

        private void Current_AddedRule(object sender, TypedEventArgs<Rule> e)
        {
            // Only split rules whose second account is Current belong in this list, and other
            // added rules are ignored.
            if (e.Argument.Type == RuleType.Split && e.Argument.Account2 == Current)
            {
                BaseControl.Add(new List<Rule> { e.Argument });
                OnChanged();
            }
        }

        private void control_DoubleClick(object sender, EventArgs e)
        {
            if (BaseControl.Selected is IMainAccount)
                OnDemand((IMainAccount)BaseControl.Selected);
        }

        #region Expanded Memory

        /// <summary>
        /// These fields hold the expansion state between ClearControl and FillControl.
        /// </summary>
        private List<AccountClass> _expandedClasses;
        private List<IAccountType> _expandedTypes;

        #endregion
    }
    #endregion
}
