using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Login
{
    /// <summary>
    /// The login: shows FormLogin when a database opens and after a logout, and checks login and
    /// password through IPluginAuth.TryLogin; the window stays open until they fit a user. The
    /// logged-in user stands in the main window's title. Closing the window without a login ends
    /// the program, which is of no use without a user.
    /// </summary>
    public sealed class PluginLogin : Plugin, IPluginFunctionLogin
    {
        private const string _INFO_LOGIN = "info_login";

        public event EventHandler UserLoggedIn;

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginDirectData PluginDirectData { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        public override void Init()
        {
            PluginDirectData.DatabaseOpened += PluginDirectData_DatabaseOpened;
        }

        public void Login()
        {
            using (var form = new FormLogin())
            {
                var loggedIn = false;
                form.DemandLogin += (sender, e) =>
                {
                    loggedIn = PluginAuth.TryLogin(form.Login.Trim(), form.Password);
                    if (loggedIn)
                    {
                        form.DialogResult = DialogResult.OK;
                        return;
                    }
                    form.Status = "Login oder Passwort ist falsch.";
                };
                // The OK button carries a dialog result of its own; the window closes with it only
                // after a login.
                form.FormClosing += (sender, e) =>
                {
                    if (form.DialogResult == DialogResult.OK && !loggedIn)
                    {
                        e.Cancel = true;
                        form.DialogResult = DialogResult.None;
                    }
                };
                form.ShowDialog(PluginMenu.MdiParent);
            }

            if (PluginAuth.Current == null)
            {
                Kernel.Stop();
                return;
            }

            PluginMenu.SetMainFormInfo(new KeyValuePair<string, string>(_INFO_LOGIN, PluginAuth.Current.ToStringLong()));
            UserLoggedIn?.Invoke(this, EventArgs.Empty);
        }

        public override void Stop()
        {
            PluginDirectData.DatabaseOpened -= PluginDirectData_DatabaseOpened;
        }

        private void PluginDirectData_DatabaseOpened(object sender, EventArgs e)
        {
            // The database opens while the plugins start; the login waits until the main window
            // handles its messages.
            var main = PluginMenu.MdiParent;
            if (main != null && main.IsHandleCreated)
            {
                main.BeginInvoke(new MethodInvoker(Login));
            }
            else
            {
                Login();
            }
        }
    }
}
