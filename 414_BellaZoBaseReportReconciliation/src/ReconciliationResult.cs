/*
 * Sorts reconciliation rows for one query into buckets and totals them per contra account.
 * AddRange files each row by three tests: whether its main account is a compensation or a nominal
 * account of the query, what kind of contra account it has, and whether its matched booking is
 * dated before or after the query window. It then splits each bucket by accounting side. The Get
 * methods union related buckets back together, group them by contra account and turn each group
 * into a ReconciliationSubtotal. Subtotal lists are rebuilt on every call, so rows added later
 * show up in the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportReconciliation
{
  public sealed class ReconciliationResult
  {
    #region Constructors

    /// <summary>
    /// The query is required because AddRange reads its CompensationAccounts, NominalAccounts,
    /// Begin and End for every row. A null query is rejected here rather than failing later inside
    /// AddRange.
    /// </summary>
    public ReconciliationResult(ReconciliationQuery query)
    {
      Condition.ArgumentIsNotNull(query, "query");
      Query = query;
    }

    #endregion



    #region Properties

    /// <summary>
    /// Query is a public field, so it can be replaced after construction; AddRange always uses the
    /// query current when it runs.
    /// </summary>
    public ReconciliationQuery Query;
    public decimal SumCompensation { get; set; }
    public decimal SumNominal { get; set; }
    /// <summary>
    /// Each bucket name encodes the main-account set, the contra category and the side. The contra
    /// category is another account, an open-item account, or a compensation or nominal contra
    /// booked before Begin or after End.
    /// </summary>
    public List<ReconciliationRow> CompensationRowsContraOtherAccountsCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsContraOtherAccountsDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithContraOpenCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithContraOpenDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithCompensationContraTooEarlyCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithCompensationContraTooEarlyDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithCompensationContraTooLateCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithCompensationContraTooLateDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithNominalContraTooEarlyCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithNominalContraTooEarlyDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithNominalContraTooLateCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> CompensationRowsWithNominalContraTooLateDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsContraOtherAccountsCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsContraOtherAccountsDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithContraOpenCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithContraOpenDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithCompensationContraTooEarlyCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithCompensationContraTooEarlyDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithCompensationContraTooLateCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithCompensationContraTooLateDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithNominalContraTooEarlyCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithNominalContraTooEarlyDebit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithNominalContraTooLateCredit = new List<ReconciliationRow>();
    public List<ReconciliationRow> NominalRowsWithNominalContraTooLateDebit = new List<ReconciliationRow>();

    #endregion



    #region Methods

    /// <summary>
    /// Rows are appended to the existing buckets, so calling AddRange twice with the same rows
    /// stores them twice. The Union calls in the Get methods then collapse rows that compare equal.
    /// </summary>
    public void AddRange(IEnumerable<ReconciliationRow> rows)
    {
      Condition.ArgumentIsNotNull(rows, "rows");

      foreach (var r in rows)
      {
        // Compensation is tested before nominal, so an account in both sets is treated as
        // compensation. Rows whose main account is in neither set are skipped and stored nowhere.
        if (Query.CompensationAccounts.Contains(r.MainAccount))
        {
          // The contra is taken from the match's main account through GetIfNotNull, with
          // ContraAccount passed as the fallback. The same expression recurs in every branch and
          // in every grouping key, so a change must be made in all places.
          if (Query.CompensationAccounts.Contains(r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)))
          {
            // Only a match booked before Begin or after End is kept, and both bounds are
            // inclusive. With Begin at day 10 and End at day 20, a match on day 5 lands in
            // TooEarly and one on day 25 in TooLate. A match on day 10, 15 or 20, or no match at
            // all, leaves the row in no bucket.
            if (r.Match != null && r.Match.AccountingCircle.AccountingDate < Query.Begin)
            {
              // Any side other than Debit goes to the Credit list, here and in every split below.
              if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
                CompensationRowsWithCompensationContraTooEarlyDebit.Add(r);
              else
                CompensationRowsWithCompensationContraTooEarlyCredit.Add(r);
            }

            else if (r.Match != null && r.Match.AccountingCircle.AccountingDate > Query.End)
            {
              if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
                CompensationRowsWithCompensationContraTooLateDebit.Add(r);
              else
                CompensationRowsWithCompensationContraTooLateCredit.Add(r);
            }
          }

          else if (Query.NominalAccounts.Contains(r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)))
          {
            // Same date test as above, filling the nominal-contra buckets of compensation rows;
            // rows matched inside the window are again dropped.
            if (r.Match != null && r.Match.AccountingCircle.AccountingDate < Query.Begin)
            {
              if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
                CompensationRowsWithNominalContraTooEarlyDebit.Add(r);
              else
                CompensationRowsWithNominalContraTooEarlyCredit.Add(r);
            }

            else if (r.Match != null && r.Match.AccountingCircle.AccountingDate > Query.End)
            {
              if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
                CompensationRowsWithNominalContraTooLateDebit.Add(r);
              else
                CompensationRowsWithNominalContraTooLateCredit.Add(r);
            }
          }

          else if (r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount).UseOpenItems)
          {
            // Reached only when the contra is in neither account set. UseOpenItems separates
            // open-item contra accounts from all others, and no date test applies to either
            // bucket.
            if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
              CompensationRowsWithContraOpenDebit.Add(r);
            else
              CompensationRowsWithContraOpenCredit.Add(r);
          }

          else
          {
            // Fallthrough bucket for contra accounts outside both query sets that are not kept on
            // open items.
            if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
              CompensationRowsContraOtherAccountsDebit.Add(r);
            else
              CompensationRowsContraOtherAccountsCredit.Add(r);
          }
        }

        else if (Query.NominalAccounts.Contains(r.MainAccount))
        {
          // Mirrors the compensation branch with the sets swapped: a nominal contra is tested
          // first, then a compensation contra, then open items.
          if (Query.NominalAccounts.Contains(r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)))
          {
            // As for compensation rows, a match inside the window or a missing match leaves the
            // row unstored.
            if (r.Match != null && r.Match.AccountingCircle.AccountingDate < Query.Begin)
            {
              if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
                NominalRowsWithNominalContraTooEarlyDebit.Add(r);
              else
                NominalRowsWithNominalContraTooEarlyCredit.Add(r);
            }

            else if (r.Match != null && r.Match.AccountingCircle.AccountingDate > Query.End)
            {
              if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
                NominalRowsWithNominalContraTooLateDebit.Add(r);
              else
                NominalRowsWithNominalContraTooLateCredit.Add(r);
            }
          }

          else if (Query.CompensationAccounts.Contains(r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)))
          {
            // Nominal rows with a compensation contra use the same inclusive window test.
            if (r.Match != null && r.Match.AccountingCircle.AccountingDate < Query.Begin)
            {
              if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
                NominalRowsWithCompensationContraTooEarlyDebit.Add(r);
              else
                NominalRowsWithCompensationContraTooEarlyCredit.Add(r);
            }

            else if (r.Match != null && r.Match.AccountingCircle.AccountingDate > Query.End)
            {
              if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
                NominalRowsWithCompensationContraTooLateDebit.Add(r);
              else
                NominalRowsWithCompensationContraTooLateCredit.Add(r);
            }
          }

          else if (r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount).UseOpenItems)
          {
            // No date test here either; only the contra's UseOpenItems flag decides this bucket.
            if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
              NominalRowsWithContraOpenDebit.Add(r);
            else
              NominalRowsWithContraOpenCredit.Add(r);
          }

          else
          {
            if (r.AccountingSide == Base.Lib.AccountingSide.Debit)
              NominalRowsContraOtherAccountsDebit.Add(r);
            else
              NominalRowsContraOtherAccountsCredit.Add(r);
          }
        }
      }
    }

    public List<ReconciliationSubtotal> GetCompensationEarlier()
    {
      // Union joins the four too-early buckets and removes duplicate rows. The groups use the same
      // contra expression as AddRange and are ordered by account Number. Amount sums each row's
      // amount passed through its side's StepDown, so entries on one account can cancel. A group
      // whose rows step down to 100 and -100 totals 0 and is removed from the result.
      return CompensationRowsWithCompensationContraTooEarlyCredit.Union(CompensationRowsWithCompensationContraTooEarlyDebit).Union(CompensationRowsWithNominalContraTooEarlyCredit).Union(CompensationRowsWithNominalContraTooEarlyDebit).GroupBy(r => r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)).OrderBy(g => g.Key.Number).Select(g => new ReconciliationSubtotal() { Account = g.Key, Amount = g.Sum(r => r.AccountingSide.StepDown(r.Amount)), Count = g.Count(), Rows = g.ToList() }).Where(s => s.Amount != 0M).ToList();
    }

    public decimal GetCompensationEarlierSum()
    {
      // Rebuilds the whole subtotal list on each call; dropping zero groups does not change the
      // total.
      return GetCompensationEarlier().Sum(s => s.Amount);
    }

    public List<ReconciliationSubtotal> GetCompensationOtherOrOpen()
    {
      // Same pipeline as GetCompensationEarlier, applied to the other-account and open-item
      // buckets of compensation rows. Those buckets were never filtered by date.
      return CompensationRowsContraOtherAccountsCredit.Union(CompensationRowsContraOtherAccountsDebit).Union(CompensationRowsWithContraOpenCredit).Union(CompensationRowsWithContraOpenDebit).GroupBy(r => r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)).OrderBy(g => g.Key.Number).Select(g => new ReconciliationSubtotal() { Account = g.Key, Amount = g.Sum(r => r.AccountingSide.StepDown(r.Amount)), Count = g.Count(), Rows = g.ToList() }).Where(s => s.Amount != 0M).ToList();
    }

    public decimal GetCompensationOtherOrOpenSum()
    {
      // Rebuilds the list each time, so the total reflects every AddRange call made so far.
      return GetCompensationOtherOrOpen().Sum(s => s.Amount);
    }

    public List<ReconciliationSubtotal> GetCompensationLater()
    {
      // Same pipeline over the four too-late buckets of compensation rows, ordered by contra
      // account Number, with zero totals removed.
      return CompensationRowsWithCompensationContraTooLateCredit.Union(CompensationRowsWithCompensationContraTooLateDebit).Union(CompensationRowsWithNominalContraTooLateCredit).Union(CompensationRowsWithNominalContraTooLateDebit).GroupBy(r => r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)).OrderBy(g => g.Key.Number).Select(g => new ReconciliationSubtotal() { Account = g.Key, Amount = g.Sum(r => r.AccountingSide.StepDown(r.Amount)), Count = g.Count(), Rows = g.ToList() }).Where(s => s.Amount != 0M).ToList();
    }

    public List<ReconciliationSubtotal> GetNominalEarlier()
    {
      // Same grouping over the too-early buckets of nominal rows, covering both nominal and
      // compensation contras.
      return NominalRowsWithCompensationContraTooEarlyCredit.Union(NominalRowsWithCompensationContraTooEarlyDebit).Union(NominalRowsWithNominalContraTooEarlyCredit).Union(NominalRowsWithNominalContraTooEarlyDebit).GroupBy(r => r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)).OrderBy(g => g.Key.Number).Select(g => new ReconciliationSubtotal() { Account = g.Key, Amount = g.Sum(r => r.AccountingSide.StepDown(r.Amount)), Count = g.Count(), Rows = g.ToList() }).Where(s => s.Amount != 0M).ToList();
    }

    public List<ReconciliationSubtotal> GetNominalLater()
    {
      // Same grouping over the too-late buckets of nominal rows.
      return NominalRowsWithCompensationContraTooLateCredit.Union(NominalRowsWithCompensationContraTooLateDebit).Union(NominalRowsWithNominalContraTooLateCredit).Union(NominalRowsWithNominalContraTooLateDebit).GroupBy(r => r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)).OrderBy(g => g.Key.Number).Select(g => new ReconciliationSubtotal() { Account = g.Key, Amount = g.Sum(r => r.AccountingSide.StepDown(r.Amount)), Count = g.Count(), Rows = g.ToList() }).Where(s => s.Amount != 0M).ToList();
    }

    public List<ReconciliationSubtotal> GetNominalOtherOrOpen()
    {
      // Same grouping over the other-account and open-item buckets of nominal rows, which AddRange
      // filled without any date test.
      return NominalRowsContraOtherAccountsCredit.Union(NominalRowsContraOtherAccountsDebit).Union(NominalRowsWithContraOpenCredit).Union(NominalRowsWithContraOpenDebit).GroupBy(r => r.Match.GetIfNotNull(m => m.MainAccount, r.ContraAccount)).OrderBy(g => g.Key.Number).Select(g => new ReconciliationSubtotal() { Account = g.Key, Amount = g.Sum(r => r.AccountingSide.StepDown(r.Amount)), Count = g.Count(), Rows = g.ToList() }).Where(s => s.Amount != 0M).ToList();
    }

    #endregion
  }
}
