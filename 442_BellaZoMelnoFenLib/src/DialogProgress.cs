/*
 * Shows a fixed-size progress window that the user cannot close, with a text, a bar and an
 * optional cancel button at fixed positions. Callers update it through SetProgress, which clamps
 * the numbers and repaints at once; a click on cancel disables the button and raises Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A small window with a progress bar, a text and, where the work can be cancelled, a cancel
    /// button.
    /// </summary>
    public class DialogProgress : Form
    {
        private readonly Button _buttonCancel;
        private readonly Label _labelText;
        private readonly ProgressBar _progressBar;

        public DialogProgress(bool cancel)
        {
            _labelText = new Label { Location = new Point(12, 12), Size = new Size(396, 60), AutoEllipsis = true };
            _progressBar = new ProgressBar { Location = new Point(12, 78), Size = new Size(396, 20), Maximum = 100 };
            _buttonCancel = new Button { Text = "Abbrechen", Location = new Point(328, 106), Size = new Size(80, 24), Visible = cancel };
            _buttonCancel.Click += (sender, e) =>
            {
                // Disabled before raising Cancel, so a second click cannot raise it again.
                _buttonCancel.Enabled = false;
                Cancel?.Invoke(this, EventArgs.Empty);
            };
            Controls.AddRange(new Control[] { _labelText, _progressBar, _buttonCancel });
            // Without the cancel button the window is 30 pixels lower.
            ClientSize = new Size(420, cancel ? 140 : 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Bitte warten";
        }

        public event EventHandler Cancel;

        public int Progress
        {
            get { return _progressBar.Value; }
            // Clamped to 0..Maximum because ProgressBar.Value throws outside that range; e.g. 150
            // with Maximum 100 shows 100.
            set { _progressBar.Value = Math.Max(0, Math.Min(_progressBar.Maximum, value)); }
        }

        public int ProgressMax
        {
            get { return _progressBar.Maximum; }
            // At least 1, so the range is never empty even for 0 or a negative maximum.
            set { _progressBar.Maximum = Math.Max(1, value); }
        }

        public string ProgressText
        {
            get { return _labelText.Text; }
            set { _labelText.Text = value; }
        }

        public void SetProgress(int progress, int progressMax, string text)
        {
            // Maximum is set before Value so the value is clamped to the new range; going from 100
            // to 500 and showing 300 would otherwise be cut to 100.
            ProgressMax = progressMax;
            Progress = progress;
            ProgressText = text;
            // Repaints synchronously instead of waiting for the next paint message.
            Refresh();
        }
    }
}
