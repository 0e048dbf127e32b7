/*
 * Serves as one entry point for writing and reading accounting circles. Writes go to either a
 * real-data sink or a dynamic-data sink, and reads go to transaction-data source plugins obtained
 * from the kernel. After a write reaches its sink, the method calls NotifyBooked, which raises
 * Booked at once, or only after the ambient System.Transactions transaction commits if one is
 * active. Batch reads group their query parameters by TransactionData and pick the plugin
 * interface that matches each group. They start one task per plugin that does not skip every
 * query, merge each plugin's partial result into a shared result object under a lock, and block
 * until all tasks of the group finish.
 */
namespace BellaZo.Base.FacadeTransactionData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Transactions;
    using global::MelnoFen.Kernel.Attributes;
    using global::MelnoFen.Kernel.Classes;
    using global::MelnoFen.Kernel.Interfaces;
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;

    public sealed class PluginFacadeTransactionData : Plugin, IPluginTransactionDataFacade
    {
        /// <summary>
        /// Raised with the circles touched by a write, on a separate task, so handlers never run on
        /// the caller's thread and their exceptions do not reach the caller.
        /// </summary>
        public event EventHandler<TypedEventArgs<IEnumerable<AccountingCircle>>> Booked;

        /// <summary>
        /// The two sinks and the real-data source are used without null checks in every method that
        /// touches them, so they must be assigned before any such call.
        /// </summary>
        [Requirement]
        public IPluginTransactionDataSinkDynamicData PluginTransactionDataSinkDynamicData
        {
            get;
            set;
        }

        [Requirement]
        public IPluginTransactionDataSinkRealData PluginTransactionDataSinkRealData
        {
            get;
            set;
        }

        [Requirement]
        public IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData
        {
            get;
            set;
        }

        /// <summary>
        /// This overload does no argument checks of its own: the circle goes straight to the
        /// real-data sink and is then reported as a one-element sequence.
        /// </summary>
        public void Book(AccountingCircle accountingCircle)
        {
            this.PluginTransactionDataSinkRealData.Book(accountingCircle);
            this.NotifyBooked(new[] { accountingCircle });
        }

        /// <summary>
        /// The list must be non-null, non-empty and free of null elements. The same list instance
        /// is passed to NotifyBooked, so handlers see any later changes the caller makes to it.
        /// </summary>
        public void Book(List<AccountingCircle> accountingCircles)
        {
            Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");
            Condition.ArgumentsAreNotEmpty(accountingCircles, "accountingCircles");
            Condition.ArgumentsAreNotNull(accountingCircles, "accountingCircles");
            this.PluginTransactionDataSinkRealData.Book(accountingCircles);
            this.NotifyBooked(accountingCircles);
        }

        /// <summary>
        /// Only forwards to the real-data sink; unlike the other writes, it does not raise Booked.
        /// </summary>
        public void BookCompletion(AccountingRowAccount[] accountingRowAccounts)
        {
            this.PluginTransactionDataSinkRealData.BookCompletion(accountingRowAccounts);
        }

        /// <summary>
        /// The sink returns the circles affected by the modifications, and those circles, not the
        /// modification objects, are reported through Booked.
        /// </summary>
        public void BookModifications(List<AccountingCircleModification> modifications)
        {
            Condition.ArgumentIsNotNull(modifications, "modifications");
            Condition.ArgumentsAreNotEmpty(modifications, "modifications");
            Condition.ArgumentsAreNotNull(modifications, "modifications");

            var accountingCircles = this.PluginTransactionDataSinkRealData.BookModifications(modifications);
            this.NotifyBooked(accountingCircles);
        }

        /// <summary>
        /// Checks that the circle and the three strings are non-null; the two dates are value types
        /// and need no check.
        /// </summary>
        public AccountingCircleData CreateData(AccountingCircle accountingCircle, DateTime accountingDate, DateTime documentDate, string documentNumber, string text, string memo)
        {
            Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");
            Condition.ArgumentIsNotNull(documentNumber, "documentNumber");
            Condition.ArgumentIsNotNull(text, "text");
            Condition.ArgumentIsNotNull(memo, "memo");

            // A persisted circle gets its data from the real-data sink and any other circle from
            // the dynamic-data sink. In both cases Booked is raised for the circle before the
            // result is returned.
            AccountingCircleData result = accountingCircle.IsPersisted
                ? this.PluginTransactionDataSinkRealData.CreateData(accountingCircle, accountingDate, documentDate, documentNumber, text, memo)
                : this.PluginTransactionDataSinkDynamicData.CreateData(accountingCircle, accountingDate, documentDate, documentNumber, text, memo);
            this.NotifyBooked(new[] { accountingCircle });
            return result;
        }

        /// <summary>
        /// Booked is raised for the owning circle whichever sink receives the text.
        /// </summary>
        public void CreateText(AccountingRowAccount accountingRowAccount, string text)
        {
            Condition.ArgumentIsNotNull(accountingRowAccount, "accountingRowAccount");
            Condition.ArgumentIsNotNull(text, "text");
            // The row must be an AccountingCircleRow, or the cast throws InvalidCastException.
            // Text for a draft circle goes to the dynamic sink; otherwise it goes to the real-data
            // sink.
            if (((AccountingCircleRow)accountingRowAccount.AccountingRow).AccountingCircle.IsDraft())
            {
                this.PluginTransactionDataSinkDynamicData.CreateText(accountingRowAccount, text);
            }
            else
            {
                this.PluginTransactionDataSinkRealData.CreateText(accountingRowAccount, text);
            }

            this.NotifyBooked(new[] { ((AccountingCircleRow)accountingRowAccount.AccountingRow).AccountingCircle });
        }

        /// <summary>
        /// Drafting stores the circle through the dynamic-data sink's Book rather than the
        /// real-data sink.
        /// </summary>
        public void Draft(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");
            this.PluginTransactionDataSinkDynamicData.Book(accountingCircle);
            this.NotifyBooked(new[] { accountingCircle });
        }

        /// <summary>
        /// Unlike Book(List), this overload checks only that the list is not null, and it leaves
        /// emptiness and null elements to the dynamic sink.
        /// </summary>
        public void Draft(List<AccountingCircle> accountingCircles)
        {
            Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");
            this.PluginTransactionDataSinkDynamicData.Book(accountingCircles);
            this.NotifyBooked(accountingCircles);
        }

        /// <summary>
        /// Drafts a circle while keeping the document number it already carries.
        /// </summary>
        public void DraftUseExistingDocumentNumberIfAutoGeneration(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");
            // The operation is allowed only when the document type uses auto generation and the
            // circle already has a non-blank document number.
            Condition.IsValidOperationIf(
                accountingCircle.DocumentType.AutoGeneration && !accountingCircle.DocumentNumber.IsNullOrWhiteSpace(),
                "accountingCircle.DocumentNumber");
            this.PluginTransactionDataSinkDynamicData.BookUseExistingDocumentNumberIfAutoGeneration(accountingCircle);
            this.NotifyBooked(new[] { accountingCircle });
        }

        public IEnumerable<AccountingCircle> GetAccountingCircles(QueryByDocumentNumberParameter query)
        {
            Condition.ArgumentIsNotNull(query, "query");
            return this.PluginTransactionDataSourceRealData.GetAccountingCircles(query);
        }

        public IEnumerable<AccountingCircle> GetAccountingCircles(QueryByJournalParameter query)
        {
            Condition.ArgumentIsNotNull(query, "query");
            return this.PluginTransactionDataSourceRealData.GetAccountingCircles(query);
        }

        /// <summary>
        /// Example: queries A (RealData), B (Both) and C (RealData) form two groups, {A, C} and
        /// {B}. The RealData group is sent only to real-data sources, and B is sent to every source
        /// plugin; both feed the same result object.
        /// </summary>
        public AccountingCircleResult GetAccountingCircles(params QueryByDateFieldParameter[] queries)
        {
            Condition.ArgumentIsNotNull(queries, "queries");
            var result = new AccountingCircleResult(queries);
            // Groups are handled one after another, and only the plugins within one group run in
            // parallel.
            foreach (var queryGroup in queries.GroupBy(p => p.TransactionData))
            {
                this.AddAccountingCircles(result, queryGroup.Key, queryGroup.ToArray());
            }

            return result;
        }

        public IEnumerable<AccountingCircle> GetAccountingCircles(params int[] ids)
        {
            Condition.ArgumentIsNotNull(ids, "ids");
            return this.PluginTransactionDataSourceRealData.GetAccountingCircles(ids);
        }

        /// <summary>
        /// Works the same way as the date-field circle query, but each plugin contributes full
        /// balances.
        /// </summary>
        public FullBalanceResult GetFullBalances(params QueryByDateParameter[] queries)
        {
            Condition.ArgumentIsNotNull(queries, "queries");
            var result = new FullBalanceResult(queries);
            foreach (var queryGroup in queries.GroupBy(p => p.TransactionData))
            {
                this.AddFullBalances(result, queryGroup.Key, queryGroup.ToArray());
            }

            return result;
        }

        public int GetLastJournal(IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");
            return this.PluginTransactionDataSourceRealData.GetLastJournal(mandatoryClient);
        }

        /// <summary>
        /// Same grouping and parallel merge as GetFullBalances, producing simple balances; there is
        /// no null check on queries here.
        /// </summary>
        public SimpleBalanceResult GetSimpleBalances(params QueryByDateParameter[] queries)
        {
            var result = new SimpleBalanceResult(queries);
            foreach (var queryGroup in queries.GroupBy(q => q.TransactionData))
            {
                this.AddSimpleBalances(result, queryGroup.Key, queryGroup.ToArray());
            }

            return result;
        }

        /// <summary>
        /// Collects the source information of every registered transaction-data source plugin into
        /// one flat sequence. It leaves out the entry whose GuidToString equals the fixed string in
        /// the filter.
        /// </summary>
        public IEnumerable<TransactionDataSourceInformation> GetTransactionDataSourcesDynamicData()
        {
            return this.Kernel
                .GetPlugins<IPluginTransactionDataSource>()
                .SelectMany(tds => tds.GetSourceInformations())
                .Where(si => si.GuidToString != "8515856B-5F83-436B-980C-D63FE9B15AE6");
        }

        /// <summary>
        /// Outside a transaction the event is raised immediately. Inside one, raising it is
        /// deferred so that listeners learn only about data that was actually committed.
        /// </summary>
        public void NotifyBooked(IEnumerable<AccountingCircle> accountingCircles)
        {
            if (Transaction.Current == null)
            {
                this.OnBooked(new TypedEventArgs<IEnumerable<AccountingCircle>>(accountingCircles));
            }
            else
            {
                // The handler captures the circles and this facade, and it runs when the
                // transaction completes with any outcome.
                Transaction.Current.TransactionCompleted += (sender, e) =>
                    {
                        // An aborted or in-doubt transaction yields no Booked event for these
                        // circles.
                        if (e.Transaction.TransactionInformation.Status == TransactionStatus.Committed)
                        {
                            this.OnBooked(new TypedEventArgs<IEnumerable<AccountingCircle>>(accountingCircles));
                        }
                    };
            }
        }

        /// <summary>
        /// Maps the group's TransactionData to the plugin interface to query: real-data sources,
        /// dynamic-data sources, or the common base interface, which covers both kinds. A value
        /// outside these three cases adds nothing to the result.
        /// </summary>
        private void AddAccountingCircles(AccountingCircleResult result, TransactionDataEnum transactionData, IEnumerable<QueryByDateFieldParameter> queries)
        {
            switch (transactionData)
            {
                case TransactionDataEnum.RealData:
                    this.AddPluginParallel<IPluginTransactionDataSourceRealData>(result, queries);
                    break;

                case TransactionDataEnum.Dynamic:
                    this.AddPluginParallel<IPluginTransactionDataSourceDynamicData>(result, queries);
                    break;

                case TransactionDataEnum.Both:
                    this.AddPluginParallel<IPluginTransactionDataSource>(result, queries);
                    break;
            }
        }

        private void AddFullBalances(FullBalanceResult result, TransactionDataEnum transactionData, IEnumerable<QueryByDateParameter> queries)
        {
            switch (transactionData)
            {
                case TransactionDataEnum.RealData:
                    this.AddPluginParallel<IPluginTransactionDataSourceRealData>(result, queries);
                    break;

                case TransactionDataEnum.Dynamic:
                    this.AddPluginParallel<IPluginTransactionDataSourceDynamicData>(result, queries);
                    break;

                case TransactionDataEnum.Both:
                    this.AddPluginParallel<IPluginTransactionDataSource>(result, queries);
                    break;
            }
        }

        /// <summary>
        /// Task.WaitAll blocks until every plugin task has finished and rethrows plugin failures
        /// wrapped in an AggregateException. Partial results from plugins that succeeded stay added
        /// to the result.
        /// </summary>
        private void AddPluginParallel<TPlugin>(FullBalanceResult result, IEnumerable<QueryByDateParameter> queries) where TPlugin : class, IPluginTransactionDataSource
        {
            Task.WaitAll(this.StartTasks<TPlugin>(result, queries));
        }

        private void AddPluginParallel<TPlugin>(AccountingCircleResult result, IEnumerable<QueryByDateFieldParameter> queries) where TPlugin : class, IPluginTransactionDataSource
        {
            Task.WaitAll(this.StartTasks<TPlugin>(result, queries));
        }

        private void AddPluginParallel<TPlugin>(SimpleBalanceResult result, IEnumerable<QueryByDateParameter> queries) where TPlugin : class, IPluginTransactionDataSource
        {
            Task.WaitAll(this.StartTasks<TPlugin>(result, queries));
        }

        private void AddSimpleBalances(SimpleBalanceResult result, TransactionDataEnum transactionData, IEnumerable<QueryByDateParameter> queries)
        {
            switch (transactionData)
            {
                case TransactionDataEnum.RealData:
                    this.AddPluginParallel<IPluginTransactionDataSourceRealData>(result, queries);
                    break;

                case TransactionDataEnum.Dynamic:
                    this.AddPluginParallel<IPluginTransactionDataSourceDynamicData>(result, queries);
                    break;

                case TransactionDataEnum.Both:
                    this.AddPluginParallel<IPluginTransactionDataSource>(result, queries);
                    break;
            }
        }

        /// <summary>
        /// A plugin is asked only if at least one query in the group does not skip it, so a group
        /// whose queries all skip a plugin starts no task for it.
        /// </summary>
        private IEnumerable<TPlugin> GetPlugins<TPlugin>(IEnumerable<QueryParameter> queries) where TPlugin : class, IPluginTransactionDataSource
        {
            return this.Kernel.GetPlugins<TPlugin>().Where(plugin => NotAllQueryParameterIgnore(plugin, queries));
        }

        /// <summary>
        /// Each plugin receives only the queries it does not skip, not the whole group. Example:
        /// with queries A and B where B skips plugin P, plugin P is asked with just A.
        /// </summary>
        private static IEnumerable<TQueryParameter> GetRelevant<TQueryParameter>(IPluginTransactionDataSource plugin, IEnumerable<TQueryParameter> queries) where TQueryParameter : QueryParameter
        {
            return queries.Where(query => IsRelevant(plugin, query));
        }

        private static bool IsRelevant(IPluginTransactionDataSource plugin, QueryParameter query)
        {
            return !query.Skips(plugin);
        }

        /// <summary>
        /// Returns false for an empty query sequence, so no plugin is selected in that case.
        /// </summary>
        private static bool NotAllQueryParameterIgnore(IPluginTransactionDataSource plugin, IEnumerable<QueryParameter> queries)
        {
            return queries.Any(query => IsRelevant(plugin, query));
        }

        /// <summary>
        /// The null check on Booked avoids starting a task when nobody is subscribed.
        /// </summary>
        private void OnBooked(TypedEventArgs<IEnumerable<AccountingCircle>> e)
        {
            if (this.Booked != null)
            {
                // The handler runs on a thread-pool task that is started and not awaited, so the
                // booking call returns without waiting for listeners.
                var task = new Task(() => 
                {
                    this.Booked(this, e);
                });
                task.Start();
            }
        }

        /// <summary>
        /// The plugin query runs outside the lock, so plugins can work concurrently, and only the
        /// merge into the shared result is serialized.
        /// </summary>
        private static Task StartTask(FullBalanceResult result, IPluginTransactionDataSource plugin, IEnumerable<QueryByDateParameter> queries)
        {
            return Task.Factory.StartNew(() =>
                {
                    FullBalanceResult fbrPlugin = plugin.GetFullBalances(queries.ToArray());
                    // Several plugin tasks write into the same result object, so each Add is done
                    // while holding a lock on that object.
                    lock (result)
                    {
                        result.Add(fbrPlugin);
                    }
                });
        }

        private static Task StartTask(AccountingCircleResult result, IPluginTransactionDataSource plugin, IEnumerable<QueryByDateFieldParameter> queries)
        {
            return Task.Factory.StartNew(() =>
                {
                    AccountingCircleResult acrPlugin = plugin.GetAccountingCircles(queries.ToArray());
                    lock (result)
                    {
                        result.Add(acrPlugin);
                    }
                });
        }

        private static Task StartTask(SimpleBalanceResult result, IPluginTransactionDataSource plugin, IEnumerable<QueryByDateParameter> queries)
        {
            return Task.Factory.StartNew(() =>
                {
                    SimpleBalanceResult sbrPlugin = plugin.GetSimpleBalances(queries.ToArray());
                    lock (result)
                    {
                        result.Add(sbrPlugin);
                    }
                });
        }

        /// <summary>
        /// ToArray forces every task to start here, before WaitAll; without it, the lazy Select
        /// would start nothing until enumerated.
        /// </summary>
        private Task[] StartTasks<TPlugin>(FullBalanceResult result, IEnumerable<QueryByDateParameter> queries) where TPlugin : class, IPluginTransactionDataSource
        {
            return this.GetPlugins<TPlugin>(queries)
                        .Select(plugin => StartTask(result, plugin, GetRelevant(plugin, queries)))
                        .ToArray();
        }

        private Task[] StartTasks<TPlugin>(AccountingCircleResult result, IEnumerable<QueryByDateFieldParameter> query) where TPlugin : class, IPluginTransactionDataSource
        {
            return this.GetPlugins<TPlugin>(query)
                        .Select(plugin => StartTask(result, plugin, GetRelevant(plugin, query)))
                        .ToArray();
        }

        private Task[] StartTasks<TPlugin>(SimpleBalanceResult result, IEnumerable<QueryByDateParameter> queries) where TPlugin : class, IPluginTransactionDataSource
        {
            return this.GetPlugins<TPlugin>(queries)
                        .Select(plugin => StartTask(result, plugin, GetRelevant(plugin, queries)))
                        .ToArray();
        }
    }
}
