using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Payment.OpenItemBalances
{
    /// <summary>
    /// The balances of a client's open items that are not cleared, one query per open-item type of
    /// the client through the transaction data.
    /// </summary>
    public sealed class PluginOpenItemBalances : Plugin, IPluginOpenItemBalances
    {
        /// <summary>
        /// The allocation forecast (303) clears open items by the instructions not yet transmitted,
        /// which are what the balances are asked for: it stays out of them.
        /// </summary>
        private static readonly System.Guid _ALLOCATION_FORECAST = new System.Guid("75D33C6A-1AE7-41E0-960F-8C3E1876E774");

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        public IEnumerable<SimpleBalance> GetOpenItemBalances(IMandatoryClient mandatoryClient)
        {
            return GetBalances(mandatoryClient, TransactionDataEnum.Both);
        }

        /// <summary>
        /// The mandates' accounts are branches of the main accounts, so their open items are the
        /// main accounts' and come with them.
        /// </summary>
        public IEnumerable<SimpleBalance> GetRealOpenItemBalances(IMandatoryClient mandatoryClient, IInternalAccountType mandates)
        {
            return GetBalances(mandatoryClient, TransactionDataEnum.RealData);
        }

        private IEnumerable<SimpleBalance> GetBalances(IMandatoryClient mandatoryClient, TransactionDataEnum transactionData)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));
            var queries = mandatoryClient.GetAvailableOpenItemTypes()
                .Select(type =>
                {
                    var query = new QueryByDateParameter(mandatoryClient) { TransactionData = transactionData };
                    query.Add(new AccountFilter(type, false));
                    query.Skip(Kernel.GetPlugins<IPluginTransactionDataSource>().Where(s => s.GetSourceInformations().Any(i => i.Guid == _ALLOCATION_FORECAST)).ToArray());
                    return query;
                })
                .ToArray();
            if (queries.None())
            {
                return new SimpleBalance[0];
            }
            return PluginTransactionDataFacade.GetSimpleBalances(queries).Where(b => b.Amount != 0m).ToList();
        }
    }
}
