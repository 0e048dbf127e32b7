using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A job running in the background, as the progress window shows it.
    /// </summary>
    public interface IJob
    {
        event EventHandler Changed;

        bool CanCancel { get; }

        bool CancellationPending { get; }

        bool Cancelled { get; }

        DateTime? End { get; }

        Exception Error { get; }

        bool IsDone { get; }

        int ProgressPercentage { get; }

        DateTime Start { get; }

        string Status { get; }

        string Title { get; }

        void Cancel();
    }
}
