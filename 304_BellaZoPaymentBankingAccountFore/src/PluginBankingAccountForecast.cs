/*
 * Transaction data source that supplies forecast accounting circles for banking accounts and
 * transmitted instructions. Init links the builder and the filter through delegates. The builder
 * gets open banking account elements from the filter, and the filter pulls one client's bank
 * movements, banking accounts, open instructions, simple balances and allocation suggestions from
 * the facades. GetAccountingCircles groups the query parameters by client, builds the circles once
 * per client with that client's most recent payment setting, and gives each parameter the circles
 * it matches. Init must run before the first query, because the delegates are set only there.
 */
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.BankingAccountForecast.Properties;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.BankingAccountForecast
{
    /// <summary>
    /// The forecast circles of the banking accounts: the allocations of bank movements not yet
    /// booked and the transmitted instructions no movement has answered yet.
    /// </summary>
    public sealed class PluginBankingAccountForecast : PluginTransactionDataSource
    {
        /// <summary>
        /// One builder and one filter serve every query. The delegates that connect them are
        /// assigned in Init.
        /// </summary>
        private readonly OpenBankingAccountElementAccountingCircleBuilder _builder = new OpenBankingAccountElementAccountingCircleBuilder();
        private readonly OpenBankingAccountElementFilter _filter = new OpenBankingAccountElementFilter();

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginSuggestBankMovementAllocation PluginSuggestBankMovementAllocation { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        protected sealed override string SourceCaption
        {
            get { return Resources.CaptionBankMovement; }
        }

        protected sealed override string SourceId
        {
            // A fixed GUID string identifies the bank movement source. The instruction source
            // listed in GetSourceInformationAdditionalSources has its own GUID.
            get { return "B319EBBE-3DCD-4C6A-A28E-EE6227B621D0"; }
        }

        public sealed override AccountingCircleResult GetAccountingCircles(params QueryByDateFieldParameter[] parameters)
        {
            var queryResult = new AccountingCircleResult(parameters);
            var documentType = this.PluginModelFacade.Default<IDocumentType>();

            // Example: three parameters, two for client A and one for client B, form two groups,
            // so the circles are built twice rather than three times.
            foreach (var clientQueries in parameters.GroupBy(p => p.MandatoryClient))
            {
                // Recent picks the latest of the client's available payment settings. The null
                // check below handles a client that has none.
                var settings = this.PluginModelFacade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == clientQueries.Key).Recent();

                // A client without payment settings has no payments to forecast.
                if (settings == null)
                {
                    continue;
                }

                // Built once for the whole client with the current user; the loop below only
                // filters this list.
                var accountingCircles = this._builder.GetOpenBankingAccountElementAccountingCircles(clientQueries.Key, documentType, settings, this.PluginAuth.Current);

                foreach (var parameter in clientQueries)
                    queryResult.AddRange(parameter, accountingCircles.Where(parameter.Match));
            }

            return queryResult;
        }

        public override void Init()
        {
            // The base initialisation runs first, and then the delegates are assigned that the
            // builder and filter depend on.
            base.Init();

            this._builder.ReceiveDefaultAccountingUnit = () => this.PluginModelFacade.Default<IAccountingUnit>();
            this._builder.ReceiveOpenBankingAccountElements = this._filter.GetOpenBankingAccountElements;

            // All of a client's movements go to the allocation suggestion in one call, together
            // with the balances the filter passes in.
            this._filter.ReceiveAllocations = (mandatoryClient, bankMovements, balances) =>
                this.PluginSuggestBankMovementAllocation.Suggest(mandatoryClient, balances, bankMovements.ToArray()).ToList();
            this._filter.ReceiveBankMovements = mandatoryClient =>
                this.PluginModelFacade.GetAvailable<BankMovement>().Where(bm => bm.Account.MandatoryClient == mandatoryClient).ToList();
            this._filter.ReceiveBankingAccounts = mandatoryClient =>
                this.PluginModelFacade.GetAvailable<BankingAccount>().Where(ba => ba.Account.MandatoryClient == mandatoryClient).ToList();
            this._filter.ReceiveOpenTransmittedInstructions = mandatoryClient =>
                this.PluginModelFacade.GetAvailable<Instruction>().Where(i => i.IsOpen && i.Source.MandatoryClient == mandatoryClient).ToList();
            this._filter.ReceiveSimpleBalances = queries => this.PluginTransactionDataFacade.GetSimpleBalances(queries);
        }

        protected override IEnumerable<TransactionDataSourceInformation> GetSourceInformationAdditionalSources()
        {
            // The instruction source points back to this same plugin, so both captions are served
            // by GetAccountingCircles.
            return new[]
                   {
                       new TransactionDataSourceInformation("78BB0F46-13EE-4A15-A598-6C14585EC7C7", Resources.CaptionInstruction, this)
                   };
        }
    }
}
