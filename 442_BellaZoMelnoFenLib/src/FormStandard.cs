using System;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the application's MDI child windows: a status bar at the bottom shows a status
    /// text, a progress bar (while Progress is above zero) and, while cancellation is allowed, a
    /// cancel button. Status and progress may be set from any thread.
    /// </summary>
    public partial class FormStandard : Form
    {
        private readonly ToolStripButton _buttonCancel;
        private readonly ToolStripProgressBar _progressBar;
        private readonly ToolStripStatusLabel _labelStatus;
        private readonly StatusStrip _statusStrip;
        private bool _allowCancellation;

        public FormStandard()
        {
            _labelStatus = new ToolStripStatusLabel { Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            _progressBar = new ToolStripProgressBar { Visible = false };
            _buttonCancel = new ToolStripButton("Abbrechen") { Visible = false };
            _buttonCancel.Click += (sender, e) => OnCancel(EventArgs.Empty);
            _statusStrip = new StatusStrip { Name = "_statusStrip" };
            _statusStrip.Items.AddRange(new ToolStripItem[] { _labelStatus, _progressBar, _buttonCancel });
            Controls.Add(_statusStrip);

            FormCreated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised by every new FormStandard, with the form as sender.
        /// </summary>
        public static event EventHandler FormCreated;

        /// <summary>
        /// Raised when the user clicks the cancel button.
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// Raised when the window's content changes.
        /// </summary>
        public event EventHandler Changed;

        public bool AllowCancellation
        {
            get { return _allowCancellation; }
            set
            {
                _allowCancellation = value;
                OnUi(() => _buttonCancel.Visible = value);
            }
        }

        /// <summary>
        /// The user logged in when the window opened.
        /// </summary>
        public User CurrentUser { get; private set; }

        public int Progress
        {
            get { return _progressBar.Value; }
            set
            {
                OnUi(() =>
                {
                    _progressBar.Value = Math.Max(_progressBar.Minimum, Math.Min(_progressBar.Maximum, value));
                    _progressBar.Visible = value > 0;
                });
            }
        }

        public int ProgressMax
        {
            get { return _progressBar.Maximum; }
            set { OnUi(() => _progressBar.Maximum = value); }
        }

        public string Status
        {
            get { return _labelStatus.Text; }
            set { OnUi(() => _labelStatus.Text = value); }
        }

        /// <summary>
        /// Shows the given object in the form; forms that show objects override this.
        /// </summary>
        public virtual void Select(object obj)
        {
        }

        public void SetCurrentUser(User user)
        {
            CurrentUser = user;
        }

        /// <summary>
        /// As a dialog's (<see cref="FormDialog.ReadBoundValuesOnChange"/>), the window's controls
        /// show the values their bound objects change to, also those that its Load handlers set.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            FormDialog.ReadBoundValuesOnChange(this, this);
            base.OnLoad(e);
        }

        /// <summary>
        /// A child window that opens larger than the main window's area, or beyond it, is fitted
        /// into it, so that its buttons at the bottom show.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            var area = MdiParent?.Controls.OfType<MdiClient>().FirstOrDefault()?.ClientSize;
            if (area.HasValue && (Right > area.Value.Width || Bottom > area.Value.Height))
            {
                MinimumSize = System.Drawing.Size.Empty;
                var width = Math.Min(Width, area.Value.Width);
                var height = Math.Min(Height, area.Value.Height);
                SetBounds(Math.Min(Left, area.Value.Width - width), Math.Min(Top, area.Value.Height - height), width, height);
            }
        }

        protected virtual void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnCancel(EventArgs e)
        {
            Cancel?.Invoke(this, e);
        }

        private void OnUi(Action action)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
