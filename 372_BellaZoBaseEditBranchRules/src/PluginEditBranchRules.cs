/*
 * Lets the user choose which unmanaged accounts the current account has branch rules with, shown
 * as a checkable tree in BaseControl. FillControl rebuilds the tree from the current account's
 * rule account types and existing branch rules, and keeps previously expanded nodes open.
 * IsModified compares the checked accounts with the current account's unmanaged set. Save detaches
 * the AddedRule handler and works out which rules to delete and add. When something is deleted, it
 * also works out which account type rules to drop, runs everything in a progress transaction, then
 * reattaches the handler.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.EditBranchRules
{
	public sealed class PluginEditBranchRules : TemplatePluginControlContext<IAccount, ControlRules>, IPluginManagementControl
	{
		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		public PluginEditBranchRules()
		{
			Caption = Properties.Resources.Caption;
			Rank = 4;
			HelpTopic = "252.html#c1420";
		}

		protected override void ClearControl()
		{
			BaseControl.Clear();
		}

		protected override void DefineAccess()
		{
			DefineAccess("accounting/management/edit_rules_set", Properties.Resources.AccessCaption, Properties.Resources.AccessDescription);
		}

		protected override void FillControl()
		{
			// Expanded type and class nodes are read before Clear so the rebuilt tree can reopen
			// them.
			var expandedAccountTypes = BaseControl.GetExpandedAccountTypes().ToList();

			var classes = BaseControl.GetExpandedAccountClasses().ToList();

			BaseControl.Clear();

			BaseControl.AccountFixed = Current;

			// Managed types are filtered out, so only accounts of unmanaged rule account types
			// become rows.
			var accountTypes = Current.Type.GetRuleAccountTypes().Where(static (t) => IsPossibleRuleAccountType(t)).ToArray();

			var accounts = accountTypes.SelectMany(static (c) => c.GetAvailableAccounts()).ToList();

			BaseControl.Add(accounts);

			// Only rules whose complementary account has one of the offered types are added, so
			// every rule has a row to mark.
			var rules = Current.GetAvailableBranchRules().Where((r) => accountTypes.Contains(r.GetComplementary(Current).Type));

			BaseControl.Add(rules);

			// Intersect drops nodes that no longer exist, and classes are re-expanded only when at
			// least one type node was.
			var accountTypesToExpand = expandedAccountTypes.Intersect(BaseControl.GetAccountTypes()).ToList();

			if (accountTypesToExpand.Any())
			{
				BaseControl.Expand(accountTypesToExpand);

				var classesToExpand = classes.Intersect(BaseControl.GetAccountClasses()).ToList();

				if (classesToExpand.Any())
				{
					BaseControl.Expand(classesToExpand);
				}
			}

			UpdateAccess();
		}

		protected override bool Handle(IAccount account)
		{
			// Open item accounts never get this page.
			if (account is IOpenItemAccount)
			{
				return false;
			}

			// The page applies only if the type's set holds another unmanaged type; a set holding
			// only the account's own type gives false.
			return account.Type.GetSet().Any((t) => t != account.Type && IsPossibleRuleAccountType(t));
		}

		protected override bool IsModified()
		{
			var checkedAccounts = BaseControl.GetChecked().ToList();

			var accounts = Current.GetSet().Where((a) => IsPossibleRuleAccountType(a.Type)).ToList();

			// Different counts mean a change at once; with equal counts, any checked account
			// outside the set lowers sharedCount.
			if (checkedAccounts.Count != accounts.Count)
			{
				return true;
			}

			var sharedCount = checkedAccounts.Intersect(accounts).Count();

			return (sharedCount != accounts.Count);
		}

		protected override void PrepareControl()
		{
			BaseControl.Dock = System.Windows.Forms.DockStyle.Fill;

			BaseControl.DoubleClick += new EventHandler(Control_DoubleClick);
		}

		protected override void Register()
		{
			Current.AddedRule += new EventHandler<MelnoFen.Lib.TypedEventArgs<Rule>>(Current_AddedRule);
		}

		protected override void Save()
		{
			// Detaching first stops AddedRule raised during the save from reaching
			// Current_AddedRule; Register at the end restores it.
			Unregister();

			var rules = Current.GetAvailableBranchRules().Where((r) => IsPossibleRuleAccountType(r.GetComplementary(Current).Type)).ToList();

			var accounts = Rule.GetAccounts(rules, Current);

			var checkedAccounts = BaseControl.GetChecked().ToList();

			// A rule is deleted when its complementary account is unchecked; a rule is added for
			// each checked account that has no existing rule.
			var deletedRules = rules.Where((r) => !checkedAccounts.Contains(r.GetComplementary(Current))).ToArray();

			var addedRules = checkedAccounts.Except(accounts).Select((a) => new Rule(RuleType.Branch, Current, a)).ToArray();

			var changedRules = Array.Empty<AccountTypeRule>();

			if (deletedRules.Any())
			{
				// The helper gets every branch rule to the current account's type whose second
				// account is not of an open item type.
				var availableRules = PluginModelFacade.GetAvailable<Rule>().Where((r) => r.Type == RuleType.Branch && r.IsRuleTo(Current.Type) && !r.Account2.Type.IsOpenItemType()).ToArray();

				var helper = new AccountTypeRuleHelper(Current.Type);

				changedRules = helper.GetAccountTypeRulesWithOutAccountRules(deletedRules, addedRules, availableRules).ToArray();
			}

			TrySave(deletedRules, addedRules, changedRules);

			Register();
		}

		protected override void UnPrepareControl()
		{
			BaseControl.DoubleClick -= new EventHandler(Control_DoubleClick);
		}

		protected override void Unregister()
		{
			Current.AddedRule -= new EventHandler<MelnoFen.Lib.TypedEventArgs<Rule>>(Current_AddedRule);
		}

		protected override void UpdateAccess()
		{
			BaseControl.AllowEdit = Access("accounting/management/edit_rules_set");
		}

		private void Control_DoubleClick(object sender, EventArgs e)
		{
			if (BaseControl.Selected is IAccount account)
			{
				OnDemand(account);
			}
		}

		private void Current_AddedRule(object sender, MelnoFen.Lib.TypedEventArgs<Rule> e)
		{
			// Only in-force branch rules to unmanaged accounts reach the tree, followed by
			// OnChanged.
			if ((e.Argument.Type == RuleType.Branch) && e.Argument.InForce && !e.Argument.Account2.Type.IsManaged)
			{
				BaseControl.Add(new List<Rule> { e.Argument });

				OnChanged();
			}
		}

		private void HandleErrorState()
		{
		}

		private static bool IsPossibleRuleAccountType(IAccountType accountType)
		{
			return (accountType.IsManaged == false);
		}

		private void Save(MelnoFen.Lib.IPluginTransactionRepeater repeater, Rule[] accountRulesToDelete, Rule[] accountRulesToAdd, AccountTypeRule[] accountTypeRulesToDelete)
		{
			// Additions are saved in one call, while deletions go one call per rule so progress
			// can advance per rule.
			if (accountRulesToAdd.Any())
			{
				PluginModelFacade.Save(accountRulesToAdd);

				repeater.ReportProgress(1, String.Format(Properties.Resources.ProgressCreate, accountRulesToAdd.Length, accountRulesToAdd.Length));
			}

			for (var i = 0; i < accountRulesToDelete.Length; i++)
			{
				repeater.ReportProgress(1, String.Format(Properties.Resources.ProgressDelete, i + 1, accountRulesToDelete.Length));

				PluginModelFacade.Delete(new[] { accountRulesToDelete[i] });
			}

			if (accountTypeRulesToDelete.Any())
			{
				PluginModelFacade.Delete(accountTypeRulesToDelete);
			}
		}

		private void TrySave(Rule[] accountRulesToDelete, Rule[] accountRulesToAdd, AccountTypeRule[] accountTypeRulesToDelete)
		{
			// With nothing to add or delete, no transaction starts; changedRules is then empty
			// too, since it is only filled when there are deletions.
			var progressMax = accountRulesToDelete.Length + accountRulesToAdd.Length;

			if (progressMax == 0)
			{
				return;
			}

			var repeater = PluginTransactionRepeater.Clone(Properties.Resources.ActionNameSave);

			repeater.ProgressMax = progressMax;

			// The save runs inside the repeater's progress dialog, and a false result goes to
			// HandleErrorState.
			if (repeater.StartWithProgressDialog(() => Save(repeater, accountRulesToDelete, accountRulesToAdd, accountTypeRulesToDelete)) == false)
			{
				HandleErrorState();
			}
		}
	}
}
