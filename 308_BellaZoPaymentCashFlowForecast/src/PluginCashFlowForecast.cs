/*
 * Serves forecast accounting circles from a PaymentPreview, but only to callers holding the
 * payment/solvency_preview right, and tags each result with this source's id and caption. Init
 * must run first, because it hands the preview the delegates for the default document type,
 * default accounting unit, bank accounts and balances. The preview reads balances through the
 * TransactionDataCache, whose source of current balances is ReceiveSimpleBalances, and that method
 * queries the transaction data facade. Each Booked event clears the cache.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using System.Collections.Generic;
using System.Linq;
using BellaZo;

namespace BellaZo.Payment.CashFlowForecast
{
    [AuthorizationItem(typeof(Payment.CashFlowForecast.Properties.Resources), "AccessCaption", "AccessDescription", "payment/solvency_preview")]

    public sealed class PluginCashFlowForecast : PluginTransactionDataSource
    {
        private readonly TransactionDataCache _cache = new TransactionDataCache(60);
        private readonly PaymentPreview _paymentPreview = new PaymentPreview();

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginBankingFacade PluginBankingFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        public override AccountingCircleResult GetAccountingCircles(QueryByDateFieldParameter[] queries)
        {
            if (PluginAuth.Access("payment/solvency_preview"))
            {
                var result = _paymentPreview.GetAccountingCircles(queries);
                result.SetSourceInformation(SourceId, SourceCaption);
                return result;
            }
            else
            {
                // Without access, the result is built from the queries alone, with no preview data
                // and no source information set.
                return new AccountingCircleResult(queries);
            }
        }

        protected override string SourceCaption => global::BellaZo.Payment.CashFlowForecast.Properties.Resources.Caption;

        protected override string SourceId => "7D593660-3F41-427A-9E99-F971ED44D96A";

        public bool HasData => false;

        public override void Init()
        {

            _cache.ReceiveCurrentSimpleBalances = ReceiveSimpleBalances;

            _paymentPreview.ReceiveSimpleBalances = _cache.GetSimpleBalances;

            _paymentPreview.ReceiveDefaultDocumentType = () => PluginModelFacade.Default<IDocumentType>();

            _paymentPreview.ReceiveDefaultAccountingUnit = () => PluginModelFacade.Default<IAccountingUnit>();

            _paymentPreview.ReceiveBankAccounts = GetBankAccounts;

            PluginTransactionDataFacade.Booked += (sender, e) => _cache.Clear();
        }

        private List<IMainAccount> GetBankAccounts(IMandatoryClient mandatoryClient)
        {
            // Takes the account behind each available banking account and keeps only those
            // belonging to the given client, so an unmatched client yields an empty list.
            return PluginModelFacade.GetAvailable<BankingAccount>().Select(ba => ba.Account).Where(a => a.MandatoryClient == mandatoryClient).ToList();
        }

        private SimpleBalanceResult ReceiveSimpleBalances(QueryByDateParameter[] queries)
        {
            // For queries that ask for both kinds of transaction data, this plugin is marked as
            // skipped, so the facade's balance lookup leaves this forecast source out.
            foreach (var query in queries.Where(query => query.TransactionData == TransactionDataEnum.Both))
            {
                query.Skip(new IPluginTransactionDataSource[] { this });
            }

            var simpleBalances = PluginTransactionDataFacade.GetSimpleBalances(queries);

            // The skip is cleared afterwards so the caller's query objects end up as they were
            // before.
            foreach (var query in queries.Where(query => query.TransactionData == TransactionDataEnum.Both))
            {
                query.ClearSkip();
            }
            return simpleBalances;
        }

    }
}
