using System.Collections.Generic;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportAccount
{
    public sealed partial class PluginReportAccount
    {
        /// <summary>
        /// A consolidator of the account's balance and circles that reads the balances of the open
        /// items through the facade.
        /// </summary>
        private Consolidator CreateConsolidator(IMainAccount account, FullBalance balance, IEnumerable<AccountingCircle> accountingCircles)
        {
            var consolidator = new Consolidator(account, balance)
            {
                ReceiveFullBalances = PluginTransactionDataFacade.GetFullBalances,
                ReceiveSimpleBalances = PluginTransactionDataFacade.GetSimpleBalances
            };
            consolidator.AddRange(accountingCircles);
            return consolidator;
        }
    }
}
