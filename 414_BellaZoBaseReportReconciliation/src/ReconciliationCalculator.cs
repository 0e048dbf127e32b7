/*
 * Builds a reconciliation result from a query by chaining collaborators. The constructor connects
 * each stage's input delegate to the previous stage's output: accounting circles pass through the
 * cancellation filter and the joiner, then go to both the direct-booked analyzer and the matcher,
 * and the compressor reads the matcher's row lists. GetReconciliation reads from both ends of this
 * chain and adds balance sums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportReconciliation
{
    /// <summary>
    /// Enthält das domänenspezifische Wissen, wie ein Buchungskreis in Reconciliationen umgewandlet wird.
    /// </summary>
    public sealed class ReconciliationCalculator
    {
        #region Variables

        private readonly AccountingCircleResultJoiner _accountingCircleResultJoiner = new AccountingCircleResultJoiner();
        private readonly CancellationFilter _cancellationFilter = new CancellationFilter();
        private readonly SimpleCompressor _compressor = new SimpleCompressor();
        private readonly DirectBookedAnalyzer _directBookedAnalyzer = new DirectBookedAnalyzer();
        private readonly Matcher _matcher = new Matcher();
        private readonly OpenItemRelationAnalyzer _openItemRelationAnalyzer = new OpenItemRelationAnalyzer();

        /// <summary>
        /// Dient zur Ermittlung von einfachen Salden.
        /// </summary>
        private readonly Func<QueryByDateParameter[], SimpleBalanceResult> _receiveSimpleBalances;
        #endregion

        #region Construction

        public ReconciliationCalculator(Func<QueryByDateFieldParameter[], Task<AccountingCircleResult>> receiveAccountingCircles, Func<QueryByDateParameter[], SimpleBalanceResult> receiveSimpleBalances)
        {
            // Both delegates are checked here, so a missing source fails at construction instead
            // of inside a background query.
            Condition.ArgumentIsNotNull(receiveAccountingCircles, nameof(receiveAccountingCircles));
            Condition.ArgumentIsNotNull(receiveSimpleBalances, nameof(receiveSimpleBalances));

            _receiveSimpleBalances = receiveSimpleBalances;

            _cancellationFilter.ReceiveAccountingCircles = receiveAccountingCircles;
            _openItemRelationAnalyzer.ReceiveSimpleBalances = _receiveSimpleBalances;

            // The joiner reads circles that have already passed the cancellation filter, so every
            // later stage sees filtered data.
            _accountingCircleResultJoiner.ReceiveAccountingCircles = _cancellationFilter.GetAccountingCircles;

            _directBookedAnalyzer.ReceiveAccountingCircles = _accountingCircleResultJoiner.GetAccountingCircles;

            _matcher.ReceiveAccountingCircles = _accountingCircleResultJoiner.GetAccountingCircles;
            // The matcher also gets open-item relations from the analyzer, which uses the same
            // simple-balance delegate as the sums below.
            _matcher.ReceiveOpenItemRelations = _openItemRelationAnalyzer.GetOpenItemRelations;

            _compressor.ReceiveAccountingRowLists = _matcher.GetAccountingCircleRowLists;
        }
        #endregion

        #region Methods

        public Task<ReconciliationResult> GetReconciliation(ReconciliationQuery query)
        {
            // The returned task faults if any stage or balance call throws.
            return Task.Factory.StartNew(() =>
            {
                // The matched and direct results are tasks, and reading Result below blocks until
                // each one finishes.
                var matched = _compressor.GetRows(query);
                var direct = _directBookedAnalyzer.GetDirectBooked(query);
                // Both sums use no assessment and the same client, transaction data and date
                // range. Only the account list differs. An empty balance result sums to zero.
                decimal sumCompensation = _receiveSimpleBalances(QueryByDateFieldParameter.Create(query.MandatoryClient, (Assessment)null, query.TransactionData, query.Begin, query.End, query.CompensationAccounts).Cast<QueryByDateParameter>().ToArray()).Sum(b => b.Amount);
                decimal sumNominal = _receiveSimpleBalances(QueryByDateFieldParameter.Create(query.MandatoryClient, (Assessment)null, query.TransactionData, query.Begin, query.End, query.NominalAccounts).Cast<QueryByDateParameter>().ToArray()).Sum(b => b.Amount);

                var result = new ReconciliationResult(query) { SumNominal = sumNominal, SumCompensation = sumCompensation };
                // Union drops rows that compare equal, so a row returned by both sources is added
                // only once.
                result.AddRange(matched.Result.Union(direct.Result));
                return result;
            });
        }
        #endregion
    }
}
