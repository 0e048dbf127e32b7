/*
 * Checks a password change for the user assigned through User and reports the result through the
 * dialog's accept state. Each edit in the three text boxes, and each assignment of User, reruns
 * UpdateCanAccept. It verifies the old password against the stored hash, then that the new
 * password matches its confirmation, differs from the current one and passes PasswordTester.
 * PassHash then gives the hash of the new password.
 */
using System;
using System.Windows.Forms;

using BellaZo.MelnoFen.ChangePassword.Properties;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.MelnoFen.ChangePassword
{
	public sealed partial class FormChangePassword : FormDialog
	{
        /// <summary>
        /// Read by every hash check for its Login and Passhash, so it must be assigned before these
        /// run.
        /// </summary>
        private User _user;


        public FormChangePassword()
        {
            InitializeComponent();
        }


        //
        // public properties
        //
        public string PassHash
        {
            // Hashes the trimmed new text together with the user's login.
            get { return User.CalculateHash(_user.Login, _textBoxNew.Text.Trim()); }
        }

        public User User
        {
            get { return _user; }
            set
            {
                _user = value;
                // Re-validates at once so the status matches the newly assigned user.
                UpdateCanAccept();
            }
        }


        //
        // protected methods
        //
        protected override void UpdateCanAccept()
        {
            // The checks run in a fixed order, and the first failure sets its status and returns;
            // a wrong old password is reported even when the confirmation also mismatches.
            if (!IsOldPasswordCorrect())
            {
                CanNotAccept(Resources.StatusOldWrong);
                return;
            }

            if (!IsNewPasswordConfirmed())
            {
                CanNotAccept(Resources.StatusConfirmWrong);
                return;
            }

            if (!IsNewPasswordDifferent())
            {
                CanNotAccept(Resources.StatusNewWrong);
                return;
            }

            if (!IsSecurePassword())
            {
                CanNotAccept(Resources.StatusInsecurePassword);
                return;
            }

            CanAccept(Resources.StatusReady);
        }


        //
        // private methods
        //
        private string GetNewPassword()
        {
            return _textBoxNew.Text.Trim();
        }

        private string GetOldPassword()
        {
            return _textBoxOld.Text.Trim();
        }

        private bool IsNewPasswordConfirmed()
        {
            var password = GetNewPassword();
            var sameAsAbove = _textBoxConfirm.Text.Trim();

            // Both sides are trimmed, so "abc " and "abc" count as equal.
            return password.Equals(sameAsAbove);
        }

        private bool IsNewPasswordDifferent()
        {
            var password = GetNewPassword();
            var passhash = User.CalculateHash(_user.Login, password);

            // Compares hashes, which catches a new password equal to the current one.
            return !passhash.Equals(_user.Passhash);
        }

        private bool IsOldPasswordCorrect()
        {
            var password = GetOldPassword();
            var passhash = User.CalculateHash(_user.Login, password);

            return passhash.Equals(_user.Passhash);
        }

        private bool IsSecurePassword()
        {
            var newPassword = _textBoxNew.Text.Trim();

            return PasswordTester.IsSecure(newPassword);
        }

        private void _textBoxConfirm_TextChanged(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        private void _textBoxNew_TextChanged(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        private void _textBoxOld_TextChanged(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }
    }
}
