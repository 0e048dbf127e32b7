using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportsLib
{
    /// <summary>
    /// Runs a piece of work in the background while a progress window (captioned) shows the
    /// progress it reports; the user may cancel it there, after which Canceled is true and the
    /// caller drops the result.
    /// </summary>
    public sealed class AsyncProcessProgressSupporter
    {
        private readonly string _caption;
        private DialogProgress _dialog;

        public AsyncProcessProgressSupporter(string caption)
        {
            _caption = caption;
        }

        public bool Canceled { get; private set; }

        public int ProgressMax { get; set; }

        /// <summary>
        /// Shows the progress; may be called from the background work.
        /// </summary>
        public void ReportProgress(int progress, int progressMax, string text)
        {
            ProgressMax = progressMax;
            var dialog = _dialog;
            if (dialog != null && dialog.IsHandleCreated)
            {
                dialog.BeginInvoke((MethodInvoker)(() => dialog.SetProgress(progress, progressMax, text)));
            }
        }

        /// <summary>
        /// Runs the work in the background and returns when it has ended; errors of the work are
        /// thrown here.
        /// </summary>
        public void StartWithProgressDialog(Action action)
        {
            Condition.ArgumentIsNotNull(action, nameof(action));

            Canceled = false;
            Exception failure = null;
            using (var dialog = new DialogProgress(true) { Text = _caption, ProgressMax = Math.Max(1, ProgressMax) })
            {
                dialog.Cancel += (sender, e) => Canceled = true;
                dialog.Shown += async (sender, e) =>
                {
                    try
                    {
                        await Task.Run(action);
                    }
                    catch (Exception x)
                    {
                        failure = x;
                    }
                    dialog.Close();
                };
                _dialog = dialog;
                dialog.ShowDialog();
                _dialog = null;
            }
            if (failure != null)
            {
                throw new InvalidOperationException(failure.Message, failure);
            }
        }
    }
}
