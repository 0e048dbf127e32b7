/*
 * Shows a fixed-size login dialog that collects a username and password and, when OK is clicked,
 * raises DemandLogin so subscribers perform the actual login. Whether the dialog may be accepted
 * is recomputed when either box is entered and whenever the username changes, and it depends only
 * on the username.
 */
using System;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;


namespace BellaZo.MelnoFen.Login
{
    /// <summary> Anmeldung. </summary>
    internal sealed partial class FormLogin : FormDialog
    {
        #region Create

        /// <summary> Anmeldung. </summary>
        public FormLogin()
        {
            InitializeComponent();

            Text = Application.ProductName;

            // Focus starts in the password box if a username is already present, otherwise in the
            // username box.
            if (_textBoxUsername.Text.Trim().Length > 0)
                _textBoxPassword.Select();
            else
                _textBoxUsername.Select();

            // OK does not close the form itself; it only raises DemandLogin.
            _buttonOK.Click += (e, f) => OnDemandLogin();
            _buttonCancel.Click += (e, f) => Close();
        }

        #endregion


        #region Public

        /// <summary> Login. </summary>
        public string Login { get { return _textBoxUsername.Text; } }

        /// <summary> Paßwort. </summary>
        public string Password { get { return _textBoxPassword.Text; } }

        #endregion


        #region Private

        /// <summary> Aktualisiert, ob die Anmeldung bestätigt werden kann. </summary>
        protected override void UpdateCanAccept()
        {
            // A username such as "  " counts as blank. The password is never checked, so an empty
            // one is accepted.
            if (string.IsNullOrWhiteSpace(Login))
            {
                CanNotAccept(string.Empty);
                return;
            }

            CanAccept(string.Empty);
        }

        public event EventHandler DemandLogin;

        /// <summary> Fragt die Anmeldung ab. </summary>
        private void OnDemandLogin()
        {
            // Nothing is raised when there are no subscribers.
            if (DemandLogin != null)
                DemandLogin(this, EventArgs.Empty);
        }

        #region Ereignishandler

        private void _textBoxPassword_Enter(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        private void _textBoxUsername_Enter(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        private void _textBoxUsername_TextChanged(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        private void FormLogin_Load(object sender, EventArgs e)
        {
            Activate();
        }

        #endregion

        #endregion
    }
}
