/*
 * Immutable progress report passing the maximum, the current value and a status text from a
 * running operation to its listeners.
 */
using System;

namespace BellaZo.MelnoFen.Lib
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int progressMax, int progress, string text)
        {
            ProgressMax = progressMax;
            Progress = progress;
            Text = text;
        }

        public int Progress { get; }

        public int ProgressMax { get; }

        public string Text { get; }
    }
}
