/*
 * Runs an action with retries, optionally inside a TransactionScope, and optionally on a
 * BackgroundWorker while a progress dialog or a host form shows progress and offers cancellation.
 * The StartWithProgressDialog overloads create the worker and pick the UI target. Start loops over
 * rounds of attempts and asks the user whether to retry, and StartAttempts runs the single
 * attempts of a round. The _dialog, _formToReportProgress and _worker fields are set by a
 * StartWithProgressDialog call and cleared when it finishes, and the ReportProgress methods and
 * CancellationPending read them. Cancellation is cooperative: the action and the attempt loop poll
 * CancellationPending.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.TransactionRepeater.Properties;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Transactions;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.TransactionRepeater
{
    public class PluginTransactionRepeater : Plugin, IPluginTransactionRepeater
    {
        private DialogProgress _dialog;
        private FormStandard _formToReportProgress;
        private int _progressMax;
        private BackgroundWorker _worker;

        public string ActionName { get; set; }

        public bool Canceled { get; private set; }

        /// <summary>
        /// Reads the current worker's flag, with default(bool), i.e. false, as the fallback value.
        /// </summary>
        public bool CancellationPending => _worker.GetIfNotNull(w => w.CancellationPending, default(bool));

        public int MaxAttempts { get; set; }
        [Requirement]
        public IPluginReportException PluginReportException { get; set; }
        public int ProgressMax
        {
            get => _progressMax;
            set
            {
                // A changed maximum is pushed to whichever UI target is active. The dialog is
                // updated through Invoke because the setter may run on the worker thread.
                if (_progressMax != value)
                {
                    _progressMax = value;
                    _dialog?.Invoke((MethodInvoker)(() => { _dialog.ProgressMax = _progressMax; }));
                    if (_formToReportProgress.IsNotNull())
                        _formToReportProgress.ProgressMax = value;
                }
            }
        }

        public string QuestionRetryCaption { get; set; }

        public string QuestionRetryText { get; set; }

        public bool SupportsCancellation { get; set; }

        public bool UnlimitedTime { get; set; }

        public bool UseTransactionScope { get; set; }

        public PluginTransactionRepeater()
        {
            // Defaults: five attempts per round, cancellable, transactional, and a bounded
            // transaction timeout.
            MaxAttempts = 5;
            QuestionRetryText = Lib.Properties.Resources.QuestionRetryText;
            QuestionRetryCaption = Resources.QuestionRetryCaption;
            UnlimitedTime = false;
            SupportsCancellation = true;
            Canceled = false;
            UseTransactionScope = true;
            ActionName = Resources.DefaultActionName;
        }
        public virtual IPluginTransactionRepeater Clone()
            => base.Clone<IPluginTransactionRepeater>();
        public IPluginTransactionRepeater Clone(string actionName)
        {
            // Requires a non-blank name, then sets it only on the clone.
            Condition.ArgumentIs(actionName, n => !n.IsNullOrWhiteSpace(), nameof(actionName), "");
            var clone = Clone();
            clone.ActionName = actionName;
            return clone;
        }
        public IPluginTransactionRepeater Clone(string questionRetryText, string questionRetryCaption)
        {
            Condition.ArgumentIs(questionRetryText, t => !t.IsNullOrWhiteSpace(), nameof(questionRetryText), "");
            // A blank caption falls back to the default retry caption resource, while the text
            // itself must be non-blank.
            if (questionRetryCaption.IsNullOrWhiteSpace())
                questionRetryCaption = Resources.DefaultQuestionCaptionRetry;
            var clone = Clone();
            clone.QuestionRetryText = questionRetryText;
            clone.QuestionRetryCaption = questionRetryCaption;
            return clone;
        }
        /// <summary>
        /// Adds step to the current progress rather than setting it. The host form is preferred
        /// when it is set; otherwise the dialog is updated on its UI thread.
        /// </summary>
        public void ReportProgress(int step, string text)
        {
            if (_formToReportProgress.IsNotNull())
            {
                _formToReportProgress.Status = text;
                _formToReportProgress.Progress += step;
            }
            else
                _dialog.Invoke((MethodInvoker)(() =>
                        {
                            _dialog.Progress += step;
                            _dialog.ProgressText = text;
                        }));
        }

        /// <summary>
        /// Sets absolute values on each target that is present, unlike the incremental overload.
        /// </summary>
        public void ReportProgress(int max, int absolute, string text)
        {
            _dialog?.Invoke((MethodInvoker)(()
                => { _dialog.ProgressMax = max; _dialog.Progress = absolute; _dialog.ProgressText = text; }));
            if (_formToReportProgress.IsNotNull())
            {
                _formToReportProgress.Status = text;
                _formToReportProgress.ProgressMax = max;
                _formToReportProgress.Progress = absolute;
            }
        }

        /// <summary>
        /// Called before every attempt, so a retried attempt restarts its progress from zero.
        /// </summary>
        public void ResetProgress()
        {
            _dialog?.Invoke((MethodInvoker)(() => { _dialog.Progress = 0; _dialog.ProgressText = string.Empty; }));
            if (_formToReportProgress.IsNotNull())
            {
                _formToReportProgress.Progress = 0;
                _formToReportProgress.Status = string.Empty;
            }
        }

        /// <summary>
        /// Repeats rounds of StartAttempts until one succeeds, cancellation is pending, or the user
        /// declines a retry. Exceptions thrown out of a round are traced and collected into one
        /// report, and a new block is appended only when the type differs from the last recorded
        /// one. For example, three consecutive InvalidOperationExceptions give one block, and a
        /// following TimeoutException adds a second.
        /// </summary>
        public bool Start(Action action)
        {
            var success = false;
            var mustExit = false;
            Exception exceptionPrior = null;
            string messagePartSocketError = string.Empty;
            StringBuilder sb = new StringBuilder();
            do
            {
                try
                {
                    success = StartAttempts(action);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);

                    if (exceptionPrior == null)
                    {
                        exceptionPrior = ex;
                        sb.Append(ex.GetCompletInformation());
                    }
                    else if (ex.GetType() != exceptionPrior.GetType())
                    {
                        sb.AppendLine();
                        sb.AppendLine();
                        exceptionPrior = ex;
                        sb.Append(ex.GetCompletInformation());
                    }
                }
                // Skipped on cancellation, so a user cancel never brings up the retry prompt. A
                // SocketException as the inner exception of the last recorded error adds the
                // socket hint to the prompt.
                if (!success && !CancellationPending)
                {
                    if (exceptionPrior?.InnerException is SocketException)
                        messagePartSocketError = Resources.MessageTextSocketError;

                    mustExit = !AskForRetry(messagePartSocketError);
                }
            }
            while (!success && !CancellationPending && !mustExit);

            // The error report is offered only when the user stopped retrying, not after a
            // cancellation. It sends everything collected across all rounds.
            if (!success && mustExit && AskSendErrorMessage())
            {
                PluginReportException.Report(sb.ToString(), null, true);
            }

            return success;
        }

        /// <summary>
        /// Runs Start on a background worker while a modal progress dialog is shown, and returns
        /// its result once the dialog closes.
        /// </summary>
        public bool StartWithProgressDialog(Action action)
        {
            var success = false;
            _dialog = new DialogProgress(SupportsCancellation) { ProgressMax = ProgressMax };
            _worker = new BackgroundWorker { WorkerSupportsCancellation = SupportsCancellation };
            _worker.DoWork += (l, n) =>
            {
                success = Start(action);
            };

            _worker.RunWorkerCompleted += (l, n) =>
            {
                _dialog.Close();
            };

            // Starting the worker from Load ensures the dialog exists before the work reports
            // progress to it. Completion closes the dialog, which ends ShowDialog.
            _dialog.Load += (l, n) =>
            {
                _worker.RunWorkerAsync();
            };

            // Cancel only requests cancellation. The attempt loop notices it after the action
            // returns, and a transactional attempt is then left without Complete and rolled back.
            _dialog.Cancel += (l, n) =>
            {
                _worker.CancelAsync();
                Canceled = true;
            };

            _dialog.ShowDialog();
            // Clearing the fields after the modal loop means later calls see no active dialog or
            // worker, so CancellationPending reads its fallback value.
            _dialog = null;
            _worker = null;
            return success;
        }

        /// <summary>
        /// Non-modal variant: runs Start on a background worker and reports into an existing form
        /// instead of a dialog. The outcome is shown in the form's status text when the worker
        /// completes.
        /// </summary>
        public bool StartWithProgressDialog(Action action, FormStandard formToReportProgress,
            string finalStatusText = null, Action postAction = null)
        {
            bool success = false;
            finalStatusText = finalStatusText ?? string.Empty;
            formToReportProgress.ProgressMax = ProgressMax;
            formToReportProgress.AllowCancellation = true;
            _formToReportProgress = formToReportProgress;
            _worker = new BackgroundWorker { WorkerSupportsCancellation = SupportsCancellation };
            _worker.DoWork += (l, n) => { success = Start(action); };
            // The cancel button asks for confirmation first, then disables further cancellation so
            // the request is made only once.
            EventHandler handleCancellation = (l, n) =>
                     {
                         if (MessageBox.Show(formToReportProgress, Lib.Properties.Resources.MessageQuestionTextCancelAction
                             , ActionName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                         {
                             formToReportProgress.AllowCancellation = false;
                             _worker.CancelAsync();
                             Canceled = true;
                         }

                     };
            formToReportProgress.Cancel += handleCancellation;
            // Completion resets progress and writes the final, canceled or failure status. It runs
            // postAction only on success and detaches the cancel handler, so a later run on the
            // same form does not prompt twice.
            _worker.RunWorkerCompleted += (l, n) =>
            {
                formToReportProgress.AllowCancellation = false;
                formToReportProgress.Progress = 0;
                if (success)
                {
                    formToReportProgress.Status = finalStatusText;
                    postAction?.Invoke();
                }
                else if (Canceled)
                    formToReportProgress.Status = ActionName + " " + Lib.Properties.Resources.StatusTextActionCanceled;
                else
                    formToReportProgress.Status = ActionName + " " + Lib.Properties.Resources.StatusTextActionFail;
                formToReportProgress.Cancel -= handleCancellation;
                _formToReportProgress = null;
                _worker = null;
            };
            _worker.RunWorkerAsync();
            return success;
        }
        /// <summary>
        /// Returns true when the user picks Retry. The socket hint, if any, goes on its own line
        /// under the retry text.
        /// </summary>
        private bool AskForRetry(string messagePartSocketError)
        {
            return MessageBox.Show(QuestionRetryText + (messagePartSocketError.IsNullOrWhiteSpace()
               ? string.Empty : Environment.NewLine + messagePartSocketError)
                              , GetCaptionQuestionRetry(),
                   MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry;
        }
        private static bool AskSendErrorMessage()
        {
            return MessageBox.Show(string.Format(Resources.QuestionTextSendErrorEMail, "support@vendor.example")
                         , Resources.QuestionCaptionSendErrorEMal, MessageBoxButtons.YesNo
                         , MessageBoxIcon.Error) == DialogResult.Yes;
        }

        /// <summary>
        /// A caption still equal to the default resource is treated as a format string and gets
        /// ActionName as {0}. Any other caption is shown as is.
        /// </summary>
        private string GetCaptionQuestionRetry()
        {
            if (QuestionRetryCaption != Resources.QuestionRetryCaption) return QuestionRetryCaption;
            return string.Format(QuestionRetryCaption, ActionName);
        }
        /// <summary>
        /// Runs up to MaxAttempts attempts. Only a SocketException is retried silently here, and on
        /// the last attempt it is rethrown to Start. With MaxAttempts 5, socket failures on
        /// attempts 0 to 3 loop again, and one on attempt 4 propagates. Any other exception
        /// propagates at once.
        /// </summary>
        private bool StartAttempts(Action action)
        {
            for (int anzahl = 0; anzahl < MaxAttempts; anzahl++)
            {
                ResetProgress();

                try
                {
                    // Without a transaction scope, a cancellation pending after the action makes
                    // the attempt count as failed, though its work is not undone.
                    if (!UseTransactionScope)
                    {
                        action();
                        if (!CancellationPending) return true;
                        return false;
                    }
                    var tranactionOptions = new TransactionOptions();
                    if (UnlimitedTime)
                        tranactionOptions.Timeout = new TimeSpan(0); //unbegrenzt

                    // Required joins an ambient transaction if one exists and otherwise creates
                    // one. Returning before Complete disposes the scope uncommitted, so a
                    // cancelled attempt rolls back.
                    using (var scope = new TransactionScope(TransactionScopeOption.Required, tranactionOptions))
                    {
                        action();

                        if (CancellationPending) return false;

                        scope.Complete();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);

                    if (ex is SocketException)
                    {
                        if (anzahl == (MaxAttempts - 1))
                        {
                            throw;
                        }
                    }
                    else throw;
                }

            }
            // Reached only when MaxAttempts is zero or negative, because the last attempt either
            // returns or rethrows.
            return false;
        }
    }
}
