/*
 * Lists book-stack exports, loads a chosen export's rows, and rejects selected rows by cancelling
 * the accounting circles they belong to and rebooking the remaining parts. Prepare hooks the base
 * control's events and reads the export list on a worker thread. A data request translates the
 * protocol's raw text into rows and queues them, plus the existing rejection tags, onto the
 * control's UI thread. A reject request runs Reject, which books cancellations, new circles and
 * rejection tags in one transaction, then runs the book pipes and writes export tags in a second
 * transaction. Rejection tags store journal numbers joined by '#': CreateTagValueRejected writes
 * them and GetRejectedJournalNumbers reads them back.
 */
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Utilities.ExportRejected.Properties;
using BellaZo.Base.Lib;
using BellaZo.Book.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.Utilities.ExportRejected
{
    /// <summary>
    /// UI plugin for rejecting book-stack rows; it is visible only to administrators, and its
    /// caption joins two resource texts with a space.
    /// </summary>
    public class PluginControlDatevExportRejected : TemplatePluginControl<ControlDatevExportRejected>, IPluginExtensionUtilities
    {
        [Requirement]
        public IPluginBookPipeInvoker PluginBookPipeInvoker { get; set; }

        [Requirement]
        public IPluginDatevFormatSpecificationCreation PluginDatevFormatSpecificationCreation { get; set; }

        [Requirement]
        public IPluginExportImportTagging PluginExportImportTagging { get; set; }

        [Requirement]
        public IPluginImportTranslatorBookStack PluginImportTranslatorBookStack { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        [Requirement]
        public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircles { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        /// <summary>
        /// Re-evaluated on every read, so it follows whichever user PluginAuth.Current returns at
        /// that moment.
        /// </summary>
        public bool Visible
        {
            get { return GetVisible(); }
        }

        public PluginControlDatevExportRejected()
        {
            Caption = Resources.CaptionDatevExport + " " + Resources.CaptionRejectedFromBookStack;
        }

        /// <summary>
        /// Replaced by a new source on each SupplyRequestedExport call, and its token goes to the
        /// translator's Initialize.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        protected override void Prepare()
        {
            Status = Resources.StatusPreparing;

            // UnPrepare removes both handlers again, so a later Prepare does not leave duplicate
            // subscriptions that would fire twice.
            BaseControl.DemandGetExportedData += BaseControl_DemandGetExportedData;

            BaseControl.DemandReject += BaseControl_DemandReject;

            // Not awaited, so Prepare returns before the exports are read and the combobox fills
            // in later.
            AddExportsFormatBookStackToBaseControlAsync();
        }

        protected override void UnPrepare()
        {
            BaseControl.DemandReject -= BaseControl_DemandReject;

            BaseControl.DemandGetExportedData -= BaseControl_DemandGetExportedData;
        }

        /// <summary>
        /// Runs on a worker thread through Task.Run. The combobox text moves from "reading" to
        /// either "select" or "none available".
        /// </summary>
        private void AddExportsFormatBookStackToBaseControl()
        {
            BaseControl.SetTextForComboboxExports(Resources.StatusReadingExports);

            // Materialized once, so the query runs a single time for both the Any check and the
            // Add.
            var exports = GetExportsFormatBookStack().ToArray();

            if (exports.Any())
            {
                BaseControl.SetTextForComboboxExports(Resources.StatusSelectExportToProcess);

                BaseControl.Add(exports);
            }
            else
            {
                BaseControl.SetTextForComboboxExports(Resources.StatusNoneExportsAvaiableForPrcessing);
            }
        }

        /// <summary>
        /// Exceptions thrown inside the task surface at the await and are caught here. Every
        /// failure shows the same warning text, whatever the exception type.
        /// </summary>
        private async void AddExportsFormatBookStackToBaseControlAsync()
        {
            try
            {
                await Task.Run(AddExportsFormatBookStackToBaseControl);
            }
            catch
            {
                MessageBox.Show(Resources.MessageTextErrorReadingExports,
                    Resources.CaptionTextReadingExports, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The event argument carries the protocol the user picked in the control.
        /// </summary>
        private void BaseControl_DemandGetExportedData(object sender, TypedEventArgs<IIOProtocol> e)
        {
            SupplyRequestedExportAsync(e.Argument);
        }

        private async void SupplyRequestedExportAsync(IIOProtocol protocol)
        {
            try
            {
                Status = "Die Daten werden bereitgestellt...";

                // A failed request clears the status text and shows the error.
                await Task.Run(() => { SupplyRequestedExport(protocol); });
            }
            catch (Exception exception)
            {
                Status = string.Empty;

                MessageBox.Show(exception.Message,
                    Resources.CaptionRejectedFromBookStack, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so control updates are queued with BeginInvoke instead of being
        /// made directly.
        /// </summary>
        private void SupplyRequestedExport(IIOProtocol protocol)
        {
            // Single throws when no format, or more than one format, has the BookStack type.
            // SupplyRequestedExportAsync catches that exception and shows its message.
            var format = PluginDatevFormatSpecificationCreation.GetFormatSpecifications().ToArray().GetDatevFormats().Single(f => f.DatevFormatSpecification.FormatType == FormatType.BookStack);

            _cancellationTokenSource = new CancellationTokenSource();

            PluginImportTranslatorBookStack.Initialize(protocol.MandatoryClient, format, _cancellationTokenSource.Token);

            // Subscribed before Translate, so progress events raised during translation reach the
            // handler.
            PluginImportTranslatorBookStack.ProgressNextIORow += Translator_Progress;

            // Raw data is split on Environment.NewLine with empty entries removed, so blank lines
            // and a trailing newline produce no rows. For example, "a" NL "b" NL yields two lines.
            var exportedData = PluginImportTranslatorBookStack.Translate(protocol.RawData.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));

            // The rows are materialized before BeginInvoke, so the queued delegate receives a
            // finished array rather than a deferred query.
            BaseControl.BeginInvoke(new MethodInvoker(() => BaseControl.Add(exportedData.ToArray())));

            // The existing rejection tags are added after the rows. Both BeginInvoke calls are
            // queued in this order.
            var taggedRejected = PluginExportImportTagging.GetTaggedAccountingCirclesRejected().ToArray();

            BaseControl.BeginInvoke(new MethodInvoker(() => BaseControl.Add(taggedRejected)));

            Status = string.Empty;
        }

        /// <summary>
        /// The complete-reject mode only shows a "not supported" message. An empty selection does
        /// nothing.
        /// </summary>
        private void BaseControl_DemandReject(object sender, EventArgs e)
        {
            if (BaseControl.RejectComplete)
            {
                MessageBoxEx.Show(Resources.MessageTextRejectCompleteCurrentlyNotSupported, Resources.CaptionRejectedFromBookStack, MessageBoxButtons.OK);
            }
            else if (BaseControl.SelectedToReject.Any())
            {
                Reject(BaseControl.SelectedToReject.ToArray());
            }
        }

        /// <summary>
        /// Groups the rows by the single circle whose journal numbers contain each row's
        /// BellaZoIdentity. Single throws if a row matches no circle or several. Example: rows 10
        /// and 11 in circle A and row 20 in circle B give {A:[10,11], B:[20]}.
        /// </summary>
        private Dictionary<AccountingCircle, IIORowDatevBookStack[]> CreateDictionary(IEnumerable<IIORowDatevBookStack> toReject, AccountingCircle[] accountingCircles)
        {
            var dictionary = new Dictionary<AccountingCircle, List<IIORowDatevBookStack>>();

            foreach (var bookStackRow in toReject)
            {
                var circle = accountingCircles.Single(c => c.GetJournalNumbers().Contains(bookStackRow.BellaZoIdentity));

                if (!dictionary.ContainsKey(circle))
                {
                    dictionary.Add(circle, new List<IIORowDatevBookStack>());
                }

                dictionary[circle].Add(bookStackRow);
            }

            // Each group holds at least one row, so no tag value built from it is empty.
            return dictionary.ToDictionary(pair => pair.Key, pair => pair.Value.ToArray());
        }

        /// <summary>
        /// Builds one rejection tag per circle. The query is deferred; Reject materializes it with
        /// ToArray.
        /// </summary>
        private static IEnumerable<TagParams<AccountingCircle>> CreateTagsParamsRejected(Dictionary<AccountingCircle, IIORowDatevBookStack[]> toReject)
        {
            return toReject.Select(pair => new TagParams<AccountingCircle>
            {
                Target = pair.Key,
                Kind = "Tag.Datev.Export.Rejected",
                Value = CreateTagValueRejected(pair.Value)
            });
        }

        private static string CreateTagValueRejected(IIORowDatevBookStack[] bookStackRows)
        {
            // Identities 10 and 11 build "10#11#", and TrimEnd turns it into "10#11".
            // GetRejectedJournalNumbers splits it back on '#'.
            return bookStackRows.Aggregate(string.Empty, (working, current) => working + (current.BellaZoIdentity + "#")).TrimEnd("#".ToCharArray());
        }

        private IEnumerable<IIOProtocol> GetExportsFormatBookStack()
        {
            // Only export protocols in the BookStack format are kept, ordered by
            // OrderByIdDescending.
            return PluginModelFacade.Select<IIOProtocol>().Where(pro => (pro.FormatType == FormatType.BookStack) && (pro.IOType == IOType.Export)).OrderByIdDescending();
        }

        private static string GetMessageTextErrorDuringRejection(string exceptionMessage)
        {
            return string.Format(Resources.MessageTextErrorDuringRejection, exceptionMessage);
        }

        /// <summary>
        /// Except uses the rows' own equality; alreadyRejected was built from toReject, so both
        /// hold the same instances. Example: 5 requested and 2 already rejected format (3, 5, 3);
        /// with none already rejected, (5, 5).
        /// </summary>
        private static string GetQuestionTextRejectionSuccessfulDone(IIORowDatevBookStack[] requestedToReject, IIORowDatevBookStack[] alreadyRejected)
        {
            if (alreadyRejected.Any())
            {
                var except = requestedToReject.Except(alreadyRejected).ToArray();

                return string.Format(Resources.QuestionTextRejectionRemainingSuccessfulDone, except.Length, requestedToReject.Length, except.Length);
            }

            return string.Format(Resources.QuestionTextRejectionSuccessfulDone, requestedToReject.Length, requestedToReject.Length);
        }

        /// <summary>
        /// Example: 5 requested, 2 already rejected and 3 remaining format (2, 5, 3, protocol
        /// name).
        /// </summary>
        private static string GetQuestionTextStartRejection(IIORowDatevBookStack[] requestedToReject, IIOProtocol protocol, IIORowDatevBookStack[] alreadyRejected)
        {
            if (alreadyRejected.Any())
            {
                var except = requestedToReject.Except(alreadyRejected).ToArray();

                return string.Format(Resources.QuestionTextStartRejectionRemaining, alreadyRejected.Length, requestedToReject.Length, except.Length, protocol.Name);
            }

            return string.Format(Resources.QuestionTextStartRejection, requestedToReject.Length, protocol.Name);
        }

        /// <summary>
        /// Fetches the circles that contain any of the rows' journal numbers, for the one mandatory
        /// client the rows share.
        /// </summary>
        private IEnumerable<AccountingCircle> GetRelevantAccountingCircles(IIORowDatevBookStack[] toReject)
        {
            var journalNumbers = toReject.Select(r => r.BellaZoIdentity).ToArray();

            // Distinct().Single() throws if the rows span more than one mandatory client. Reject
            // calls this only with a non-empty array, so Min and Max have values.
            var parameter = new QueryByJournalParameter(toReject.Select(r => r.Account.MandatoryClient).Distinct().Single());
            parameter.SetRange((uint)journalNumbers.Min(), (uint)journalNumbers.Max());

            // The query range runs from the lowest to the highest journal number, e.g. 10 to 20
            // for rows 10, 11 and 20. Circles holding only numbers 12 to 19 fall inside that
            // range, so the Where keeps only circles that contain one of the actual numbers.
            return PluginTransactionDataFacade.GetAccountingCircles(parameter).ToArray().Where(c => c.GetJournalNumbers().Any(number => journalNumbers.Contains(number)));
        }

        private bool GetVisible()
        {
            return PluginAuth.Current.IsAdmin;
        }

        private void Reject(IIORowDatevBookStack[] toReject)
        {
            // prepare: do not try to reject if a the book stack entry is already rejected

            var tagged = PluginExportImportTagging.GetTaggedAccountingCirclesRejected().ToArray();

            // ToDictionary throws if two tags target the same circle. Each tag value is parsed
            // into its journal numbers.
            var rejectedJournalNumbersByCircle = tagged.ToDictionary(t => t.Target, t => GetRejectedJournalNumbers(t.Value));

            // Keeps only the selected rows whose journal number appears in no existing rejection
            // tag. notYetRejected holds the rows still to process, and only
            // these are canceled and tagged below. If it is empty, every selected row is already
            // covered and nothing is booked.
            var notYetRejected = toReject.Where(r => !rejectedJournalNumbersByCircle.Any(pair => pair.Value.Contains((uint)r.BellaZoIdentity))).ToArray();

            if (!notYetRejected.Any())
            {
                MessageBox.Show(Resources.MessageTextAllSelectedBookStackRowsAlreadyRejected,
                    Resources.CaptionRejectedFromBookStack, MessageBoxButtons.OK);

                return;
            }

            // start rejection, cancelation and so on

            var alreadyRejected = toReject.Except(notYetRejected).ToArray();

            // The second button (No) is the default, so pressing Enter cancels the rejection.
            if (MessageBox.Show(GetQuestionTextStartRejection(toReject, BaseControl.SelectedProtocol, alreadyRejected),
                Resources.CaptionRejectedFromBookStack,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            var relevant = GetRelevantAccountingCircles(notYetRejected).ToArray();

            // One cancellation circle is created for each relevant circle, with a prefix on the
            // booking text and memo.
            var cancelations = AccountingCircleCancelationUtil.CreateCancelationCircles(relevant,
                                                                                             Resources.CancelationPrefixBookingTextAndMemo,
                                                                                             PluginAuth.Current).ToArray();

            // If even one cancellation cannot be booked automatically under the
            // "accounting/book_locked" access, the whole rejection stops. Yes only opens a report
            // of the affected circles.
            var notAutomatics = AccountingCircleCancelationUtil.GetNotAutomaticCancelableAccountingCircles(cancelations, PluginAuth.Access("accounting/book_locked", false)).ToArray();

            if (notAutomatics.Any())
            {
                var result = MessageBox.Show(string.Format(Resources.MessageQuestionTextRejectionAbortedAutomaticCancelationRejected, notAutomatics.Length, cancelations.Length), Resources.CaptionRejectedFromBookStack, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Yes)
                {
                    PluginReportAccountingCircles.ShowAsync(notAutomatics, Resources.CaptionRejectedFromBookStack + ": " + Resources.DetailTextAutomaticCancelationRejected);
                }

                return;
            }

            // Groups the remaining rows by the relevant circles, so each tag and decomposition
            // covers one circle.
            var dictionary = CreateDictionary(notYetRejected, relevant);

            var tagsParamsRejected = CreateTagsParamsRejected(dictionary).ToArray();

            var newOnes = new List<AccountingCircle>();

            foreach (var pair in dictionary)
            {
                // A new decomposer is created for each circle, and the circle is split into parts.
                var decomposeResult = new AccountingCircleDecomposer(PluginAuth.Current).Decompose(pair.Key);

                // Keeps only the parts that contain none of the rejected journal numbers. These
                // parts are rebooked as new circles, while the rest disappears with the
                // cancellation.
                newOnes.AddRange(decomposeResult.Where(pair1 => pair1.Value.None(row => pair.Value.Any(ioRow => ioRow.BellaZoIdentity == row.Journal))).Select(pair1 => pair1.Key));
            }

            // The cancellations and new circles are validated together before anything is booked.
            // Any error aborts, with an optional report of the circles that cannot be booked.
            var validationResult = new AccountingCircleBookingValidator(true, PluginAuth.Access("accounting/book_locked")).Validate(cancelations.Concat(newOnes).ToList());

            if (validationResult.IsAnyError)
            {
                if (MessageBox.Show(GetQuestionTextErrorsAccountingCircleBookingValidator(validationResult), Resources.CaptionRejectedFromBookStack, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    PluginReportAccountingCircles.ShowAsync(validationResult.NotAllowedToBook, Resources.CaptionRejectedFromBookStack + ": " + Resources.DetailTextErrorsAccountingCircleBookingValidator);
                }

                return;
            }

            try
            {
                // Booking and rejection tags share one RequiresNew scope, so both commit or
                // neither does. Disposing the scope without Complete rolls them back.
                using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew))
                {
                    PluginTransactionDataFacade.Book(cancelations.Concat(newOnes).ToList());

                    PluginTaggingAccountingCircles.Set(tagsParamsRejected);

                    scope.Complete();
                }

                // Runs after the commit. Each cancellation marks its cancelled circle in memory
                // through IdCanceling, and Single requires exactly one relevant circle to match.
                foreach (var cancelation in cancelations)
                {
                    relevant.Single(c => c.Id == cancelation.IdCanceled).IdCanceling = cancelation.Id;

                    PluginBookPipeInvoker.InvokePipes(cancelation);
                }

                // Every new circle, cancellation or rebooked part, is tagged with its own Id as
                // the value.
                var tagsParamsCancelationForExport = PluginExportImportTagging.CreateTagParams(cancelations.Concat(newOnes), "Datev.ExcludeFromExport.Tag", circle => circle.Id.ToString()).ToArray();
                var tagsParamsRejectionForExport = PluginExportImportTagging.CreateTagParams(cancelations, "Tag.Datev.Export.Cancelation.After.Rejection", circle => circle.Id.ToString()).ToArray();
                var tagsParamsPartForExport = PluginExportImportTagging.CreateTagParams(newOnes, "Tag.Datev.Export.Part.Rebooked.After.Rejection", circle => circle.Id.ToString()).ToArray();

                // A separate scope, so a failure here leaves the booking already committed. The
                // catch below still reports that failure.
                using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew))
                {
                    PluginTaggingAccountingCircles.Set(tagsParamsCancelationForExport);

                    PluginTaggingAccountingCircles.Set(tagsParamsRejectionForExport);

                    // Empty when every decomposed part contained a rejected row, so nothing was
                    // rebooked.
                    if (tagsParamsPartForExport.Any())
                    {
                        PluginTaggingAccountingCircles.Set(tagsParamsPartForExport);
                    }

                    scope.Complete();
                }

                if (MessageBox.Show(GetQuestionTextRejectionSuccessfulDone(toReject, alreadyRejected),
                    Resources.CaptionRejectedFromBookStack,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    PluginReportAccountingCircles.ShowAsync(cancelations.Concat(newOnes), Resources.CaptionRejectedFromBookStack + ": " + Resources.DetailTextCreatedAccountingCircles);
                }

                // In selection mode the checkboxes are cleared, and the tags read at the start of
                // Reject are re-added to the control.
                if (BaseControl.RejectSelection)
                {
                    BaseControl.SetAllUnchecked();

                    BaseControl.Add(tagged);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(GetMessageTextErrorDuringRejection(exception.Message),
                    Resources.CaptionRejectedFromBookStack, MessageBoxButtons.OK, MessageBoxIcon.Error);

                Console.WriteLine(exception);
            }
        }

        private static string GetQuestionTextErrorsAccountingCircleBookingValidator(AccountingCircleBookingValidatorResult validationResult)
        {
            // The validator's not-allowed entries are turned into text, which is then placed into
            // the question resource.
            var message = AccountingCircleBookingValidatorMessageBuilder.NotAllowToBookToString(validationResult, string.Empty);

            return string.Format(Resources.QuestionTextErrorsAccountingCircleBookingValidator, message);
        }

        private void Translator_Progress(object sender, TypedEventArgs<int> e)
        {
        }

        /// <summary>
        /// Reads back what CreateTagValueRejected writes, e.g. "10#11" becomes [10, 11]. uint.Parse
        /// throws on any part that is not a non-negative number.
        /// </summary>
        internal static uint[] GetRejectedJournalNumbers(string tagValue)
        {
            return tagValue.Split("#".ToCharArray()).Select(uint.Parse).ToArray();
        }
    }
}
