/*
 * Processes an accounting circle that cancels another circle with a linked document. Handle
 * selects such circles; Pipe then loads the canceled circle, fetches its document info
 * asynchronously, deletes the document link, passes the document to PluginPipe.Expect, and marks
 * it cancelled in an external DMS when it came from one. Pipe relies on the IdCanceled value that
 * Handle tests.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using System.Linq;

namespace BellaZo.Documents.BookPipeCancellation
{
    public sealed class PluginBookPipeCancellation : PluginBookPipe
    {
        [Requirement]
        public IPluginFacade PluginFacade { get; set; }
        [Requirement]
        public IPluginPipe PluginPipe { get; set; }
        [Requirement]
        public IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData { get; set; }

        public override bool Handle(AccountingCircle accountingCircle)
        {
            return IsCanceledAndHasLinkedDocument(accountingCircle);
        }

        public override void Pipe(AccountingCircle accountingCircle)
        {
            // Single throws unless exactly one circle comes back for the canceled id.
            var canceled =
                PluginTransactionDataSourceRealData.GetAccountingCircles(new[] { accountingCircle.IdCanceled.GetValueOrDefault() })
                    .Single();
            // Pipe returns without waiting; if the lookup fails, t.Result throws inside the
            // continuation, not in Pipe.
            PluginFacade.GetDocumentInfo(canceled)
                .ContinueWith(
                    t =>
                    {
                        var documentInfo = t.Result;
                        PluginFacade.DeleteDocumentLink(canceled);
                        PluginPipe.Expect(documentInfo, canceled, null);

                        if (documentInfo.IsFromExternalDms)
                        {
                            PluginFacade.SetStatusCancelledInExternalDms(
                                documentInfo.IdExternalDms
                                    .GetValueOrDefault());
                        }
                    });
        }

        private bool IsCanceledAndHasLinkedDocument(AccountingCircle accountingCircle)
        {
            // A null IdCanceled makes the lifted comparison false, so null or 0 skips
            // HasLinkedDocument and returns false.
            return
                accountingCircle.IdCanceled > 0
                &&
                PluginFacade.HasLinkedDocument(accountingCircle.IdCanceled.GetValueOrDefault());
        }
    }
}
