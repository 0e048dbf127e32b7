/*
 * Adds context functions on continuous obligations and on accounting circles that open the
 * accounting-circle window. The two ContextFunction attributes name the caption resources and the
 * CanExecute and Execute methods as strings, so renaming those methods means changing the strings
 * too. Each execution builds a new BackgroundWorkerShowObligationAccountingCircles, which opens
 * its own form, and then starts its fetch.
 */
using System.Collections.Generic;

using MelnoFen.Kernel.Attributes;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.ContinuousObligations.Lib;


namespace BellaZo.ContinuousObligations.Plugins
{
    [ContextFunction(typeof(ContinuousObligation),
        Resources = typeof(Properties.Resources),
        Caption = "CaptionOnObligation",
        CanExecute = "CanExecuteOnContinuousObligation",
        Execute = "ExecuteOnContinuousObligation",
        Category = ContextFunctionCategory.Small,
        Rank = "continuousobligation-show-details-accounting_circles"
    )]
    [ContextFunction(typeof(AccountingCircle),
        Resources = typeof(Properties.Resources),
        Caption = "CaptionOnAccountingCircle",
        CanExecute = "CanExecuteOnAccountingCircle",
        Execute = "ExecuteOnAccountingCircle",
        Category = ContextFunctionCategory.Small,
        Rank = "continuousobligation-show-details-accounting_circles")]
    public class PluginShowObligationAccountingCircles : PluginContextFunctionOnAccountingCircle
    {
        [Requirement]
        public IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData { get; set; }

        /// <summary>
        /// Offered only when HasLink accepts the circle.
        /// </summary>
        public bool CanExecuteOnAccountingCircle(AccountingCircle accountingCircle) => HasLink(accountingCircle);

        public bool CanExecuteOnContinuousObligation(ContinuousObligation continuousObligation) => true;

        public void ExecuteOnAccountingCircle(AccountingCircle accountingCircle)
        {
            // A circle with no resolvable obligation ends the call before any form is created.
            var continuousObligation = GetContinuousObligation(accountingCircle);
            if (continuousObligation == null)
                return;
            var backgroundWorker = new BackgroundWorkerShowObligationAccountingCircles(PluginTransactionDataSourceRealData, new[] { continuousObligation })
            {
                // Opening from a circle preselects the first dynamic circle, or the last circle if
                // none is dynamic.
                SelectFirstDynamicCircle = true,
            };
            backgroundWorker.FetchCirclesInBackground();
        }

        public void ExecuteOnContinuousObligation(ContinuousObligation continuousObligation)
        {
            var backgroundWorker = new BackgroundWorkerShowObligationAccountingCircles(PluginTransactionDataSourceRealData, new[] { continuousObligation });
            backgroundWorker.FetchCirclesInBackground();
        }

        /// <summary>
        /// Shows several obligations in one window, with their linked ids merged into a single
        /// fetch.
        /// </summary>
        public void ExecuteOnContinuousObligation(IEnumerable<ContinuousObligation> continuousObligations)
        {
            var backgroundWorker = new BackgroundWorkerShowObligationAccountingCircles(PluginTransactionDataSourceRealData, continuousObligations);
            backgroundWorker.FetchCirclesInBackground();
        }
    }
}
