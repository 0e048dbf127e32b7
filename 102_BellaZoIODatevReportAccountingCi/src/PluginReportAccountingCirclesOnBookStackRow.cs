/*
 * Offers a report on a DATEV book stack row that looks up the accounting circles of that row's
 * single journal entry and shows them. Execute starts background work that builds a query from the
 * row's client and identity, passes it to the transaction data facade and hands the result to the
 * report plugin. Both requirement properties are used by that work, so they must be set before
 * Execute runs.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.ReportAccountingCirclesOnBookstackRow.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Threading.Tasks;

namespace BellaZo.IO.Datev.ReportAccountingCirclesOnBookstackRow {
    [ContextFunction(typeof(IIORowDatevBookStack), Resources = typeof(Resources), Caption = "Caption", Category = ContextFunctionCategory.base10reports, Rank = "base-10_report_40_accounting_circle")]
    public class PluginReportAccountingCirclesOnBookStackRow : global::MelnoFen.Kernel.Classes.Plugin {
        #region Requirements
        [global::MelnoFen.Kernel.Attributes.RequirementAttribute]
        public BellaZo.Base.Lib.IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [global::MelnoFen.Kernel.Attributes.RequirementAttribute]
        public BellaZo.Base.Lib.IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        #endregion Requirements

        #region Methods

        /// <summary>
        /// Rows with a zero or negative identity are not offered, because the identity is cast to
        /// an unsigned query range.
        /// </summary>
        public bool CanExecute(IIORowDatevBookStack bookStackRow) {
            return bookStackRow.BellaZoIdentity > 0;
        }

        public void Execute(IIORowDatevBookStack bookStackRow) {
            ShowAccountingCircleAsync(bookStackRow);
        }

        private QueryByJournalParameter CreateQuery(IIORowDatevBookStack bookStackRow) {
            QueryByJournalParameter parameter = new QueryByJournalParameter(bookStackRow.Account.MandatoryClient);
            // Start and end are equal, so identity 57 queries exactly 57..57.
            parameter.SetRange((uint)bookStackRow.BellaZoIdentity, (uint)bookStackRow.BellaZoIdentity);

            return parameter;
        }

        private void ShowAccountingCircle(IIORowDatevBookStack bookStackRow) {
            var data = PluginTransactionDataFacade.GetAccountingCircles(CreateQuery(bookStackRow));
            // The caption number is the row number plus two, so row 0 shows 2.
            PluginReportAccountingCircles.ShowAsync(data, string.Format(Resources.TextDetails, bookStackRow.RowNumber + 2));
        }

        /// <summary>
        /// Runs the fetch on a thread pool thread, so Execute returns before the report appears.
        /// </summary>
        private async void ShowAccountingCircleAsync(IIORowDatevBookStack bookStackRow) {
            await Task.Run(() => ShowAccountingCircle(bookStackRow));
        }

        #endregion Methods
    }
}
