/*
 * A WinForms control for editing one rule type between accounts of a current account type and
 * accounts of other types. Set stores that type, the existing rules and the rule type, then builds
 * the left tree of types, classes and accounts. Picking an account in the tree fills the right
 * checked list, with that account's current partners checked. Checking or unchecking there records
 * pending edits in RulesToAdd and RulesToDelete and leaves the existing rules array as it is. Both
 * views read the merged rule set from GetExistingRulesIncludeIntermediates. Set should run before
 * the tree or the left selector is used, because the type lists read _currentAccountType and
 * _ruleType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
  public class ControlRulesExtended : ControlStandard
  {
    /// <summary>
    /// Pending new rules. The property hands out this same list, so callers see and can change it
    /// while editing goes on.
    /// </summary>
    readonly List<Rule> _rulesToAdd = new List<Rule>();
    /// <summary>
    /// Pending removals. ProcessToDelete only ever adds instances taken from _existingRules.
    /// </summary>
    readonly List<Rule> _rulesToDelete = new List<Rule>();
    IAccountType _currentAccountType;
    /// <summary>
    /// Starts as an empty array, so the merged rule view also works before Set.
    /// </summary>
    Rule[] _existingRules = new Rule[0];
    RuleType _ruleType;

    IContainer components;
    Panel _panel0;
    SplitContainer _splitContainer;
    ControlVisibleSelection _controlVisibleSelectionLeft;
    ControlVisibleSelection _controlVisibleSelectionRight;
    ControlMandatoryClientTree _controlMandatoryClientTree;
    ControlListNumberNameDescriptionObject _controlAccounts;
    ComponentSearch _componentSearch;
    ContextMenuStrip _contextMenuStrip;

    public ControlRulesExtended()
    {
      InitializeComponent();
    }

    public bool AllowEdit
    {
      // Only the right list is disabled; the left tree can still be browsed.
      get => _controlAccounts.Enabled;
      set => _controlAccounts.Enabled = value;
    }

    public List<Rule> RulesToAdd => _rulesToAdd;

    public List<Rule> RulesToDelete => _rulesToDelete;

    private IEnumerable<IAccount> SelectedAccountsListView => _controlAccounts.GetSelected().OfType<IAccount>();

    private IAccount SelectedAccountTreeView => _controlMandatoryClientTree.Selected as IAccount;

    /// <summary>
    /// _existingRules, _currentAccountType and _ruleType are kept, so a later BuildView rebuilds
    /// from the last Set data.
    /// </summary>
    public void Clear()
    {
      _controlMandatoryClientTree.Clear();
      _controlAccounts.Clear();
      _rulesToAdd.Clear();
      _rulesToDelete.Clear();
    }

    /// <summary>
    /// Every rule must carry ruleType. The pending lists keep their contents across Set calls.
    /// </summary>
    public void Set(IAccountType accountType, Rule[] rules, RuleType ruleType)
    {
      Condition.ArgumentIsNotNull(accountType, "Die einzustellende Kontenart darf nicht null sein.");
      Condition.ArgumentIsNotNull(rules, "Die zusetzenden Regeln dürfen nicht null sein.");
      Condition.ArgumentIs(ruleType, rt => rt != RuleType.Undefined, nameof(ruleType), "Der Regeltyp muss festgelegt sein.");
      Condition.ArgumentsAre(rules, rule => rule.Type == ruleType,
        "Alle Buchungsregeln müssen vom gleichen Regeltyp sein.", "");

      _currentAccountType = accountType;
      _existingRules = rules;
      _ruleType = ruleType;
      BuildView();
    }

    private void _controlAccounts_Changed(object sender, EventArgs e)
    {
      // Reacts only when the tree selection is an account and the list has a selected row;
      // otherwise check changes are not recorded.
      if (SelectedAccountTreeView.IsNotNull() && SelectedAccountsListView.Any())
      {
        ProcessPossibleCheckedChanged();
        OnChanged();
      }
    }

    /// <summary>
    /// Compares checks with the merged rules. Example: tree account A, list B, C, D, rules A–B and
    /// A–C. If C is unchecked and D checked, the checked set is {B, D}: D has no rule and is added,
    /// C is unchecked but has a rule and is deleted.
    /// </summary>
    void ProcessPossibleCheckedChanged()
    {
      var account2 = SelectedAccountTreeView;

      var todoChecked = _controlAccounts.GetChecked().OfType<IAccount>().ToArray();
      var currentRules = GetExistingRulesIncludeIntermediates();

      // Hinzufügen
      var potentialToAdd =
        todoChecked.Where(a => currentRules.None(r => r.IsRuleToUndirected(a, account2)))
          .ToArray();
      if (potentialToAdd.Any())
      {
        ProcessToAdd(potentialToAdd);
      }

      // Löschen
      var potentialToDelete =
        _controlAccounts.GetValues().OfType<IAccount>().Except(todoChecked)
          .Where(a => currentRules.Any(r => r.IsRuleToUndirected(a, account2)))
          .ToArray();
      if (potentialToDelete.Any())
      {
        ProcessToDelete(potentialToDelete);
      }
    }

    void ProcessToAdd(IEnumerable<IAccount> accounts)
    {
      var account2 = SelectedAccountTreeView;

      foreach (var account in accounts)
      {
        // Clearing a pending deletion first undoes an earlier uncheck. A rule that is already in
        // _existingRules is then not added again, so re-checking restores the original rule
        // instead of making a duplicate.
        _rulesToDelete.RemoveAll(r => r.IsRuleToUndirected(account, account2));
        if (_rulesToAdd.None(r => r.IsRuleToUndirected(account, account2))
            && _existingRules.None(r => r.IsRuleToUndirected(account, account2)))
        {
          // The list account goes first and the tree account second.
          _rulesToAdd.Add(new Rule(_ruleType, account, account2));
        }
      }
    }

    void ProcessToDelete(IEnumerable<IAccount> accounts)
    {
      var account2 = SelectedAccountTreeView;

      foreach (var account in accounts)
      {
        // Undoes an earlier check. A rule that was only pending simply disappears and never
        // reaches _rulesToDelete.
        _rulesToAdd.RemoveAll(r => r.IsRuleToUndirected(account, account2));
        foreach (var ruleToDelete in _existingRules.Where(r => r.IsRuleToUndirected(account, account2)))
        {
          // Prevents duplicate entries when the same account is unchecked more than once.
          if (!_rulesToDelete.Contains(ruleToDelete))
          {
            _rulesToDelete.Add(ruleToDelete);
          }
        }
      }
    }

    private void _controlMandatoryClientTree_Changed(object sender, EventArgs e)
    {
      UpdateControlAccounts();
    }

    /// <summary>
    /// Rebuilds the tree, which also empties the right list until an account is picked again.
    /// </summary>
    private void _controlVisibleSelectionLeft_Changed(object sender, EventArgs e)
    {
      BuildView();
    }

    private void _controlVisibleSelectionRight_Changed(object sender, EventArgs e)
    {
      UpdateControlAccounts();
    }

    void BuildView()
    {
      _controlMandatoryClientTree.Clear();
      _controlAccounts.Clear();

      var accountTypesLeftSide = GetAccountTypesToShow().ToArray();
      var accountsLeftSide = GetAccountsLeftSideToShow(accountTypesLeftSide).ToArray();
      // Only the classes of the accounts actually shown become tree nodes.
      var accountClassesLeftSide = accountsLeftSide.Select(a => a.Class).Distinct();

      _controlMandatoryClientTree.Add(accountTypesLeftSide);
      _controlMandatoryClientTree.Add(accountClassesLeftSide);
      _controlMandatoryClientTree.Add(accountsLeftSide);
    }

    IEnumerable<IAccount> GetAccountsLeftSideToShow(IAccountType[] accountTypes)
    {
      var allAccounts = accountTypes.SelectMany(t => t.GetAvailableAccounts());

      if (ShowCompleteOnLeftSide())
      {
        return allAccounts;
      }

      if (ShowAccountTypesAndAccountsWithRules())
      {
        // The predicate is lazy and rebuilds the merged rules for each account when enumerated.
        // BuildView materializes it with ToArray.
        return allAccounts.Where(a => GetExistingRulesIncludeIntermediates().Any(r => r.IsRuleTo(a)));
      }

      return new IAccount[0];
    }

    IEnumerable<IAccountType> GetAccountTypesToShow()
    {
      if (ShowCompleteOnLeftSide())
      {
        return GetAccountTypesCompleteOnLeftSide();
      }

      if (ShowAccountTypesAndAccountsWithRules())
      {
        return GetAccountTypesWithRules();
      }

      return new IAccountType[0];
    }

    IEnumerable<IAccountType> GetAccountTypesCompleteOnLeftSide()
    {
      // Contra offers the client's main types that are not managed. Branch offers the types in the
      // current type's set that pass IsEditableBranchRuleAccountType. In both cases the current
      // type is left out, and any other rule type throws.
      switch (_ruleType)
      {
        case RuleType.Contra:
          return _currentAccountType.MandatoryClient
            .GetAvailableMainTypes()
            .Where(at => !at.IsManaged && at != _currentAccountType);
        case RuleType.Branch:
          return _currentAccountType.GetSet()
            .Where(at => at != _currentAccountType && IsEditableBranchRuleAccountType(at));
        default:
          throw new InvalidOperationException("RuleType wird nicht unterstützt");
      }
    }

    IEnumerable<IAccountType> GetAccountTypesWithRules()
    {
      switch (_ruleType)
      {
        case RuleType.Contra:
          // Takes the types of accounts on either side of a merged rule and filters them as the
          // complete variant does.
          return Rule
            .GetAccounts(GetExistingRulesIncludeIntermediates(), RuleSide.Both)
            .Select(a => a.Type)
            .Distinct()
            .Where(at => !at.IsManaged && at != _currentAccountType);
        case RuleType.Branch:
          return Rule
            .GetAccounts(GetExistingRulesIncludeIntermediates(), RuleSide.Both)
            .Select(a => a.Type)
            .Distinct()
            .Where(at => at != _currentAccountType && at.IsNotOpenItemType() && !at.IsManaged);
        default:
          throw new InvalidOperationException("RuleType wird nicht unterstützt");
      }
    }

    static bool IsEditableBranchRuleAccountType(IAccountType accountType)
    {
      return accountType.IsNotOpenItemType() && !accountType.IsManaged;
    }

    /// <summary>
    /// Existing rules not matched by any pending deletion, followed by the pending additions. It is
    /// lazy, so it shows the lists as they are when enumerated.
    /// </summary>
    IEnumerable<Rule> GetExistingRulesIncludeIntermediates()
    {
      return _existingRules
        .Where(r => _rulesToDelete.None(toDelete => toDelete.IsRuleToUndirected(r.Account1, r.Account2)))
        .Concat(_rulesToAdd);
    }

    bool ShowAccountTypesAndAccountsWithRules()
    {
      return !_controlVisibleSelectionLeft.ShowAll;
    }

    bool ShowCompleteOnLeftSide()
    {
      return _controlVisibleSelectionLeft.ShowAll;
    }

    /// <summary>
    /// With ShowAll the list holds every account of the current type by number. Otherwise it holds
    /// only the tree account's partners, ordered by type number and then by number. In both cases
    /// the partners are checked.
    /// </summary>
    void UpdateControlAccounts()
    {
      _controlAccounts.Clear();

      if (_controlMandatoryClientTree.Selected is IAccount)
      {
        // Takes the merged rules that touch the tree account and collects the accounts
        // Rule.GetAccounts yields relative to it.
        var currentRules = Rule.GetAccounts(
          GetExistingRulesIncludeIntermediates().Where(r => r.IsRuleTo(SelectedAccountTreeView)),
          SelectedAccountTreeView).ToArray();

        _controlAccounts.AddRange(
          _controlVisibleSelectionRight.ShowAll
            ? _currentAccountType.GetAvailableAccounts().OrderBy(a => a.Number)
            : currentRules.OrderBy(a => a.Type.Number).ThenBy(a => a.Number));

        if (currentRules.Any())
        {
          _controlAccounts.SetChecked(currentRules);
        }
      }
      else
      {
        // A type or class node in the tree leaves the list empty.
        _controlAccounts.Clear();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        // components owns the search component and the context menu created in
        // InitializeComponent.
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Left pane: the tree below its visibility selector. Right pane: a multi-select checkbox list
    /// below its own selector. The search component works on the list through the context menu, and
    /// all three Changed handlers are wired here with layout suspended.
    /// </summary>
    void InitializeComponent()
    {
      components = new Container();
      _panel0 = new Panel();
      _splitContainer = new SplitContainer();
      _controlMandatoryClientTree = new ControlMandatoryClientTree();
      _controlVisibleSelectionLeft = new ControlVisibleSelection();
      _controlAccounts = new ControlListNumberNameDescriptionObject();
      _controlVisibleSelectionRight = new ControlVisibleSelection();
      _componentSearch = new ComponentSearch(components);
      _contextMenuStrip = new ContextMenuStrip(components);
      _panel0.SuspendLayout();
      ((ISupportInitialize)_splitContainer).BeginInit();
      _splitContainer.Panel1.SuspendLayout();
      _splitContainer.Panel2.SuspendLayout();
      _splitContainer.SuspendLayout();
      SuspendLayout();

      _panel0.Controls.Add(_splitContainer);
      _panel0.Dock = DockStyle.Fill;
      _panel0.Location = new Point(0, 0);
      _panel0.Name = "_panel0";
      _panel0.Size = new Size(487, 499);
      _panel0.TabIndex = 0;

      _splitContainer.Dock = DockStyle.Fill;
      _splitContainer.Location = new Point(0, 0);
      _splitContainer.Name = "_splitContainer";
      _splitContainer.Panel1.Controls.Add(_controlMandatoryClientTree);
      _splitContainer.Panel1.Controls.Add(_controlVisibleSelectionLeft);
      _splitContainer.Panel2.Controls.Add(_controlAccounts);
      _splitContainer.Panel2.Controls.Add(_controlVisibleSelectionRight);
      _splitContainer.Size = new Size(487, 499);
      _splitContainer.SplitterDistance = 209;
      _splitContainer.TabIndex = 0;

      _controlMandatoryClientTree.AutoScroll = true;
      _controlMandatoryClientTree.CheckBoxes = false;
      _controlMandatoryClientTree.ContextMain = null;
      _controlMandatoryClientTree.DefaultContextMenuStrip = null;
      _controlMandatoryClientTree.Dock = DockStyle.Fill;
      _controlMandatoryClientTree.Location = new Point(0, 83);
      _controlMandatoryClientTree.Name = "_controlMandatoryClientTree";
      _controlMandatoryClientTree.ReadOnly = false;
      _controlMandatoryClientTree.Size = new Size(209, 416);
      _controlMandatoryClientTree.TabIndex = 3;
      _controlMandatoryClientTree.Changed += _controlMandatoryClientTree_Changed;

      _controlVisibleSelectionLeft.AutoCreateMenuForContext = false;
      _controlVisibleSelectionLeft.ContextMain = null;
      _controlVisibleSelectionLeft.DefaultContextMenuStrip = null;
      _controlVisibleSelectionLeft.Dock = DockStyle.Top;
      _controlVisibleSelectionLeft.Location = new Point(0, 0);
      _controlVisibleSelectionLeft.Name = "_controlVisibleSelectionLeft";
      _controlVisibleSelectionLeft.Padding = new Padding(0, 0, 0, 8);
      _controlVisibleSelectionLeft.ShowAll = false;
      _controlVisibleSelectionLeft.Size = new Size(209, 83);
      _controlVisibleSelectionLeft.TabIndex = 2;
      _controlVisibleSelectionLeft.Changed += _controlVisibleSelectionLeft_Changed;

      _controlAccounts.CheckBoxes = true;
      _controlAccounts.ContextMain = null;
      _controlAccounts.ContextMenuStrip = _contextMenuStrip;
      _controlAccounts.DefaultContextMenuStrip = null;
      _controlAccounts.Dock = DockStyle.Fill;
      _controlAccounts.ImageList = null;
      _controlAccounts.Location = new Point(0, 83);
      _controlAccounts.MultiSelect = true;
      _controlAccounts.Name = "_controlAccounts";
      _controlAccounts.Selected = null;
      _controlAccounts.Size = new Size(274, 416);
      _controlAccounts.TabIndex = 3;
      _controlAccounts.Changed += _controlAccounts_Changed;

      _controlVisibleSelectionRight.AutoCreateMenuForContext = false;
      _controlVisibleSelectionRight.ContextMain = null;
      _controlVisibleSelectionRight.DefaultContextMenuStrip = null;
      _controlVisibleSelectionRight.Dock = DockStyle.Top;
      _controlVisibleSelectionRight.Location = new Point(0, 0);
      _controlVisibleSelectionRight.Name = "_controlVisibleSelectionRight";
      _controlVisibleSelectionRight.Padding = new Padding(0, 0, 0, 8);
      _controlVisibleSelectionRight.ShowAll = false;
      _controlVisibleSelectionRight.Size = new Size(274, 83);
      _controlVisibleSelectionRight.TabIndex = 2;
      _controlVisibleSelectionRight.Changed += _controlVisibleSelectionRight_Changed;

      _componentSearch.FormStartPosition = FormStartPosition.Manual;
      _componentSearch.NotifyFailedSearch = false;
      _componentSearch.SimpleSearch = _controlAccounts;
      _componentSearch.ToolStrip = _contextMenuStrip;

      _contextMenuStrip.Name = "_contextMenuStrip";
      _contextMenuStrip.Size = new Size(166, 48);

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(_panel0);
      Name = "ControlRulesExtended";
      Size = new Size(487, 499);
      _panel0.ResumeLayout(false);
      _splitContainer.Panel1.ResumeLayout(false);
      _splitContainer.Panel2.ResumeLayout(false);
      ((ISupportInitialize)_splitContainer).EndInit();
      _splitContainer.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
