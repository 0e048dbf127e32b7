using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportOpList.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportOpList
{
  /// <summary>
  /// OpListData represents a 'rapport listopen posten'. It contains all data (balances) that could be described in such a rapport.
  /// This class can handle referentials like accounting unit, main account type and main account.
  /// </summary>
  public sealed partial class OpListData
  {
    /// <summary>
    /// A group of open items that share one main account. The items come from one credit, debit or
    /// zero selection of the parent report data.
    /// </summary>
    public class OpListGroup
    {
      private readonly List<OpListItem> _opListItems = new List<OpListItem>();

      public OpListGroup(IMainAccount account, OpListItem[] opListItems)
      {
        Condition.ArgumentIsNotNull(account, "account");
        Condition.ArgumentIsNotNull(opListItems, "opListItems");

        Account = account;
        _opListItems.AddRange(opListItems);
      }
      /// <summary>
      /// Gets the main account.
      /// </summary>
      public IMainAccount Account { get; private set; }
      /// <summary>
      /// Returns all include items.
      /// </summary>
      public IEnumerable<OpListItem> OpListItems { get { return _opListItems.AsEnumerable(); } }
      /// <summary>
      /// Get groups by combining a grouping account with open list items.
      /// </summary>
      public List<Tuple<IInternalAccount, List<OpListItem>>> GetGroups(IInternalAccountType accountTypeToGrouping)
      {
        Condition.ArgumentIsNotNull(accountTypeToGrouping, "accountTypeToGrouping");

        // Every accounting circle row of every item is gathered once, so an internal account
        // becomes a candidate group only when at least one row books it.
        var rows = OpListItems.SelectMany(oi => oi.AccountingCircleRows).ToList();
        var groups = accountTypeToGrouping.GetAvailableAccounts().OfType<IInternalAccount>().Where(
          groupAccount => rows.Any(c => c.Books(groupAccount))).Select(groupAccount =>
            new Tuple<IInternalAccount, List<OpListItem>>(
              groupAccount, GetOpenListItems(groupAccount, rows).ToList())).ToList();
        // Order matters: the unassigned group is added before the ambiguous check, so an item is
        // never counted in both of them.
        AddGroupNotGrouped(groups, accountTypeToGrouping);
        AddGroupNotUnique(groups, accountTypeToGrouping);
        // Groups can end up empty once ambiguous items are taken out, so empty ones are dropped
        // before they are sorted by number and then by name.
        return RemoveEmptyGroups(groups).OrderBy(g => g.Item1.Number).ThenBy(g => g.Item1.Name).ToList();
      }

      private void AddGroupNotGrouped(List<Tuple<IInternalAccount, List<OpListItem>>> groups, IInternalAccountType accountTypeToGrouping)
      {
        // An item that is in no internal account group at all goes into a synthetic "0-1" group.
        // That group uses the first available account class of the grouping type.
        var grouped = groups.SelectMany(g => g.Item2).ToList();
        // List.Contains compares by reference unless OpListItem overrides equality, so every check
        // here is done per item instance.
        var notGrouped = OpListItems.Where(oi => !grouped.Contains(oi)).ToList();
        if (notGrouped.Any())
        {
          var account = new InternalAccount(accountTypeToGrouping.GetAvailableAccountClasses().First());
          account.Add(new AccountData(account, "0-1", Resources.AccountNameNotAssigned, string.Empty, DateTime.Today, AccountCategory.Undefined, SubtotalCondition.Normal, false, true, true));
          groups.Add(new Tuple<IInternalAccount, List<OpListItem>>(account, notGrouped));
        }
      }
      private void AddGroupNotUnique(List<Tuple<IInternalAccount, List<OpListItem>>> groups, IInternalAccountType accountTypeToGrouping)
      {
        // An item that appears in two or more groups counts as ambiguous. It is taken out of every
        // group and is then shown once, in a synthetic "0-2" group.
        var grouped = groups.SelectMany(g => g.Item2).ToList();
        var notUnique = new List<OpListItem>();
        var seenItems = new List<OpListItem>();
        foreach (var g in grouped)
        {
          if (seenItems.Contains(g))
          {
            // An item in three groups is added here only once. It runs the removal loop below,
            // and it stays in the "0-2" group.
            if (!notUnique.Contains(g)) notUnique.Add(g);
          }
          else
          {
            seenItems.Add(g);
          }
        }

        if (notUnique.Any())
        {
          foreach (var opListItem in notUnique)
            foreach (var group in groups.Where(group => group.Item2.Contains(opListItem)))
              group.Item2.Remove(opListItem);
          var account = new InternalAccount(accountTypeToGrouping.GetAvailableAccountClasses().First());
          account.Add(new AccountData(account, "0-2", Resources.AccountNameNotUnique, string.Empty, DateTime.Today, AccountCategory.Undefined, SubtotalCondition.Normal, false, true, true));
          groups.Add(new Tuple<IInternalAccount, List<OpListItem>>(account, notUnique));
        }
      }

      private IEnumerable<OpListItem> GetOpenListItems(IInternalAccount account, IEnumerable<AccountingCircleRow> rows)
      {
        // An item belongs to a group when a single row books both the internal account and the
        // item's open item account. The two bookings must not come from separate rows.
        return _opListItems.Where(opListItem => rows.Any(r => r.Books(account) && r.Books(opListItem.OpenItem)));
      }
      private IEnumerable<Tuple<IInternalAccount, List<OpListItem>>> RemoveEmptyGroups(IEnumerable<Tuple<IInternalAccount, List<OpListItem>>> groups)
      {
        return groups.Where(g => g.Item2.Any());
      }
    }

    /// <summary>
    /// Item in open list.
    /// </summary>
    public sealed class OpListItem
    {
      private readonly List<AccountingCircleRow> _accountingCircleRows = new List<AccountingCircleRow>();

      public OpListItem(FullBalance balance, AccountingCircleRow[] accountingCircleRows)
      {
        Condition.ArgumentIsNotNull(balance, "balance");
        Condition.ArgumentIsNotNull(accountingCircleRows, "accountingCircleRows");

        Balance = balance;
        _accountingCircleRows.AddRange(accountingCircleRows);
      }

      /// <summary>
      /// List of accounting circle rows caused by open item.
      /// </summary>
      public IEnumerable<AccountingCircleRow> AccountingCircleRows { get { return _accountingCircleRows; } }
      /// <summary>
      /// Summation of balance.
      /// </summary>
      public decimal Amount { get { return Balance.Aggregate; } }
      /// <summary>
      /// Balance.
      /// </summary>
      public FullBalance Balance { get; private set; }
      /// <summary>
      /// Gets the open item, shortcut for Balance.Account.
      /// </summary>
      public IOpenItemAccount OpenItem { get { return (IOpenItemAccount)Balance.Account; } }
    }
  }
}
