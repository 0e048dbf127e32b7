/*
 * Books a selection of draft accounting circles after the user confirms, then deletes the drafts.
 * CanExecute enables the command only when every item is a draft, the user has the booking access
 * right and at most 100 items are selected. Execute stops with a message if any draft has locked
 * accounts of a non-internal type, then asks for confirmation. Process clones the drafts under the
 * current user and validates the clones. Only if all of them may be booked does it book the clones
 * and delete the original drafts.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.BookDraft.Properties;
using BellaZo.Base.Lib;
using BellaZo.Book.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.BookDraft
{
    [ContextFunction(
        typeof(AccountingCircle),
        Resources = typeof(Properties.Resources),
        Caption = nameof(GetCaption),
        Category = ContextFunctionCategory.Accounting,
        Rank = "base-45_draft_30_book")]
    public sealed class PluginBookDraft : Plugin
    {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataSinkDynamicData PluginTransactionDataSinkDynamicData { get; set; }

        public bool CanExecute(IEnumerable<AccountingCircle> accountingCircles)
        {
            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));

            // The size limit is inclusive: 100 selected drafts pass and 101 do not.
            return
                accountingCircles.All(a => a.IsDraft()) &&
                PluginAuth.Access("accounting/accounting/1book") &&
                !(accountingCircles.Count() > 100);
        }

        public void Execute(IEnumerable<AccountingCircle> drafts)
        {
            Condition.ArgumentIsNotNull(drafts, "accountingCircle");

            // This check shows its own stop message, and a true result ends the command before the
            // user is asked anything.
            if (TestNotSupportedLockedAccounts(drafts))
                return;

            // The list is built once so that the question, processing and messages all see the
            // same items and the same count.
            var draftsList = drafts.ToList();

            if (AskForBook(draftsList))
                Process(draftsList);
        }

        public string GetCaption(IEnumerable<AccountingCircle> drafts)
        {
            Condition.ArgumentIsNotNull(drafts, "accountingCircles");

            return drafts.AreMultiple() ? Resources.CaptionBookPlural : Resources.CaptionBookSingular;
        }

        //-------------
        // Private part
        //-------------

        //Returns TRUE if the user wants to book the drafts
        bool AskForBook(List<AccountingCircle> drafts) =>
            MessageBoxEx.Show(
                GetQuestionTextBook(drafts),
                GetCaption(drafts),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes;

        /// <summary>
        /// Book is called outside the try, so if it throws, nothing is deleted and the exception
        /// propagates. Only a failure while deleting is caught. It is traced and reported, and by
        /// then the clones are already booked while the drafts still exist.
        /// </summary>
        void BookAndDeleteDrafts(List<AccountingCircle> toBook, List<AccountingCircle> drafts)
        {
            PluginTransactionDataFacade.Book(toBook);

            try
            {
                PluginTransactionDataSinkDynamicData.Delete(drafts);

                MessageBoxEx.Show(
                    GetTextBookSuccessfullyDone(drafts),
                    GetCaption(drafts),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);

                MessageBoxEx.Show(
                    GetTextDeletionDraftsFailure(drafts),
                    GetCaption(drafts),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Every clone is created from its draft with options carrying the current user. The
        /// clones, not the drafts, are validated and booked.
        /// </summary>
        List<AccountingCircle> CreateClones(IEnumerable<AccountingCircle> accountingCircles) =>
            accountingCircles.Select(c => AccountingCircleCreator.CreateFrom(
                c, new AccountingCircleCreationOptions(PluginAuth.Current))).ToList();

        //Returns TRUE if some of the locked accounts are NOT INTERNALs
        static bool TestNotSupportedLockedAccounts(IEnumerable<AccountingCircle> drafts)
        {
            // Distinct lists an account that is locked in several drafts only once, as far as the
            // account type's equality treats those entries as equal.
            var notSupportedlockedAccounts =
                drafts
                    .SelectMany(
                        d => d.GetLockedAccounts().Where(
                            a => a.Type.IsNotInternalType()))
                    .Distinct()
                    .ToList();

            if (notSupportedlockedAccounts.Any())
            {
                MessageBoxEx.Show(
                    string.Format(
                        Resources.StopTextLockedAccounts,
                        notSupportedlockedAccounts.Select(a => a.ToStringRpic()).Concat(Environment.NewLine)),
                    Resources.StopCaptionLockedAccounts,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);

                return true;
            }

            return false;
        }

        /// <summary>
        /// When AreMultiple is true, for example with 3 drafts, the count 3 is formatted into the
        /// plural question. Otherwise the singular text is used without a number.
        /// </summary>
        static string GetQuestionTextBook(List<AccountingCircle> drafts) =>
            drafts.AreMultiple()
            ? string.Format(Resources.QuestionTextBookPlural, drafts.Count)
            : Resources.QuestionTextBookSingular;

        static string GetTextBookSuccessfullyDone(List<AccountingCircle> drafts) =>
            drafts.AreMultiple()
            ? string.Format(Resources.TextSuccessfullyDonePlural, drafts.Count)
            : Resources.TextSuccessfullyDoneSingular;

        static string GetTextDeletionDraftsFailure(List<AccountingCircle> drafts) =>
            drafts.AreMultiple()
            ? Resources.ErrorTextDeletionDraftFailurePlural
            : Resources.ErrorTextDeletionDraftFailureSingular;

        void Process(List<AccountingCircle> drafts)
        {
            // Working on clones leaves the drafts untouched, so they can be deleted separately
            // after booking.
            var toBook = CreateClones(drafts);

            if (Validate(toBook))
                BookAndDeleteDrafts(toBook, drafts);
        }

        //Returns TRUE if all of the clones could be booked
        bool Validate(List<AccountingCircle> accountingCircles)
        {
            // Dynamic open items are always allowed. Booking into locked periods is allowed only
            // for users with that separate access right.
            var validity = new AccountingCircleBookingValidator(
                allowDynamicOpenItems: true,
                allowToBookInLockedPeriods: PluginAuth.Access("accounting/book_locked")).Validate(accountingCircles);

            // Errors are only displayed here. Whether booking proceeds depends on AllowAllToBook,
            // not on IsAnyError.
            if (validity.IsAnyError)
                MessageBox.Show(
                    AccountingCircleBookingValidatorMessageBuilder.NotAllowToBookToString(validity),
                    GetCaption(accountingCircles),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

            return validity.AllowAllToBook;
        }
    }
}
