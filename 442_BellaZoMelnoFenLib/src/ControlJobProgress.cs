/*
 * Displays one IJob in stacked rows and redraws the whole view from the job's current state
 * whenever Changed fires. The control subscribes in its constructor and unsubscribes on Disposed,
 * so the job stops holding it once it is gone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Shows one job: its title, status, progress, start and end, and a cancel button while the
    /// job can be cancelled. Follows the job's Changed event from any thread.
    /// </summary>
    public class ControlJobProgress : UserControl
    {
        private readonly Button _buttonCancel;
        private readonly IJob _job;
        private readonly Label _labelStatus;
        private readonly Label _labelTime;
        private readonly Label _labelTitle;
        private readonly ProgressBar _progressBar;

        public ControlJobProgress(IJob job)
        {
            _job = job ?? throw new ArgumentNullException(nameof(job));

            _labelTitle = new Label { Dock = DockStyle.Top, Height = 16, Font = new Font(Font, FontStyle.Bold), AutoEllipsis = true };
            _labelStatus = new Label { Dock = DockStyle.Top, Height = 16, AutoEllipsis = true };
            _progressBar = new ProgressBar { Dock = DockStyle.Fill, Minimum = 0, Maximum = 100 };
            _buttonCancel = new Button { Dock = DockStyle.Right, Text = "Abbrechen", Width = 80 };
            _labelTime = new Label { Dock = DockStyle.Bottom, Height = 16 };
            _buttonCancel.Click += (sender, e) => _job.Cancel();

            var row = new Panel { Dock = DockStyle.Top, Height = 23 };
            row.Controls.Add(_progressBar);
            row.Controls.Add(_buttonCancel);

            // Top-docked controls added later sit higher, so the title ends up on top, then the
            // status, then the progress row, with the time at the bottom.
            Controls.Add(_labelTime);
            Controls.Add(row);
            Controls.Add(_labelStatus);
            Controls.Add(_labelTitle);
            // The sum of the four row heights.
            Height = 16 + 16 + 23 + 16;

            _job.Changed += Job_Changed;
            Disposed += (sender, e) => _job.Changed -= Job_Changed;
            UpdateView();
        }

        public IJob Job => _job;

        private void Job_Changed(object sender, EventArgs e)
        {
            // Changes raised on another thread are posted to the UI thread; before the handle
            // exists, the view is updated directly.
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateView));
            }
            else
            {
                UpdateView();
            }
        }

        private void UpdateView()
        {
            _labelTitle.Text = _job.Title;
            _labelStatus.Text = _job.Error != null ? _job.Error.Message : _job.Status;
            // Clamped to 0–100; a finished job always shows a full bar.
            _progressBar.Value = Math.Max(0, Math.Min(100, _job.IsDone ? 100 : _job.ProgressPercentage));
            _buttonCancel.Visible = _job.CanCancel && !_job.IsDone;
            // The button stays visible but greyed once a cancel is pending.
            _buttonCancel.Enabled = !_job.CancellationPending;
            // The end is appended only once it has a value; both times use the current culture's
            // general short date and time format.
            _labelTime.Text = _job.Start.ToString("g") + (_job.End.HasValue ? " – " + _job.End.Value.ToString("g") : string.Empty);
        }
    }
}
