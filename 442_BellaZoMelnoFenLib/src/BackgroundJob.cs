/*
 * Wraps a BackgroundWorker for the progress window, which reports progress and accepts
 * cancellation. It records the latest percentage and text status. On completion it stores the end
 * time, the outcome and the error, and after each of these steps it raises Changed so a view can
 * refresh.
 */
using System;
using System.ComponentModel;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A background worker with a title that the progress window can show as a job: it reports
    /// progress, can be cancelled, and keeps when it started and ended and how.
    /// </summary>
    public class BackgroundJob : BackgroundWorker, IJob
    {
        public BackgroundJob(string title)
        {
            Title = title;
            Status = string.Empty;
            // Start is the time of construction, not the time the work is run.
            Start = DateTime.Now;
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }

        public event EventHandler Changed;

        public bool CanCancel => WorkerSupportsCancellation && !IsDone;

        public bool Cancelled { get; private set; }

        public DateTime? End { get; private set; }

        public Exception Error { get; private set; }

        public bool IsDone => End.HasValue;

        public int ProgressPercentage { get; private set; }

        public DateTime Start { get; }

        public string Status { get; private set; }

        public string Title { get; }

        public void Cancel() => CancelAsync();

        protected override void OnProgressChanged(ProgressChangedEventArgs e)
        {
            ProgressPercentage = e.ProgressPercentage;
            // Only a string UserState replaces the status; any other value keeps the last text.
            Status = e.UserState as string ?? Status;
            base.OnProgressChanged(e);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            End = DateTime.Now;
            // A requested cancellation counts even when the work did not set e.Cancel.
            Cancelled = e.Cancelled || CancellationPending;
            Error = e.Error;
            base.OnRunWorkerCompleted(e);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
