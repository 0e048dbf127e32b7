/*
 * Holds the one document that is waiting to be booked and links it to the next accounting circle
 * that qualifies. Expect stores the document and raises ExpectedChanged. Handle accepts a circle
 * only while a document is expected and the circle is neither a cancellation nor a draft. Pipe
 * writes the link and clears the expectation, so only one circle gets linked per Expect. Documents
 * from an external DMS are first created locally if they are not there yet, and the DMS receives
 * the journal number.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Documents.Pipe
{
    /// <summary>
    /// The document expected to be booked ("book next", a document booked from the explorer or
    /// dropped on a draft): the next circle booked (not a cancellation, not a draft) is linked to
    /// it; a document of an external DMS is taken over (if not yet) and gets the journal there.
    /// </summary>
    public sealed class PluginPipe : PluginBookPipe, IPluginPipe
    {
        private DocumentInfo _expected;
        private AccountingCircle _expectedFor;
        private Task<Process> _process;

        [Requirement]
        public IPluginFacade PluginFacade { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public event EventHandler ExpectedChanged;

        public override void Init()
        {
            base.Init();
            // Set after base.Init has run.
            Rank = "documents-expected";
        }

        public void Expect(DocumentInfo documentInfo, AccountingCircle accountingCircle, Task<Process> process)
        {
            Condition.ArgumentIsNotNull(documentInfo, nameof(documentInfo));
            _expected = documentInfo;
            _expectedFor = accountingCircle;
            _process = process;
            ExpectedChanged?.Invoke(this, EventArgs.Empty);
        }

        public DocumentInfo GetExpectedDocument() => _expected;

        /// <summary>
        /// A circle counts as a cancellation when IdCanceled is greater than 0; null counts as 0.
        /// </summary>
        public override bool Handle(AccountingCircle accountingCircle) =>
            HasExpectedDocument() && accountingCircle.IdCanceled.GetValueOrDefault() <= 0 && !accountingCircle.IsDraft();

        public bool HasExpectedDocument() => _expected != null;

        /// <summary>
        /// Relies on Handle having returned true, so _expected is not null here.
        /// </summary>
        public override void Pipe(AccountingCircle accountingCircle)
        {
            var document = _expected;
            if (document.IsFromExternalDms)
            {
                if (document.IsFromExternalDmsNotTransferred)
                {
                    // A not-yet-transferred external document is created here with empty content,
                    // blocking on the task, so the link below can use the new id.
                    document.Id = PluginFacade.Create(document, new byte[0], null).Result;
                    PluginFacade.SetStatusTransferredAndBookedInExternalDms(document.IdExternalDms.GetValueOrDefault(), accountingCircle.Journal);
                }
                else
                {
                    PluginFacade.SetStatusBookedAndBellaZoJournalNumberInExternalDms(document.IdExternalDms.GetValueOrDefault(), accountingCircle.Journal);
                }
                // External documents also store the external DMS id in the link.
                PluginModelFacade.Save(new AccountingCircleLink(document.Id, accountingCircle.Id, document.IdExternalDms.GetValueOrDefault()));
            }
            else
            {
                PluginModelFacade.Save(new AccountingCircleLink(document.Id, accountingCircle.Id));
            }
            ResetExpectedDocumentData();
        }

        /// <summary>
        /// ExpectedChanged fires only when a document was actually expected, so repeated resets
        /// stay silent.
        /// </summary>
        public void ResetExpectedDocumentData()
        {
            var changed = _expected != null;
            _expected = null;
            _expectedFor = null;
            _process = null;
            if (changed)
            {
                ExpectedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
