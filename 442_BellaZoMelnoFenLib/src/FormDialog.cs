using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the application's dialogs: the content panel above, the OK and cancel buttons
    /// below it and the status text in the status bar at the bottom (the designers' sizes leave
    /// the buttons 40 pixels and the status bar its 22 below the content). OK is enabled while
    /// the dialog can be accepted.
    /// </summary>
    public partial class FormDialog : Form
    {
        protected Button _buttonCancel;
        protected Button _buttonOK;
        protected Panel _panelButtons;
        protected Panel _panelContent;
        private readonly ToolStripStatusLabel _labelStatus;
        private bool _acceptOnEnter;

        public FormDialog()
        {
            _panelContent = new Panel { Name = "_panelContent", Dock = DockStyle.Fill, Padding = new Padding(8, 16, 8, 8), TabIndex = 0 };
            // A click on Abbrechen skips the focused field's check, as Esc does (OK and Tab keep it);
            // Mono checks unless the panel between the button and the dialog skips it too.
            _panelButtons = new Panel { Name = "_panelButtons", Dock = DockStyle.Bottom, Height = 40, TabIndex = 1, CausesValidation = false };
            _labelStatus = new ToolStripStatusLabel { Name = "_labelStatus", Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            _buttonOK = new Button { Name = "_buttonOK", Text = "OK", DialogResult = DialogResult.OK, Size = new Size(80, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, TabIndex = 0 };
            _buttonCancel = new Button { Name = "_buttonCancel", Text = "Abbrechen", DialogResult = DialogResult.Cancel, CausesValidation = false, Size = new Size(80, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, TabIndex = 1 };
            _panelButtons.Controls.AddRange(new Control[] { _buttonOK, _buttonCancel });
            _panelButtons.Layout += (sender, e) =>
            {
                _buttonCancel.Location = new Point(_panelButtons.ClientSize.Width - 88, _panelButtons.ClientSize.Height - 32);
                _buttonOK.Location = new Point(_buttonCancel.Left - 88, _buttonCancel.Top);
            };
            Controls.Add(_panelContent);
            Controls.Add(_panelButtons);
            Controls.Add(new StatusStrip { Name = "_statusStrip", Items = { _labelStatus } });
            AcceptButton = _buttonOK;
            CancelButton = _buttonCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            FormCreated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised by every new FormDialog, with the dialog as sender.
        /// </summary>
        public static event EventHandler FormCreated;

        /// <summary>
        /// Enter accepts the dialog (when it can be accepted).
        /// </summary>
        public bool AcceptOnEnter
        {
            get { return _acceptOnEnter; }
            set
            {
                _acceptOnEnter = value;
                AcceptButton = value ? _buttonOK : null;
            }
        }

        public bool CanAcceptDialog
        {
            get { return _buttonOK.Enabled; }
            set { _buttonOK.Enabled = value; }
        }

        public string Status
        {
            get { return _labelStatus.Text; }
            set { _labelStatus.Text = value; }
        }

        /// <summary>
        /// Enables OK; a status text given replaces the shown one, an empty one keeps it.
        /// </summary>
        protected void CanAccept(string status = "")
        {
            CanAcceptDialog = true;
            SetStatus(status);
        }

        /// <summary>
        /// Disables OK; a status text given (the reason) replaces the shown one, an empty one
        /// keeps it.
        /// </summary>
        protected void CanNotAccept(string status)
        {
            CanAcceptDialog = false;
            SetStatus(status);
        }

        private void SetStatus(string status)
        {
            if (!string.IsNullOrEmpty(status))
            {
                Status = status;
            }
        }

        /// <summary>
        /// Tab onto Abbrechen checks the field it leaves, as onto any other control: the bindings
        /// write its value then, which OK may wait for.
        /// </summary>
        protected override bool ProcessTabKey(bool forward)
        {
            _buttonCancel.CausesValidation = true;
            try
            {
                return base.ProcessTabKey(forward);
            }
            finally
            {
                _buttonCancel.CausesValidation = false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ReadBoundValuesOnChange(this, this);
            UpdateCanAccept();
        }

        /// <summary>
        /// Mono's bindings do not read a value again when the bound object raises PropertyChanged
        /// (those of the .NET Framework do): the dialog has them read it, for itself (e.g. OK and
        /// the status bound to a view model) and its controls; until it closes, since a source that
        /// outlives it (e.g. the settings its size is bound to) would else set it and the dialog
        /// open after it in turn without end.
        /// </summary>
        internal static void ReadBoundValuesOnChange(Form form, Control control)
        {
            foreach (Binding binding in control.DataBindings)
            {
                var manager = binding.BindingManagerBase;
                if (manager != null && manager.Count > 0 && manager.Current is INotifyPropertyChanged source)
                {
                    PropertyChangedEventHandler handler = (sender, e) =>
                    {
                        if (e.PropertyName == binding.BindingMemberInfo.BindingField)
                        {
                            binding.ReadValue();
                        }
                    };
                    source.PropertyChanged += handler;
                    form.FormClosed += (sender, e) => source.PropertyChanged -= handler;
                }
            }
            foreach (Control child in control.Controls)
            {
                ReadBoundValuesOnChange(form, child);
            }
        }

        /// <summary>
        /// Decides by <see cref="CanAccept"/> or <see cref="CanNotAccept"/> whether the dialog can
        /// be accepted; called when it opens and by the dialogs whenever their values change.
        /// </summary>
        protected virtual void UpdateCanAccept()
        {
        }
    }
}
