/*
 * Collects the entries behind one cell into a Details result. Balances from accounting circles
 * dated before the begin date are summed into one forward amount. Each nonzero balance from later
 * circles becomes its own Detail. AddRange fills the same object that GetDetails returns.
 */
using BellaZo.Base.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Mapping.ShowCellDetails
{
  public sealed class CreatorDetails
  {
    readonly DateTime _begin;
    readonly QueryByDateFieldParameter _query;
    readonly Details _details;

    public CreatorDetails(String title, QueryByDateFieldParameter query, DateTime begin)
    {
      _query = query;
      _begin = begin;
      _details = new Details { Text = title, Begin = query.Begin, End = query.End, TransactionData = query.TransactionData };
    }

    public void AddRange(List<AccountingCircle> accountingCircles)
    {
      _details.Forward = GetForward(accountingCircles);

      // A circle dated exactly on the begin date is listed here, not carried forward.
      foreach (var accountingCircle in accountingCircles.Where(c => c.AccountingDate >= _begin))
      {
        foreach (var balance in accountingCircle.GetSimpleBalances(_query).Where(b => b.Amount != 0))
        {
          var detail = new Detail { Balance = balance, AccountingCircle = accountingCircle };
          _details.Add(detail);
        }
      }
    }

    public Details GetDetails() => _details;

    Decimal? GetForward(IEnumerable<AccountingCircle> accountingCircles)
    {
      var accumulator = new SimpleBalanceAccumulator();
      accumulator.AddRange(accountingCircles.Where(c => c.AccountingDate < _begin).SelectMany(c => c.GetSimpleBalances(_query)));

      // Null when no balance is accumulated; more than one balance makes SingleOrDefault throw.
      var balance = accumulator.GetBalances().SingleOrDefault();
      return balance == null ? null : (Decimal?)balance.Amount;
    }
  }
}
