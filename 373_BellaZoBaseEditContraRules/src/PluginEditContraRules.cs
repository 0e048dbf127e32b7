/*
 * Lets the user choose which main accounts are contra accounts of the current main account.
 * FillControl loads the candidate accounts and the existing contra rules. IsModified compares the
 * checked accounts with those rules, and Save turns the difference into deletions and new rules
 * through PluginModelFacade. Register and Unregister attach and detach the current account's
 * AddedRule handler, and Save detaches it while it writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditContraRules
{
  public sealed class PluginEditContraRules : TemplatePluginControlContext<IMainAccount, ControlRules>, IPluginManagementControl
  {
    public PluginEditContraRules()
    {
      Caption = Properties.Resources.Caption;
      Rank = 2;
      HelpTopic = "252.html#c1423";
    }

    [Requirement]
    public IPluginModelFacade PluginModelFacade { get; set; }

    protected override void ClearControl()
    {
      BaseControl.Clear();
    }
    protected override void DefineAccess()
    {
      // The same access key is read in FillControl and UpdateAccess to set AllowEdit, so the three
      // strings must stay identical.
      DefineAccess("accounting/management/edit_rules_contra", Properties.Resources.AccessCaption, Properties.Resources.AccessDescription);
    }
    protected override void FillControl()
    {
      // Expanded nodes are captured before Clear so reloading does not collapse the tree. Only
      // types and classes still present afterwards are expanded again, and classes only when at
      // least one type survived.
      var expandedAccountsTypesInitially = BaseControl.GetExpandedAccountTypes().ToList();
      var expandedAccountsClassesInitially = BaseControl.GetExpandedAccountClasses().ToList();
      BaseControl.Clear();
      BaseControl.AccountFixed = Current;

      // Rules whose counterpart has a managed type are filtered out here, in IsModified and in
      // Save, so they are neither listed nor compared.
      var references = Current.MandatoryClient.GetAvailableMainAccounts().Where(a => !a.Type.IsManaged).ToList();
      BaseControl.Add(references);
      var referenceContras = Current.GetAvailableContraRules().Distinct().Where(r => !r.GetComplementary(Current).Type.IsManaged);
      BaseControl.Add(referenceContras);

      var expandedAccountsTypesToKeep = expandedAccountsTypesInitially.Intersect(BaseControl.GetAccountTypes()).ToList();
      if (expandedAccountsTypesToKeep.Any())
      {
        BaseControl.Expand(expandedAccountsTypesToKeep);
        var expandedAccountsClassesToKeep = expandedAccountsClassesInitially.Intersect(BaseControl.GetAccountClasses()).ToList();
        if (expandedAccountsClassesToKeep.Any())
        {
          BaseControl.Expand(expandedAccountsClassesToKeep);
        }
      }

      BaseControl.AllowEdit = Access("accounting/management/edit_rules_contra");
    }
    protected override bool IsModified()
    {
      List<IAccount> checkedAccounts = BaseControl.GetChecked().ToList();
      var referenceContras = Current.GetAvailableContraRules().Where(r => !r.GetComplementary(Current).Type.IsManaged);
      List<IAccount> initialAccounts = Rule.GetAccounts(referenceContras, Current).ToList();
      // Symmetric difference: true as soon as one account is checked without a rule, or has a rule
      // but is unchecked.
      return initialAccounts.Except(checkedAccounts).Union(checkedAccounts.Except(initialAccounts)).Any();
    }
    protected override void PrepareControl()
    {
      BaseControl.Dock = System.Windows.Forms.DockStyle.Fill;
      BaseControl.DoubleClick += Control_DoubleClick;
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
      // Detaching first stops the rules saved below from coming back through Current_AddedRule as
      // extra entries and change notifications. Register at the end reattaches the handler.
      Unregister();

      BaseControl.BeginUpdate();

      var checkedAccounts = BaseControl.GetChecked().Cast<IMainAccount>().ToList();
      var referenceContras = Current.GetAvailableContraRules().Where(r => !r.GetComplementary(Current).Type.IsManaged).ToList();
      var initialAccounts = Rule.GetAccounts(referenceContras, Current).Cast<IMainAccount>();
      Rule[] toDelete = referenceContras.Where(r => !checkedAccounts.Contains(r.GetComplementary(Current))).Distinct().ToArray();

      if (toDelete.Any())
      {
        PluginModelFacade.Delete(toDelete);
      }

      if (!Current.Split)
      {
        var checkedSimpleAccounts = referenceContras.Select(r => r.GetComplementary(Current)).Cast<IMainAccount>().Where(a => !a.Split).Distinct();
        // For an unsplit current account, blind contra rules among its split accounts and those of
        // the unsplit counterparts of its listed rules are deleted.
        var rulesToBeDeleted = Rule.GetBlindContras(Current.AccountsSplit.Union(checkedSimpleAccounts.SelectMany(a => a.AccountsSplit)).Distinct().ToArray()).ToArray();
        if (rulesToBeDeleted.Any())
        {
          PluginModelFacade.Delete(rulesToBeDeleted);
        }
      }

      // AddRuleIfMissing stores each rule under both orders of its pair, so (B,A) is not created
      // again after (A,B).
      var rulesToAdd = new HashGrid<IAccount, IAccount, Rule>();
      foreach (var account in checkedAccounts.Except(initialAccounts))
      {
        AddRuleIfMissing(rulesToAdd, Current, account);

        if (!Current.Split && !account.Split)
        {
          // Pairs the current account and its split accounts with the new account and its split
          // accounts, skipping existing contras. With splits A1 and B1, this adds A-B, A1-B1, A1-B
          // and A-B1, which is four rules.
          foreach (var split1 in Current.AccountsSplit.Union(new[] { Current }))
          {
            var contrasOfSplit1 = split1.GetContras();
            foreach (var split2 in account.AccountsSplit.Union(new[] { account }).Except(contrasOfSplit1))
            {
              AddRuleIfMissing(rulesToAdd, split1, split2);
            }
          }
        }
      }
      // Distinct collapses the two grid entries that share one rule.
      var rulesToAddArray = rulesToAdd.GetValues().Distinct().ToArray();
      if (rulesToAddArray.Any())
      {
        PluginModelFacade.Save(rulesToAddArray);
      }

      BaseControl.EndUpdate();

      Register();
    }
    protected override void UnPrepareControl()
    {
      BaseControl.DoubleClick -= Control_DoubleClick;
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
      BaseControl.AllowEdit = Access("accounting/management/edit_rules_contra");
    }

    private static void AddRuleIfMissing(HashGrid<IAccount, IAccount, Rule> rules, IAccount account1, IAccount account2)
    {
      if (!rules.ContainsKey(account1, account2))
      {
        var rule = new Rule(RuleType.Contra, account1, account2);
        rules[account1, account2] = rule;
        rules[account2, account1] = rule;
      }
    }
    private void Current_AddedRule(object sender, TypedEventArgs<Rule> e)
    {
      // Only contra rules that touch the current account are added to the list and raise a change.
      if (e.Argument.Type == RuleType.Contra)
      {
        if (e.Argument.Account1 == Current ||
          e.Argument.Account2 == Current)
        {
          BaseControl.Add(new List<Rule>() { e.Argument });
          OnChanged();
        }
      }
    }
    private void Control_DoubleClick(object sender, EventArgs e)
    {
      // Only account entries are passed on; other selections, or a null control, are ignored.
      if (BaseControl?.Selected is IMainAccount)
      {
        OnDemand((IMainAccount)BaseControl.Selected);
      }
    }
  }
}
