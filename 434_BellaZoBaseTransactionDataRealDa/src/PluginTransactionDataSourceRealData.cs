/*
 * Reads accounting circles, full balances and simple balances by running named statements through
 * PluginDirectData and turning the single returned table into result objects. Queries whose only
 * account filter is an explicit account list are batched: one group with matching period and
 * settings shares a single statement, and the rows are routed back to their query through an
 * account-to-query dictionary. Every other query picks its statement by how many account filters
 * it has. With no filters it uses the mandatory-client statement, with one filter up to one less
 * than the number of statements it uses the statement at that index, and with more it falls back
 * to the base class or to in-memory matching. Full balances for unbatched queries run as tasks, at
 * most three at a time. Simple balances run one after another. The ToParameter iterators build
 * parameter lists in the fixed order the statements expect.
 */
namespace BellaZo.Base.TransactionDataRealData
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Diagnostics;
  using System.Linq;
  using System.Threading.Tasks;
  using BellaZo.Base.Lib;
  using BellaZo.MelnoFen.Lib;

  /// <summary>
  /// Extends the shared transaction data source and adds circle lookups by id, journal, document
  /// number and search, plus the last journal number.
  /// </summary>
  public sealed class PluginTransactionDataSourceRealData : PluginTransactionDataSource, IPluginTransactionDataSourceRealData
  {
    /// <summary>
    /// Only accounting-date queries have filter-specific statements, for one to three filters.
    /// Document-date and creation-date queries supply one statement, so any filter sends them to
    /// the unfiltered statement followed by in-memory matching in the private overload.
    /// </summary>
    public override AccountingCircleResult GetAccountingCircles(QueryByDateFieldParameter[] queries)
    {
      Condition.ArgumentIsNotNull(queries, "queries");
      Condition.ArgumentsAreNotNull(queries, "queries");

      var result = new AccountingCircleResult(queries);
      foreach (var que in queries)
      {
        // A DateField value that matches no case leaves this empty list, and the query still gets
        // an empty entry in the result.
        var circles = new List<AccountingCircle>();
        switch (que.DateField)
        {
          case AccountingCircle.DateEnum.AccountingDate:
            circles = GetAccountingCircles(que,
                                           CustomizeStatementName("select_accounting_circle_accounting_date_mandatory_client", que),
                                           CustomizeStatementName("select_accounting_circle_accounting_date_query_parameter_1", que),
                                           CustomizeStatementName("select_accounting_circle_accounting_date_query_parameter_2", que),
                                           CustomizeStatementName("select_accounting_circle_accounting_date_query_parameter_3", que));
            break;
          case AccountingCircle.DateEnum.DocumentDate:
            circles = GetAccountingCircles(que, CustomizeStatementName("select_accounting_circle_document_date_mandatory_client", que));
            break;
          case AccountingCircle.DateEnum.CreationDate:
            circles = GetAccountingCircles(que, CustomizeStatementName("select_accounting_circle_creation_date_mandatory_client", que));
            break;
        }

        circles.SetSourceInformation(SourceId, Properties.Resources.Caption);
        result.AddRange(que, circles);
      }

      return result;
    }

    public IEnumerable<AccountingCircle> GetAccountingCircles(params int[] ids)
    {
      Condition.ArgumentIsNotNull(ids, "ids");
      // An empty id list is rejected, so callers holding possibly empty lists must check first, as
      // the search overload does.
      Condition.ArgumentsAreNotEmpty(ids, "ids", "Die Auflistung ist leer.");
      var circles = GetAccountingCircles("select_accounting_circle_ids", ids);
      SetSourceInformation(circles);
      return circles;
    }

    public IEnumerable<AccountingCircle> GetAccountingCircles(QueryByJournalParameter query)
    {
      Condition.ArgumentIsNotNull(query, "query");
      var circles = GetAccountingCircles("select_accounting_circle_journal", query.Begin, query.End, query.MandatoryClient);
      SetSourceInformation(circles);
      return circles;
    }

    public IEnumerable<AccountingCircle> GetAccountingCircles(QueryByDocumentNumberParameter query)
    {
      Condition.ArgumentIsNotNull(query, "query");
      var circles = GetAccountingCircles("select_accounting_circle_document_numbers", query.MandatoryClient, query.DocumentNumbers);
      SetSourceInformation(circles);
      return circles;
    }

    public IEnumerable<AccountingCircle> GetAccountingCircles(QueryBySearchParameter query)
    {
      Condition.ArgumentIsNotNull(query, "query");
      // The statement must return exactly one table, whose first column holds the circle ids as
      // int.
      var ids = PluginDirectData.ExecuteRead(Namespace, "select_account_circle_ids_mandatory_client_accounting_date_assessment_independent", query.MandatoryClient, query.Begin, query.End).Single();
      var circleIds = ids.Rows.Cast<DataRow>().Select(r => (int)r[0]).ToArray();
      // Returning early avoids calling the id overload with an empty array, which it would reject.
      if (!circleIds.Any())
      {
        return new List<AccountingCircle>();
      }

      return GetAccountingCircles(circleIds);
    }

    public int GetLastJournal(IMandatoryClient mandatoryClient)
    {
      Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");

      var o = PluginDirectData.ExecuteScalar(Namespace, "last_journal_number", mandatoryClient);
      // Any result that is not an int, such as an empty or null result, is reported as journal 0.
      return o is int ? (int)o : 0;
    }

    /// <summary>
    /// Example with the four accounting-date statements: two filters run statements[2] with filter
    /// parameters. Five filters exceed the statement list, so statements[0] runs for the whole
    /// mandatory client and query.Match keeps the matching circles.
    /// </summary>
    private List<AccountingCircle> GetAccountingCircles(QueryByDateFieldParameter query, params string[] statements)
    {
      var count = query.GetAccountFilter().Count();
      if (count == 0)
      {
        return GetAccountingCircles(statements[0], ToParameterWithMandatoryClient(query).ToArray());
      }

      if (count < statements.Length)
      {
        return GetAccountingCircles(statements[count], ToParameterWithFilters(query).ToArray());
      }

      return GetAccountingCircles(statements[0], ToParameterWithMandatoryClient(query).ToArray()).Where(query.Match).ToList();
    }

    private void SetSourceInformation(IEnumerable<AccountingCircle> accountingCircles)
    {
      accountingCircles.SetSourceInformation(this.SourceId, this.SourceCaption);
    }

    /// <summary>
    /// The batched account-list queries are answered first. The remaining queries are then split
    /// into tasks that add their balances into the shared result.
    /// </summary>
    public override FullBalanceResult GetFullBalances(params QueryByDateParameter[] queries)
    {
      Condition.ArgumentIsNotNull(queries, "queries");
      Condition.ArgumentsAreNotNull(queries, "queries");

      var result = new FullBalanceResult(queries);
      var simpleQueries = GetSimpleAccountListQueries(queries);
      if (simpleQueries.Any())
      {
        var first = simpleQueries.First();
        // Only queries matching the first one on assessment, balance and period can share one
        // statement, and GetBatchQueries also drops any query whose accounts overlap an earlier
        // one.
        simpleQueries = GetBatchQueries(simpleQueries.Where(q => Equals(q.Assessment, first.Assessment) && Equals(q.Balance, first.Balance) && Equals(q.Begin, first.Begin) && Equals(q.End, first.End)));
        // Batched account-list queries are answered by a single shared statement, so they are removed
        // here and do not run again in the per-query loop.
        queries = queries.WhereNot(simpleQueries.Contains).ToArray();
        // Maps each account to the query that named it. Queries naming an account already batched
        // are left for the per-query loop, so each account belongs to only one batched query.
        var accountQueryDictionary = CreateAccountQueryDictionary(simpleQueries);
        // The period, assessment and balance are taken from the first account-list query only. Only
        // queries sharing these values with it are batched.
        var parameter = ToParameterSimpleWithBalance(simpleQueries.First(), accountQueryDictionary.Keys);
        var balances = GetFullBalances(simpleQueries.First(), "select_full_balance_accounting_date_accounts", parameter.ToArray());
        foreach (var query in simpleQueries)
        {
          // GetQueryBalances hands each query only the rows whose account it named.
          result.AddBalances(query, GetQueryBalances(query, balances, accountQueryDictionary));
        }
      }

      // The tasks are created unstarted. Only the first three are started here, which caps
      // concurrency at three.
      var waiting = new Queue<Task>(queries.Select(parameter => StartTask(result, parameter)));
      var running = new Queue<Task>();
      for (var index = 0; index < Math.Min(waiting.Count, 3); index++)
      {
        StartOne(waiting, running);
      }

      // Tasks are awaited in start order, and each finished one lets the next waiting task start.
      // A failing task makes Wait throw, which ends the method before the remaining tasks start.
      while (running.Count > 0)
      {
        var task = running.Dequeue();
        task.Wait();
        if (waiting.Count > 0)
        {
          StartOne(waiting, running);
        }
      }

      return result;
    }

    /// <summary>
    /// Runs on a task thread, so adding to the shared result is done under a lock on it.
    /// </summary>
    private void AddFullBalances(FullBalanceResult result, QueryByDateParameter query)
    {
      IEnumerable<FullBalance> balances;
      if (IsSimpleAccountTypeQuery(query))
      {
        balances = GetFullBalances(query, "select_full_balance_account_type", ToParameterWithBalanceAndAccountType(query).ToArray());
      }
      else
      {
        balances = GetFullBalances(query, "select_full_balance_mandatory_client", "select_full_balance_accounting_date_query_parameter_1", "select_full_balance_accounting_date_query_parameter_2", "select_full_balance_accounting_date_query_parameter_3");
      }

      lock (result)
      {
        result.AddBalances(query, balances);
      }
    }

    /// <summary>
    /// Each row starts with one account column per filter level. The last fourteen columns are
    /// fixed counted from the end: six amounts at cols-14..cols-9, the accounting unit at cols-8,
    /// six quantities at cols-7..cols-2 and the date at cols-1. Example: with one filter and 15
    /// columns, column 0 is the account, 1-6 are amounts, 7 is the unit, 8-13 are quantities and 14
    /// is the date.
    /// </summary>
    private IEnumerable<FullBalance> CreateFullBalances(QueryByDateParameter query, DataTable table)
    {
      var balances = new FullBalanceAccumulator();
      // A query without filters still gets one account column, hence the minimum of 1.
      var accountsCount = Math.Max(1, query.GetAccountFilter().Count());
      var cols = table.Columns.Count;
      for (var rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
      {
        var row = table.Rows[rowIndex];
        var options = GetAccountOptions(query, accountsCount, row).ToList();
        var fb = new FullBalance(DefAccountingUnit.Value, query.Assessment, query.Begin, query.End, options, query.TransactionData);
        // Quantities are converted with the row's own accounting unit, while money amounts use the
        // default unit in GetAmount.
        var accountingUnit = this.Lookup<IAccountingUnit>(row[cols - 8]);
        fb.Add(new FullBalance.Part(DefAccountingUnit.Value, (DateTime)row[cols - 1])
          {
            DebitPreBalance = this.GetAmount(row[cols - 14]),
            CreditPreBalance = this.GetAmount(row[cols - 13]),
            DebitPostBalance = this.GetAmount(row[cols - 12]),
            CreditPostBalance = this.GetAmount(row[cols - 11]),
            DebitProgression = this.GetAmount(row[cols - 10]),
            CreditProgression = this.GetAmount(row[cols - 9]),
            AccountingUnit = accountingUnit,
            QuantityDebitPreBalance = accountingUnit.Convert((long)(decimal)row[cols - 7]),
            QuantityCreditPreBalance = accountingUnit.Convert((long)(decimal)row[cols - 6]),
            QuantityDebitPostBalance = accountingUnit.Convert((long)(decimal)row[cols - 5]),
            QuantityCreditPostBalance = accountingUnit.Convert((long)(decimal)row[cols - 4]),
            QuantityDebitProgression = accountingUnit.Convert((long)(decimal)row[cols - 3]),
            QuantityCreditProgression = accountingUnit.Convert((long)(decimal)row[cols - 2])
          });
        balances.AddBalance(fb);
      }

      return balances.GetBalances();
    }

    /// <summary>
    /// Same statement choice as the circle overload, except that too many filters fall back to the
    /// base class implementation.
    /// </summary>
    private IEnumerable<FullBalance> GetFullBalances(QueryByDateParameter query, params string[] statements)
    {
      var count = query.GetAccountFilter().Count();
      if (count == 0)
      {
        return this.GetFullBalances(query, statements[0], ToParameterWithBalanceAndMandatoryClient(query).ToArray());
      }

      if (count < statements.Length)
      {
        return this.GetFullBalances(query, statements[count], ToParameterWithBalanceAndFilters(query).ToArray());
      }

      return base.GetFullBalances(query);
    }

    private IEnumerable<FullBalance> GetFullBalances(QueryByDateParameter query, string statement, params object[] parameter)
    {
      try
      {
        // The statement must return exactly one table. A failure is traced and rethrown unchanged.
        var table = PluginDirectData.ExecuteRead(Namespace, statement, parameter).Single();
        return this.CreateFullBalances(query, table);
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
    }

    private Task StartTask(FullBalanceResult result, QueryByDateParameter query)
    {
      // Left unstarted so that StartOne decides when it runs.
      return new Task(() => AddFullBalances(result, query));
    }

    /// <summary>
    /// Unlike full balances, the unbatched queries here run one after another on the calling
    /// thread.
    /// </summary>
    public override SimpleBalanceResult GetSimpleBalances(params QueryByDateParameter[] queries)
    {
      Condition.ArgumentIsNotNull(queries, "queries");
      Condition.ArgumentsAreNotEmpty(queries, "queries", string.Empty);

      var result = new SimpleBalanceResult(queries);
      var simpleQueries = GetSimpleAccountListQueries(queries);
      if (simpleQueries.Any())
      {
        var first = simpleQueries.First();
        // Batch grouping compares AssessmentRange instead of Balance, because ToParameterMain
        // sends a null assessment when the range is unknown.
        simpleQueries = GetBatchQueries(simpleQueries.Where(q => Equals(q.Assessment, first.Assessment) && Equals(q.AssessmentRange, first.AssessmentRange) && Equals(q.Begin, first.Begin) && Equals(q.End, first.End)));
        queries = queries.WhereNot(simpleQueries.Contains).ToArray();
        var accountQueryDictionary = CreateAccountQueryDictionary(simpleQueries);
        var parameter = ToParameterSimple(simpleQueries.First(), accountQueryDictionary.Keys);
        var balances = GetSimpleBalances(simpleQueries.First(), "select_simple_balance_accounting_date_accounts", parameter.ToArray());
        foreach (var query in simpleQueries)
        {
          result.AddBalances(query, GetQueryBalances(query, balances, accountQueryDictionary));
        }
      }

      foreach (var query in queries)
      {
        this.AddSimpleBalances(result, query);
      }

      return result;
    }

    private void AddSimpleBalances(SimpleBalanceResult result, QueryByDateParameter query)
    {
      IEnumerable<SimpleBalance> balances;
      if (IsSimpleAccountTypeQuery(query))
      {
        balances = this.GetSimpleBalances(query, "select_simple_balance_account_type", ToParameterWithAccountType(query).ToArray());
      }
      else
      {
        balances = this.GetSimpleBalances(query, "select_simple_balance_mandatory_client", "select_simple_balance_accounting_date_query_parameter_1", "select_simple_balance_accounting_date_query_parameter_2", "select_simple_balance_accounting_date_query_parameter_3");
      }

      lock (result)
      {
        result.AddBalances(query, balances);
      }
    }

    /// <summary>
    /// Columns follow the account columns in a fixed order: amount, accounting unit, quantity, pre
    /// date, plan date, manual flag, parity flag. Example: with one filter, column 0 is the
    /// account, 1 the amount, 2 the unit, 3 the quantity, 4 and 5 the dates, and 6 and 7 the flags.
    /// </summary>
    private IEnumerable<SimpleBalance> CreateSimpleBalances(QueryByDateParameter query, DataTable table)
    {
      var balances = new SimpleBalanceAccumulator();
      var accountsCount = Math.Max(1, query.GetAccountFilter().Count());
      var cols = table.Columns.Count;
      for (var rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
      {
        var row = table.Rows[rowIndex];
        var options = GetAccountOptions(query, accountsCount, row);
        var amount = GetAmount(row[accountsCount]);
        var accountingUnit = this.Lookup<IAccountingUnit>(row[accountsCount + 1]);
        var value = accountingUnit.Convert((long)(decimal)row[accountsCount + 2]);
        // A database null gives no date. Any other value is converted to text and parsed again.
        DateTime? pre = row[accountsCount + 3] != DBNull.Value ? DateTime.Parse(row[accountsCount + 3].ToString()) : default(DateTime?);
        DateTime? plan = row[accountsCount + 4] != DBNull.Value ? DateTime.Parse(row[accountsCount + 4].ToString()) : default(DateTime?);
        // The flag is set only when the value's text equals "true" exactly.
        var isManual = row[accountsCount + 5].ToString() == "true";
        var isParity = row[accountsCount + 6].ToString() == "true";
        var sb = new SimpleBalance(DefAccountingUnit.Value, query.Assessment, query.Begin, query.End, options, query.TransactionData);
        // Tags each balance with this source before it goes into the accumulator.
        sb.AddSourceIfNotContains(SourceId);
        sb.Add(new SimpleBalance.Part(amount, accountingUnit, value, pre, plan, isManual, isParity));
        balances.AddBalance(sb);
      }

      return balances.GetBalances().ToArray();
    }

    private IEnumerable<SimpleBalance> GetSimpleBalances(QueryByDateParameter query, params string[] statements)
    {
      var count = query.GetAccountFilter().Count();
      if (count == 0)
      {
        return this.GetSimpleBalances(query, statements[0], ToParameterWithMandatoryClient(query).ToArray());
      }

      // Any exclusive filter goes to the base class, whatever the filter count, because no
      // statement here is given one.
      if (query.GetAccountFilter().Any(af => af.IsExclusiveFilter))
      {
        return base.GetSimpleBalances(query);
      }

      if (count < statements.Length)
      {
        return this.GetSimpleBalances(query, statements[count], ToParameterWithFilters(query).ToArray());
      }

      return base.GetSimpleBalances(query);
    }

    private IEnumerable<SimpleBalance> GetSimpleBalances(QueryByDateParameter query, string statement, params object[] parameter)
    {
      try
      {
        var table = PluginDirectData.ExecuteRead(Namespace, statement, parameter).Single();
        return CreateSimpleBalances(query, table);
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        throw;
      }
    }

    /// <summary>
    /// The configuration comes from the embedded resources.
    /// </summary>
    public PluginTransactionDataSourceRealData()
    {
      this.Config = Properties.Resources.Config;
    }

    protected override string SourceCaption
    {
      get { return Properties.Resources.Caption; }
    }

    protected override string SourceId
    {
      get { return "8515856B-5F83-436B-980C-D63FE9B15AE6"; }
    }

    /// <summary>
    /// Each batched query has exactly one account filter, which Single requires. ToDictionary
    /// throws on a repeated account, which GetBatchQueries prevents by batching only queries with
    /// disjoint accounts.
    /// </summary>
    private static Dictionary<IAccount, QueryByDateParameter> CreateAccountQueryDictionary(IEnumerable<QueryByDateParameter> simpleQueries)
    {
      try
      {
        return simpleQueries.SelectMany(p => p.GetAccountFilter().Single().GetAccounts().Select(a => new { Parameter = p, Account = a })).ToDictionary(p => p.Account, p => p.Parameter);
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex);
        throw;
      }
    }

    /// <summary>
    /// For each filter level, the row's account is used when the column is not null. Otherwise the
    /// option stands for the account type of the filter at that level.
    /// </summary>
    private AccountOption[] GetAccountOptions(QueryByDateParameter query, int accountsCount, DataRow row)
    {
      var options = new AccountOption[accountsCount];
      for (var level = 0; level < accountsCount; level++)
      {
        options[level] = row[level] != DBNull.Value
          ? new AccountOption(this.Lookup<IAccount>(row[level]))
          : new AccountOption(query.GetAccountFilter().ToList()[level].AccountType);
      }

      return options;
    }

    /// <summary>
    /// The stored value is read as decimal, truncated to long and converted with the default
    /// accounting unit.
    /// </summary>
    private decimal GetAmount(object o)
    {
      return DefAccountingUnit.Value.Convert((long)(decimal)o);
    }

    /// <summary>
    /// The filter is evaluated lazily, and each balance's account must be a dictionary key or the
    /// indexer throws.
    /// </summary>
    private static IEnumerable<TBalance> GetQueryBalances<TBalance>(QueryByDateParameter query, IEnumerable<TBalance> balances, Dictionary<IAccount, QueryByDateParameter> accountQueryDictionary)
      where TBalance : Balance
    {
      return balances.Where(b => accountQueryDictionary[b.Account] == query);
    }

    /// <summary>
    /// Greedy and order-dependent. Example: queries naming accounts {1,2}, {2,3} and {4} give a
    /// batch of the first and third, and the second is left for individual processing.
    /// </summary>
    private static List<QueryByDateParameter> GetBatchQueries(IEnumerable<QueryByDateParameter> simpleQueries)
    {
      var accounts = new HashSet<IAccount>();
      var batch = new List<QueryByDateParameter>();
      foreach (var query in simpleQueries)
      {
        var queryAccounts = query.GetAccountFilter().Single().GetAccounts().ToList();
        if (!queryAccounts.Any(accounts.Contains))
        {
          accounts.UnionWith(queryAccounts);
          batch.Add(query);
        }
      }

      return batch;
    }

    private static List<QueryByDateParameter> GetSimpleAccountListQueries(IEnumerable<QueryByDateParameter> parameters)
    {
      return parameters.Where(IsSimpleAccountListQuery).ToList();
    }

    /// <summary>
    /// True for a single filter that lists explicit accounts and excludes the null account.
    /// </summary>
    private static bool IsSimpleAccountListQuery(QueryByDateParameter query)
    {
      return query.GetAccountFilter().IsSingle() && !query.GetAccountFilter().Single().IncludeNullAccount && query.GetAccountFilter().Single().IsLimitedToAccounts;
    }

    /// <summary>
    /// True for a single filter that selects by account type rather than explicit accounts and
    /// excludes the null account.
    /// </summary>
    private static bool IsSimpleAccountTypeQuery(QueryByDateParameter query)
    {
      return query.GetAccountFilter().IsSingle() && !query.GetAccountFilter().Single().IsLimitedToAccounts && !query.GetAccountFilter().Single().IncludeNullAccount;
    }

    private static void StartOne(Queue<Task> waiting, Queue<Task> running)
    {
      var task = waiting.Dequeue();
      task.Start();
      running.Enqueue(task);
    }

    private static IEnumerable<object> ToParameterAccountFilter(IEnumerable<AccountFilter> filters)
    {
      return filters.SelectMany(ToParameterAccountFilter);
    }

    /// <summary>
    /// Each filter adds four parameters. An empty account list is sent as {-1}, so the statement
    /// always receives a non-empty array. Example: three filters add twelve values after the main
    /// ones.
    /// </summary>
    private static IEnumerable<object> ToParameterAccountFilter(AccountFilter filter)
    {
      yield return filter.AccountType;
      yield return filter.GetAccounts().Any()
                   ? filter.GetAccounts().Select(a => a.Id).ToArray()
                   : new[] { -1 };
      yield return filter.IncludeNullAccount;
      yield return filter.IsLimitedToAccounts;
    }

    /// <summary>
    /// When the assessment range is unknown, null is passed in place of the assessment.
    /// </summary>
    private static IEnumerable<object> ToParameterMain(QueryByDateParameter query)
    {
      if (query.AssessmentRange == AssessmentRange.AssessmentUnknown)
      {
        yield return null;
      }
      else
      {
        yield return query.Assessment;
      }

      yield return query.Begin;
      yield return query.End;
    }

    /// <summary>
    /// Always passes the assessment, along with the balance, unlike ToParameterMain.
    /// </summary>
    private static IEnumerable<object> ToParameterMainAndBalance(QueryByDateParameter query)
    {
      yield return query.Assessment;
      yield return query.Balance;
      yield return query.Begin;
      yield return query.End;
    }

    /// <summary>
    /// The whole account set is appended as one array parameter.
    /// </summary>
    private static IEnumerable<object> ToParameterSimple(QueryByDateParameter query, IEnumerable<IAccount> accounts)
    {
      foreach (var o in ToParameterMain(query))
      {
        yield return o;
      }

      yield return accounts.ToArray();
    }

    private static IEnumerable<object> ToParameterSimpleWithBalance(QueryByDateParameter query, IEnumerable<IAccount> accounts)
    {
      foreach (var o in ToParameterMainAndBalance(query))
      {
        yield return o;
      }

      yield return accounts.ToArray();
    }

    private static IEnumerable<object> ToParameterWithAccountType(QueryByDateParameter query)
    {
      foreach (var o in ToParameterMain(query))
      {
        yield return o;
      }

      yield return query.GetAccountFilter().Single().AccountType;
    }

    private static IEnumerable<object> ToParameterWithBalanceAndAccountType(QueryByDateParameter query)
    {
      foreach (var o in ToParameterMainAndBalance(query))
      {
        yield return o;
      }

      yield return query.GetAccountFilter().Single().AccountType;
    }

    /// <summary>
    /// The main and balance values come first, then the four values of each filter in filter order.
    /// </summary>
    private static IEnumerable<object> ToParameterWithBalanceAndFilters(QueryByDateParameter parameter)
    {
      return ToParameterMainAndBalance(parameter).Concat(ToParameterAccountFilter(parameter.GetAccountFilter()));
    }

    private static IEnumerable<object> ToParameterWithBalanceAndMandatoryClient(QueryByDateParameter query)
    {
      foreach (var o in ToParameterMainAndBalance(query))
      {
        yield return o;
      }

      yield return query.MandatoryClient;
    }

    /// <summary>
    /// Same layout without the balance value, matching the statements used for circles and simple
    /// balances.
    /// </summary>
    private static IEnumerable<object> ToParameterWithFilters(QueryByDateParameter parameter)
    {
      return ToParameterMain(parameter).Concat(ToParameterAccountFilter(parameter.GetAccountFilter()));
    }

    private static IEnumerable<object> ToParameterWithMandatoryClient(QueryByDateParameter query)
    {
      foreach (var o in ToParameterMain(query))
      {
        yield return o;
      }

      yield return query.MandatoryClient;
    }
  }
}
