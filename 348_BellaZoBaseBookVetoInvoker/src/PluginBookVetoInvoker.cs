using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using System.Text;
using BellaZo.Base.BookVetoInvoker.Properties;
namespace BellaZo.Base.BookVetoInvoker
{
    /// <summary>
    /// Implementation of IPluginBookVetoInvoker (invokes IPluginBookVeto plugins)
    /// </summary>
    public class PluginBookVetoInvoker : Plugin, IPluginBookVetoInvoker
    {
        /// <summary>
        /// Checks for vetoes for an AccountingCircle booking
        /// With messaging (implementation of IPluginBookVetoInvoker)
        /// </summary>
        /// <param name="accountingCircle">The AccountingCircle</param>
        /// <returns>Result of the veto check</returns>
        public BookVetoInvokerResult Check(AccountingCircle accountingCircle)
        {
            // The public entry points differ only in the processMessages flag. Check shows
            // dialogs, while CheckSilent never does.
            return this.Check(accountingCircle, true);
        }
        /// <summary>
        /// Checks for vetoes for given collection of accounts
        /// </summary>
        /// <param name="accounts">Array of accounts to be checked</param>
        /// <param name="assessment">Assessment to check for</param>
        /// <returns>Result of the veto check</returns>
        public BookVetoInvokerResult Check(IAccount[] accounts, Assessment assessment)
        {
            return this.Check(accounts, assessment, true);
        }
        /// <summary>
        /// Checks for vetoes for an AccountingCircle booking
        /// With no messaging (implementation of IPluginBookVetoInvoker)
        /// </summary>
        /// <param name="accountingCircle">The AccountingCircle</param>
        /// <returns>Result of the veto check</returns>
        public BookVetoInvokerResult CheckSilent(AccountingCircle accountingCircle)
        {
            return this.Check(accountingCircle, false);
        }
        /// <summary>
        /// Checks for vetoes for given collection of accounts
        /// With no messaging
        /// </summary>
        /// <param name="accounts">Array of accounts to be checked</param>
        /// <param name="assessment">Assessment to check for</param>
        /// <returns>Result of the veto check</returns>
        public BookVetoInvokerResult CheckSilent(IAccount[] accounts, Assessment assessment)
        {
            return this.Check(accounts, assessment, false);
        }
        /// <summary>
        /// Checks for vetoes for an AccountingCircle booking
        /// </summary>
        /// <param name="accountingCircle">The AccountingCircle</param>
        /// <param name="processMessages">If true, messages are showed to the user as a final task</param>
        /// <returns>Result of the veto check</returns>
        private BookVetoInvokerResult Check(AccountingCircle accountingCircle, bool processMessages)
        {
            // The Action tag set here decides which resource texts and caption the dialogs use.
            BookVetoInvokerResult invokerResult = new BookVetoInvokerResult(BookVetoCheckEnum.CALC);
            // Every installed IPluginBookVeto is asked, and a veto does not stop the loop. This
            // lets the result gather all verdicts so they can be shown together. If there are no
            // plugins the result stays empty.
            foreach (var vech in this.Kernel.GetPlugins<IPluginBookVeto>())
            { 
                // An exception from one plugin is not caught here. It ends the loop, skips the
                // remaining plugins and propagates to the caller without any message.
                invokerResult.Add(vech.Check(accountingCircle));
            }
            // Dialogs are shown only after every plugin has answered. The silent overloads pass
            // false, so the caller has to read the result itself.
            if (processMessages && invokerResult.IsMessagePending)
            {
                ProcessMessages(invokerResult);
            }
            return invokerResult;
        }
        /// <summary>
        /// Checks for vetoes for given collection of accounts
        /// </summary>
        /// <param name="accounts">Array of accounts to be checked</param>
        /// <param name="assessment">Assessment to check for</param>
        /// <param name="processMessages">If true, messages are showed to the user as a final task</param>
        /// <returns>Result of the veto check</returns>
        private BookVetoInvokerResult Check(IAccount[] accounts, Assessment assessment, bool processMessages)
        {
            BookVetoInvokerResult invokerResult = new BookVetoInvokerResult(BookVetoCheckEnum.ACCOUNTS);
            // The account check uses the same rules as the booking check, but the result is tagged
            // with ACCOUNTS so that the texts and caption match the account check.
            foreach (var vech in this.Kernel.GetPlugins<IPluginBookVeto>())
            {
                invokerResult.Add(vech.Check(accounts, assessment));
            }
            if (processMessages && invokerResult.IsMessagePending)
            {
                ProcessMessages(invokerResult);
            }
            return invokerResult;
        }
        /// <summary>
        /// Builds the beginning message text for messages to the user
        /// </summary>
        /// <param name="invokerResult">BookVetoInvokerResult the text will be built for</param>
        /// <returns>Message beginning Text</returns>
        private static string GetBeginningTextVeto(BookVetoInvokerResult invokerResult)
        {
            var result = string.Empty;
            // Each Action maps to one resource. If Action is neither CALC nor ACCOUNTS the result
            // stays empty. The two ifs are independent, so a later match would overwrite an
            // earlier one.
            if (invokerResult.Action == BookVetoCheckEnum.CALC)
                result = BookVetoInvoker.Properties.Resources.MessageTextVetoAccountingCircleBooking;
            if (invokerResult.Action == BookVetoCheckEnum.ACCOUNTS)
                result = BookVetoInvoker.Properties.Resources.MessageTextVetoCheckAccounts;
            return result;
        }
        /// <summary>
        /// Builds the ending message text for messages to the user
        /// </summary>
        /// <param name="invokerResult">BookVetoInvokerResult the text will be built for</param>
        /// <returns>Message ending Text</returns>
        private static string GetEndingTextAskToContinue(BookVetoInvokerResult invokerResult)
        {
            var result = string.Empty;
            // Same mapping as for the opening text. An unknown Action gives an empty closing
            // question.
            if (invokerResult.Action == BookVetoCheckEnum.CALC)
                result = BookVetoInvoker.Properties.Resources.QuestionTextEndingAccountingCircleContinueBooking;
            if (invokerResult.Action == BookVetoCheckEnum.ACCOUNTS)
                result = BookVetoInvoker.Properties.Resources.QuestionTextEndingCheckAccountsConfirmation;
            return result;
        }
        /// <summary>
        /// Gets the message box caption for messages to the user
        /// </summary>
        /// <param name="invokerResult">BookVetoInvokerResult the text will be built for</param>
        /// <returns>MessageBox Caption</returns>
        private static string GetMessageBoxCaption(BookVetoInvokerResult invokerResult)
        {
            var result = string.Empty;
            // Same mapping again. An unknown Action gives an empty caption.
            if (invokerResult.Action == BookVetoCheckEnum.CALC)
                result = BookVetoInvoker.Properties.Resources.CaptionActionCheckAccountingCircle;
            if (invokerResult.Action == BookVetoCheckEnum.ACCOUNTS)
                result = BookVetoInvoker.Properties.Resources.CaptionActionCheckAccounts;
            return result;
        }
        /// <summary>
        /// Builds the question to the user to continue or not
        /// </summary>
        /// <param name="invokerResult">BookVetoInvokerResult the text will be built for</param>
        /// <returns>Question to continue</returns>
        private static string GetQuestionTextAskToContinue(BookVetoInvokerResult invokerResult)
        {
            StringBuilder message = new StringBuilder();
            message.AppendLine(BookVetoInvoker.Properties.Resources.MessageTextHints);
            // Only Warning entries are listed here, because this text is shown only when no veto
            // exists.
            message.Append(GetTextFor(BookVetoResultEnum.AskToContinue, invokerResult));
            // This blank line separates the warning list from the closing question.
            message.AppendLine();
            message.AppendLine(GetEndingTextAskToContinue(invokerResult));
            return message.ToString();
        }
        /// <summary>
        /// Builds the message text for a veto with no way to continue regular
        /// </summary>
        /// <param name="invokerResult">BookVetoInvokerResult the text will be built for</param>
        /// <returns>Message text on veto</returns>
        private static string GetMessageTextVeto(BookVetoInvokerResult invokerResult)
        {
            StringBuilder message = new StringBuilder();
            message.Append(GetBeginningTextVeto(invokerResult));
            message.Append(GetTextFor(BookVetoResultEnum.Veto, invokerResult));
            return message.ToString();
        }
        /// <summary>
        /// Gets the text to display to user for a specific veto result enum value
        /// </summary>
        /// <param name="vetoResult">One of the types of a BookVetoResult</param>
        /// <param name="invokerResult">BookVetoInvokerResult the text will be built for</param>
        /// <returns>Text about the given vetoResult</returns>
        private static string GetTextFor(BookVetoResultEnum vetoResult, BookVetoInvokerResult invokerResult)
        {
            StringBuilder result = new StringBuilder();
            // The filter keeps the order in which the plugins were added to the result. Entries
            // whose Result differs from vetoResult are left out. If none match, the empty string
            // is returned.
            var list = invokerResult.Where(r => r.Result == vetoResult);
            foreach (var element in list)
            {
                // Each entry starts with a blank line so that consecutive plugin texts are
                // separated. The caller does not add its own separator between the lead-in and the
                // list.
                result.AppendLine();
                // The TextSolution resource is used as a format string with SolutionName as
                // argument 0. A resource without a {0} placeholder drops the name, and one with a
                // higher index throws a FormatException.
                result.AppendLine(string.Format(BookVetoInvoker.Properties.Resources.TextSolution, element.SolutionName));
                result.AppendLine(element.MessageText);
            }
            return result.ToString();
        }
        /// <summary>
        /// Internal method to process messages after the complete operation is done
        /// Messages to the user are build and showed if the invocation result says that there is at least one problem
        /// </summary>
        /// <param name="invokerResult">Collective result of the checks</param>
        private static void ProcessMessages(BookVetoInvokerResult invokerResult)
        {
            // A single veto outranks any number of warnings. In that case only the veto notice is
            // shown and the user is never asked to continue, so CanContinue is not touched here.
            if (invokerResult.ExistsVeto)
                ShowMessageVeto(invokerResult);
            else
                ShowQuestionToProceed(invokerResult);
        }
        /// <summary>
        /// Displays the message when there is at least one veto
        /// </summary>
        /// <param name="invokerResult">Collective result of the checks</param>
        private static void ShowMessageVeto(BookVetoInvokerResult invokerResult)
        {
            // The veto text lists only entries whose Result is Veto. Any warnings in the same
            // result are left out of this notice.
            MessageBoxScrollable.Show(GetMessageTextVeto(invokerResult), GetMessageBoxCaption(invokerResult), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Displays the question to user on how to proceed, because there are some warnings
        /// </summary>
        /// <param name="invokerResult">Collective result of the checks</param>
        private static void ShowQuestionToProceed(BookVetoInvokerResult invokerResult)
        {
            // Button2 makes No the default, so pressing Enter does not confirm. CanContinue is
            // only ever set to true here, and only on Yes. On No or on closing the box it keeps
            // whatever value BookVetoInvokerResult gave it.
            var result = MessageBoxScrollable.Show(GetQuestionTextAskToContinue(invokerResult), GetMessageBoxCaption(invokerResult), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                invokerResult.CanContinue = true;
            }
        }
    }
}
