using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportDetails
{
    public sealed partial class PluginReportDetails
    {
        /// <summary>
        /// Builds the details anew from their balances with the data now booked and hands them to
        /// the window.
        /// </summary>
        private void UpdateDetails(Details details, FormDetails form)
        {
            var builder = new BalanceDetailBuilder
            {
                AccountingUnit = details.AccountingUnit,
                Quantified = details.Quantified,
                ReceiveAccountingCircles = PluginTransactionDataFacade.GetAccountingCircles
            };
            var result = builder.GetDetails(details.Source);
            details.Clear();
            details.AddRange(result);
            SetDetails(form, details);
        }
    }
}
