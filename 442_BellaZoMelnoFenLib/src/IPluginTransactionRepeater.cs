/*
 * Contract of the plugin that runs an action, possibly inside a transaction scope, and repeats it
 * on failure up to MaxAttempts. Between attempts it asks the user whether to retry, using the
 * retry question text and caption. Progress can be reported through the step or absolute
 * overloads, with or without a progress dialog. Cancellation is exposed through
 * CancellationPending and Canceled.
 */
using System;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Runs an action, by default in a transaction, repeating it after connection failures and
    /// asking the user whether to try again.
    /// </summary>
    public interface IPluginTransactionRepeater : IPlugin
    {
        string ActionName { get; set; }

        bool Canceled { get; }

        bool CancellationPending { get; }

        int MaxAttempts { get; set; }

        int ProgressMax { get; set; }

        string QuestionRetryCaption { get; set; }

        string QuestionRetryText { get; set; }

        bool SupportsCancellation { get; set; }

        bool UnlimitedTime { get; set; }

        bool UseTransactionScope { get; set; }

        /// <summary>
        /// The Clone overloads give a separate repeater whose action name or retry question
        /// differs, so one configured instance can serve several callers.
        /// </summary>
        IPluginTransactionRepeater Clone();

        IPluginTransactionRepeater Clone(string actionName);

        IPluginTransactionRepeater Clone(string questionRetryText, string questionRetryCaption);

        void ReportProgress(int step, string text);

        void ReportProgress(int max, int absolute, string text);

        void ResetProgress();

        bool Start(Action action);

        bool StartWithProgressDialog(Action action);

        bool StartWithProgressDialog(Action action, FormStandard formToReportProgress, string finalStatusText = null, Action postAction = null);
    }
}
