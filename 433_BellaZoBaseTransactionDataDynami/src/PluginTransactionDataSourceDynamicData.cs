/*
 * Serves draft accounting circles read by the "select_accounting_circle_forecast" command and
 * distributes them over date queries. All drafts are loaded once inside a new transaction scope
 * and stamped with this source's id and caption. Each query then receives the drafts its Match
 * accepts, so one draft can appear under several queries. Circles are built with the negated
 * database id, keeping the positive id in Source.Reference for booking and deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.TransactionDataDynamicData
{
    public sealed class PluginTransactionDataSourceDynamicData : PluginTransactionDataSource, IPluginDrafts, IPluginTransactionDataSourceDynamicData
    {
        public PluginTransactionDataSourceDynamicData()
            : base()
        {
            Config = Properties.Resources.Config;
        }

        public override AccountingCircleResult GetAccountingCircles(QueryByDateFieldParameter[] queries)
        {
            var result = new AccountingCircleResult(queries);
            using (var transactionScope = new TransactionScope(TransactionScopeOption.RequiresNew, TimeSpan.Zero))
            {
                var allDrafts = base.GetAccountingCircles("select_accounting_circle_forecast").ToList();

                transactionScope.Complete();

                allDrafts.SetSourceInformation(SourceId, SourceCaption);

                foreach (var query in queries)
                {
                    // The same draft list is filtered for every query, so overlapping queries
                    // share the same circle instances.
                    result.AddRange(query, allDrafts.Where(query.Match).ToList());
                }
            }

            return result;
        }

        #region Abstract implementations

        protected override string SourceCaption { get { return Properties.Resources.Caption; } }
        protected override string SourceId { get { return "8A13CC12-307A-4935-BAB0-5AE676B97DE3"; } }

        protected override AccountingCircle CreateAccountingCircle(
             int id
            , Assessment assessment
            , IDocumentType documentNumberType
            , User userCreation
            , DateTime timeCreation
            , int? idCanceled
            , int? idCanceling)
        {
            // For example, row 42 becomes Id -42 while Source.Reference keeps 42, and the default
            // accounting unit comes from DefAccountingUnit.
            return new AccountingCircle(
                    -id,
                    DefAccountingUnit.Value,
                    assessment,
                    documentNumberType,
                    userCreation,
                    timeCreation)
            {
                Source = { Reference = id }
            };
        }

        #endregion
    }
}
