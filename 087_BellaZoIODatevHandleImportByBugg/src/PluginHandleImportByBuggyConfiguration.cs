/*
 * Adds two context actions on accounting circles, limited to admins and the "dev" login, that
 * rebook circles posted to the wrong one of two accounts (14011 and 14061) under client "1",
 * account type "30". The two actions use the same pair of accounts with the buggy and correct
 * roles swapped, and both pass them to DoCorrection. DoCorrection checks the selection and asks
 * for confirmation. It then creates a cancelation circle and a corrected copy for each selected
 * circle that is not itself a cancelation, and books them all together. After booking, each
 * original is linked to its cancelation, book pipes run per cancelation, and the new circles are
 * tagged to be excluded from export in their own transaction.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Book.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.HandleImportByBuggyConfiguration
{
    using IMandatoryClient = Base.Lib.IMandatoryClient;

    /// <summary>
    /// CanExecute, Execute and Caption name public methods of this class as strings, so renaming
    /// any of those methods must be mirrored here. Both actions share one CanExecute.
    /// </summary>
    [ContextFunction(typeof(AccountingCircle),
        Caption = "GetCaptionBuggyAccountingKey55",
        Rank = "Zz1",
        Category = ContextFunctionCategory.Fix,
        CanExecute = "CanExecuteBuggyAccountingKey",
        Execute = "ExecuteBuggyAccountingKey55",
        Resources = typeof(Properties.Resources))]
    [ContextFunction(typeof(AccountingCircle),
        Caption = "GetCaptionBuggyAccountingKey56",
        Rank = "Zz2",
        Category = ContextFunctionCategory.Fix,
        CanExecute = "CanExecuteBuggyAccountingKey",
        Execute = "ExecuteBuggyAccountingKey56",
        Resources = typeof(Properties.Resources))]
    public class PluginHandleImportByBuggyConfiguration : global::MelnoFen.Kernel.Classes.Plugin
    {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginBookPipeInvoker PluginBookPipeInvoker { get; set; }

        [Requirement]
        public IPluginExportImportTagging PluginExportImportTagging { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        [Requirement]
        public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircles { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        /// <summary>
        /// Returns false when there is no current user. Otherwise it requires the admin flag or the
        /// login "dev". PluginAuth itself is dereferenced unchecked, so it must be set before any
        /// action is queried.
        /// </summary>
        private bool IsAuthorized => PluginAuth.Current.IsNotNull() && (PluginAuth.Current.IsAdmin || PluginAuth.Current.Login == "dev");

        public bool CanExecuteBuggyAccountingKey(IEnumerable<AccountingCircle> accountingCircles)
            => IsAuthorized;

        public void DoCorrection(IEnumerable<AccountingCircle> accountingCircles, IMainAccount buggyAccount, IMainAccount correctAccount, string accountingKey)
        {
            // The selection is materialized once because it is enumerated several times below and
            // must give the same circles each time.
            var circles = accountingCircles.ToArray();

            // Any key other than "55" falls to the key-56 caption. The same "55"-or-else choice is
            // made for the account paths and the cancelation prefix.
            var caption = accountingKey == "55"
                ? Properties.Resources.CaptionBuggyAccountingKey55
                : Properties.Resources.CaptionBuggyAccountingKey56;

            // The account getters return null when the account is missing or is not an
            // IMainAccount. The message then shows the expected client, type and account path.
            if (buggyAccount is null)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.MessageTextAccountNotFound, Properties.Resources.DetailTextBuggyAccount, accountingKey == "55" ? "1" + " - " + "30" + " - " + "14011" : "1" + "- " + "30" + " - " + "14061"),
                    caption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                return;
            }

            if (correctAccount is null)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.MessageTextAccountNotFound, Properties.Resources.DetailTextCorrectAccount, accountingKey == "55" ? "1" + " - " + "30" + " - " + "14061" : "1" + "- " + "30" + " - " + "14011"),
                    caption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                return;
            }

            // Every selected circle, cancelations included, must book the buggy account or nothing
            // is changed. All is true for an empty selection, which then proceeds with zero
            // circles.
            if (!circles.All(c => c.Books(buggyAccount)))
            {
                var circlesNotBookingBuggyAccount = circles.WhereNot(c => c.Books(buggyAccount)).ToArray();

                // Yes is the default here because it only opens a report of the offending circles.
                if (MessageBox.Show(
                    string.Format(Properties.Resources.QuestionTextAccountingCirclesNotBooksBuggyAccount, circlesNotBookingBuggyAccount.Length, circles.Length, buggyAccount),
                    caption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    PluginReportAccountingCircles.ShowAsync(circlesNotBookingBuggyAccount, caption + ": " + string.Format(Properties.Resources.DetailTextAccountingCirclesNotBooksBuggyAccount, buggyAccount));

                return;
            }

            // Cancelations are passed over, so only ordinary circles get a cancelation and a
            // corrected copy. For example, 5 selected with 1 cancelation gives 4 to fix.
            var accountingCircles2Fix = circles.WhereNot(r => r.IsCancelation).ToArray();

            // The default button is No, so pressing Enter aborts before anything is created.
            if (MessageBox.Show(
                GetQuestionTextStartCorrection(accountingKey, buggyAccount, correctAccount, accountingCircles2Fix.Length),
                caption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            var cancelationPrefix = accountingKey == "55"
                ? Properties.Resources.CancelationPrefixKey55BookingTextAndMemo
                : Properties.Resources.CancelationPrefixKey56BookingTextAndMemo;

            var cancelationAccountingCircles = GetCancelationCircles(accountingCircles2Fix, cancelationPrefix).ToArray();

            // The permission result for "accounting/book_locked" (false if unset) is passed in. If
            // any cancelation is rejected, the whole correction stops before booking.
            var notAutomaticCancelableAccountingCircles = AccountingCircleCancelationUtil.GetNotAutomaticCancelableAccountingCircles(cancelationAccountingCircles, PluginAuth.Access("accounting/book_locked", false)).ToArray();

            if (notAutomaticCancelableAccountingCircles.Any())
            {
                if (MessageBox.Show(
                    string.Format(Properties.Resources.MessageQuestionTextFixAbortedAutomaticCancelationRejected, notAutomaticCancelableAccountingCircles.Length, cancelationAccountingCircles.Length),
                    caption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    PluginReportAccountingCircles.ShowAsync(notAutomaticCancelableAccountingCircles, caption + ": " + Properties.Resources.DetailTextAutomaticCancelationRejected);
                return;
            }

            // Created before the try block, so failures while building the copies are not caught
            // by the handler below.
            var correctedAccountingCircles = CreateAccountingCirclesCorrected(accountingCircles2Fix, correctAccount, buggyAccount).ToArray();

            try
            {
                // Cancelations come first, then corrections, and both go to Book in a single call.
                var circlesToBook = cancelationAccountingCircles.Concat(correctedAccountingCircles).ToArray();

                PluginTransactionDataFacade.Book(circlesToBook.ToList());

                foreach (var cancelation in cancelationAccountingCircles)
                {
                    // Single throws unless exactly one original has the canceled Id. Such an
                    // exception reaches the catch after Book has already run.
                    accountingCircles2Fix.Single(c => c.Id == cancelation.IdCanceled).IdCanceling = cancelation.Id;
                    PluginBookPipeInvoker.InvokePipes(cancelation);
                }

                // RequiresNew runs the tagging in its own transaction, apart from any ambient one.
                // Without Complete, disposing the scope rolls the tagging back.
                using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew))
                {
                    PluginExportImportTagging.SetTagsExcludeFromExportExplicit(circlesToBook);
                    scope.Complete();
                }

                if (MessageBox.Show(
                    GetQuestionTextCorrectionSuccessfulDone(buggyAccount, correctAccount),
                    caption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    PluginReportAccountingCircles.ShowAsync(circlesToBook, caption + ": " + Properties.Resources.DetailTextCreatedAccountingCircles);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    GetMessageTextErrorDuringRejection(ex),
                    caption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // Writes the full exception, including its stack trace, while the dialog shows
                // only the message.
                Console.WriteLine(ex);
            }
        }

        public void ExecuteBuggyAccountingKey55(IEnumerable<AccountingCircle> accountingCircles)
        {
            // The getters use Single, so a missing or duplicate client "1" with type "30" throws
            // here, before DoCorrection is called.
            var buggyAccount = GetBuggyAccountKey55();
            var correctAccount = GetCorrectBellaZoAccountKey55();
            DoCorrection(accountingCircles, buggyAccount, correctAccount, "55");
        }

        public void ExecuteBuggyAccountingKey56(IEnumerable<AccountingCircle> accountingCircles)
        {
            var buggyAccount = GetBuggyBellaZoAccountKey56();
            var correctAccount = GetCorrectBellaZoAccountKey56();
            DoCorrection(accountingCircles, buggyAccount, correctAccount, "56");
        }

        /// <summary>
        /// The selection is ignored, and the caption is the same for every selection.
        /// </summary>
        public string GetCaptionBuggyAccountingKey55(IEnumerable<AccountingCircle> accountingCircles) => Properties.Resources.CaptionBuggyAccountingKey55;

        public string GetCaptionBuggyAccountingKey56(IEnumerable<AccountingCircle> accountingCircles) => Properties.Resources.CaptionBuggyAccountingKey56;

        // IMPL

        private IEnumerable<AccountingCircle> CreateAccountingCirclesCorrected(AccountingCircle[] toCorrect, IMainAccount correctAccountBYkey56, IMainAccount buggyAccountByKey56)
        {
            // Lazy. Nothing is created until the caller materializes the result, and a fresh
            // options object is built for each circle.
            foreach (var accountingCircle in toCorrect)
            {
                var options = new AccountingCircleCreationOptions(PluginAuth.Current);
                options.UseReplacements = true;
                // Maps the buggy account to the correct one in the copy. UseReplacements must be
                // set for the mapping to apply.
                options.Replace(buggyAccountByKey56, correctAccountBYkey56);
                yield return AccountingCircleCreator.CreateFrom(accountingCircle, options);
            }
        }

        private IMainAccount GetBuggyAccountKey55()
        {
            // As IMainAccount gives null rather than throwing when the found account is of another
            // kind, and DoCorrection reports that null.
            return PluginModelFacade.GetAvailable<IMandatoryClient>()
                    .Single(mc => mc.Number == "1" && mc.HasAvailableAccountTypeWithNumber("30"))
                    .GetAvailableMainAccountTypeByNumber("30")
                    .GetAvailableAccountByNumber("14011") as IMainAccount;
        }

        private IMainAccount GetBuggyBellaZoAccountKey56()
        {
            return PluginModelFacade.GetAvailable<IMandatoryClient>()
                    .Single(mc => mc.Number == "1" && mc.HasAvailableAccountTypeWithNumber("30"))
                    .GetAvailableMainAccountTypeByNumber("30")
                    .GetAvailableAccountByNumber("14061") as IMainAccount;
        }

        /// <summary>
        /// Evaluated eagerly, so the cancelations exist once this returns, even though the caller
        /// copies them again.
        /// </summary>
        private IEnumerable<AccountingCircle> GetCancelationCircles(AccountingCircle[] accountingCircles, string cancelationPrefix)
        {
            return AccountingCircleCancelationUtil
                    .CreateCancelationCircles(accountingCircles, cancelationPrefix, PluginAuth.Current)
                    .ToArray();
        }

        private IMainAccount GetCorrectBellaZoAccountKey55() =>
            PluginModelFacade.GetAvailable<IMandatoryClient>()
                                .Single(mc => mc.Number == "1" && mc.HasAvailableAccountTypeWithNumber("30"))
                                .GetAvailableMainAccountTypeByNumber("30")
                                .GetAvailableAccountByNumber("14061") as IMainAccount;

        private IMainAccount GetCorrectBellaZoAccountKey56() =>
            PluginModelFacade.GetAvailable<IMandatoryClient>()
                                .Single(mc => mc.Number == "1" && mc.HasAvailableAccountTypeWithNumber("30"))
                                .GetAvailableMainAccountTypeByNumber("30")
                                .GetAvailableAccountByNumber("14011") as IMainAccount;

        /// <summary>
        /// Puts only the exception message into the correction-error text.
        /// </summary>
        private static string GetMessageTextErrorDuringRejection(Exception exception) =>
                                    string.Format(Properties.Resources.MessageTextErrorDuringCorrection,
                                    exception.Message);

        private static string GetQuestionTextCorrectionSuccessfulDone(IMainAccount buggyAccount, IMainAccount correctedAccount) =>
            string.Format(Properties.Resources.QuestionTextCorrectionSuccessfulDone,
                buggyAccount,
                correctedAccount);

        /// <summary>
        /// The format arguments are, in order, the key, the number of circles to fix, the buggy
        /// account and the correct account.
        /// </summary>
        private static string GetQuestionTextStartCorrection(string accountingKey, IMainAccount buggyAccountByKey56, IMainAccount correctAccountBYkey56, int numberOfCircles) => string.Format(
            Properties.Resources.QuestionTextStartCorrection,
            accountingKey,
            numberOfCircles,
            buggyAccountByKey56.ToString(),
            correctAccountBYkey56.ToString());
    }
}
