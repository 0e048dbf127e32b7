using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportOpList
{
  public sealed partial class OpListData
  {
    /// <summary>
    /// Adds range of accociated balances (loading report ledger uses complete set 
    /// of balances to find transactions which belong in).
    /// </summary>
    public void AddRange(IEnumerable<FullBalance> balances)
    {
      _balances.AddRange(balances);
    }
    /// <summary>
    /// Adds one or more accounting circles, the balance-part of the circle will
    /// indicate which accounts are involved to generate balances.
    /// </summary>
    public void AddRange(AccountingCircle[] accountingCircles)
    {
      Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");

      _accountingCircles.AddRange(accountingCircles);
    }

    /// <summary>
    /// Gets the balance using the specified open item.
    /// </summary>
    public FullBalance GetBalance(IOpenItemAccount openItem)
    {
      // This returns null when no balance belongs to the open item. In explicit unit mode it also
      // runs the partial conversion again on every call.
      return GetBalances().FirstOrDefault(b => b.Account == openItem);
    }
    /// <summary>
    /// Gets all op-list groups which has a credit.
    /// </summary>
    public List<OpListGroup> GetCredits()
    {
      // Every call regroups and recomputes the balances. A main account goes into the credit,
      // debit or zero list depending on the sign of its summed aggregate, so each account lands in
      // exactly one of the three.
      return GetGroupedCreditBalances().Select(g => CreateOpListGroup(g.Key, g.ToArray())).OrderBy(g => g.Account.Number).ToList();
    }
    /// <summary>
    /// Gets all op-list groups which has a debit.
    /// </summary>
    public List<OpListGroup> GetDebits()
    {
      return GetGroupedDebitBalances().Select(g => CreateOpListGroup(g.Key, g.ToArray())).OrderBy(g => g.Account.Number).ToList();
    }
    /// <summary>
    /// Gets all op-list groups which sum up to zero.
    /// </summary>
    public List<OpListGroup> GetZeros()
    {
      return GetGroupedZeroBalances().Select(g => CreateOpListGroup(g.Key, g.ToArray())).OrderBy(g => g.Account.Number).ToList();
    }

    private OpListGroup CreateOpListGroup(IMainAccount account, IEnumerable<FullBalance> balances)
    {
      return new OpListGroup(account, CreateOpListItems(balances).ToArray());
    }
    private IEnumerable<OpListItem> CreateOpListItems(IEnumerable<FullBalance> balances)
    {
      return balances.Select(b => new OpListItem(b, GetAccountingCircleRows(b).ToArray()));
    }
    private IEnumerable<AccountingCircleRow> GetAccountingCircleRows(FullBalance balance)
    {
      // Rows are filtered to those that book this balance's account. When a unit is chosen
      // explicitly, only that unit's rows are kept, so the details match the partial balances.
      var accountingCircleRows = _accountingCircles.SelectMany(c => c.GetAccountingRows()).Where(r => r.Books(balance.Account));
      return IsExplicitAccountingUnit ? accountingCircleRows.Where(r => r.AccountingUnit == AccountingUnit) : accountingCircleRows;
    }
    private IEnumerable<FullBalance> GetBalances()
    {
      // With an explicit unit, only balances that have a part for that unit are kept, and that
      // copied list is then converted to partial. ToImpartial is called on the shared list itself,
      // which brings it back to the whole view on the next call.
      if (IsExplicitAccountingUnit)
      {
        var partial = _balances.Where(b => b.HasPart(AccountingUnit)).ToList();
        partial.ToPartial(AccountingUnit, Quantified);
        return partial;
      }
      _balances.ToImpartial();
      return _balances;
    }
    private IEnumerable<IGrouping<IMainAccount, FullBalance>> GetGroupedBalances()
    {
      // The cast assumes every balance that was added belongs to an open item account. A balance
      // on any other kind of account makes this throw.
      return GetBalances().GroupBy(b => ((IOpenItemAccount)b.Account).MainAccount);
    }
    private IEnumerable<IGrouping<IMainAccount, FullBalance>> GetGroupedCreditBalances()
    {
      // Because the sign check is made on the group sum, a main account with debits of 100 and
      // credits of -150 appears only as a credit of -50.
      return GetGroupedBalances().Where(g => Sum(g) < 0);
    }
    private IEnumerable<IGrouping<IMainAccount, FullBalance>> GetGroupedDebitBalances()
    {
      return GetGroupedBalances().Where(g => Sum(g) > 0);
    }
    private IEnumerable<IGrouping<IMainAccount, FullBalance>> GetGroupedZeroBalances()
    {
      return GetGroupedBalances().Where(g => Sum(g) == 0);
    }
    private static decimal Sum(IEnumerable<FullBalance> balances)
    {
      return balances.Sum(b => b.Aggregate);
    }
  }
}
