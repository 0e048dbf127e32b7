/*
 * Finds the document to book next and hands it to the booking form. Execute collects the ids of
 * folders marked for book-next, loads the accounting circle links and picks the earliest document
 * that is unbooked, not rejected, sufficiently described and has no link. A
 * DocumentAccountingCircleBuilder then builds a circle for it through the delegates given here and
 * reports back through SendResult. After an optional confirmation, SendResult runs
 * ToBookUseTemplate, which shows the document, registers it with the pipe as expected for the
 * circle and calls the booking plugin. Init defines the documents submenu and registers this
 * function under it.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Documents.BookNext.Properties;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Documents.BookNext
{
    /// <summary>
    /// "Book next" in the booking form's menu (/documents/next): the oldest document (by booking
    /// date) that is not booked, not rejected and has what booking needs, in a folder taken part
    /// in booking, is shown and offered to the booking form with the circle made from its
    /// template; the document is then expected for the circle booked.
    /// </summary>
    public sealed class PluginBookNext : PluginFunction, IPluginBookNext
    {
        public PluginBookNext()
        {
            Caption = Resources.MenuCaption;
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginBook PluginBook { get; set; }

        [Requirement]
        public IPluginFacade PluginFacade { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginPipe PluginPipe { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        public override void Call(ArrayList context) => Execute();

        public void Execute()
        {
            // Only the folder ids are kept, because the filter below compares each document's
            // Folder against them.
            var folders = PluginFacade.GetFolders().Result.Where(f => f.IsNotSpecialFolderOtherDms && f.ProcessForBookNext).Select(f => f.Id).ToList();
            // The links are loaded before they are read. ToList fixes one list that serves both
            // the filter below and the builder's ReceiveLinks.
            PluginModelFacade.Load<AccountingCircleLink>();
            var links = PluginModelFacade.GetAvailable<AccountingCircleLink>().ToList();
            // Documents already linked to an accounting circle are skipped. Equal booking dates
            // are ordered by Id, so for two documents on the same day with ids 7 and 12, the one
            // with id 7 is taken.
            var document = PluginFacade.GetDocumentInfos().Result
                .Where(d => folders.Contains(d.Folder) && d.IsNotBooked && !d.IsRejectedFromBooking && d.HasSufficientMetaData && links.None(l => l.IdDocumentInfo == d.Id))
                .OrderBy(d => d.AccountingDate).ThenBy(d => d.Id)
                .FirstOrDefault();
            // When there is no candidate, the user is told and nothing is built.
            if (document == null)
            {
                MessageBox.Show(Resources.MessageTextNoDocumentToBook, Resources.MessageCaptionBookNext, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The builder gets circles, default unit, default document type, folder documents and
            // links only through these delegates, and returns its outcome through SendResult.
            new DocumentAccountingCircleBuilder(PluginAuth.Current)
            {
                ReceiveAccountingCircle = id => PluginTransactionDataFacade.GetAccountingCircles(new[] { id }).Single(),
                ReceiveDefaultAccountingUnit = () => PluginModelFacade.Default<IAccountingUnit>(),
                ReceiveDefaultDocumentType = () => PluginModelFacade.Default<IDocumentType>(),
                ReceiveDocuments = folder => PluginFacade.GetDocumentInfos(folder).Result.DocumentInfos,
                ReceiveLinks = () => links,
                SendResult = (d, accountingCircle, message, draft) =>
                {
                    // A blank message goes straight to booking. Otherwise the user must press OK,
                    // and Cancel drops the built circle without booking.
                    if (string.IsNullOrWhiteSpace(message) ||
                        MessageBoxEx.Show(message, Resources.MessageCaptionBookNext, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        ToBookUseTemplate(d, accountingCircle, draft);
                    }
                },
            }.CreateAccountingCircle(document);
        }

        public override void Init()
        {
            PluginBook.Define(Lib.Constants.SUB_DOCUMENTS, Resources.MenuCaptionBase);
            PluginBook.Register(Lib.Constants.SUB_NEXT, this);
        }

        public void ToBookUseTemplate(DocumentInfo documentInfo, AccountingCircle accountingCircle) => ToBookUseTemplate(documentInfo, accountingCircle, null);

        /// <summary>
        /// Shows the document, expects it for the circle booked and opens the booking form with
        /// the circle (resolving the draft, if any).
        /// </summary>
        public void ToBookUseTemplate(DocumentInfo documentInfo, AccountingCircle accountingCircle, AccountingCircle draftToResolve)
        {
            Condition.ArgumentIsNotNull(documentInfo, nameof(documentInfo));
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));

            // The viewer process returned by ShowDocument is passed to Expect, so the document is
            // shown before the expectation is registered.
            var process = Services.ShowDocument(documentInfo, PluginFacade.GetDocument(documentInfo, null));
            PluginPipe.Expect(documentInfo, accountingCircle, process);
            if (draftToResolve != null)
            {
                // The draft is only set when one was given, and always before the booking form is
                // called.
                PluginBook.SetPendingDraftToResolve(draftToResolve);
            }
            PluginBook.Call(new ArrayList { accountingCircle });
        }
    }
}
