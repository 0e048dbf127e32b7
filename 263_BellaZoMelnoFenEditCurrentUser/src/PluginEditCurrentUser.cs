/*
 * Menu function that lets the logged-in user change their names. Init registers it under the
 * System menu and re-evaluates Enabled whenever the current user changes. Call shows the form with
 * the current user, builds a new UserData that keeps the password hash and takes the entered
 * names, and saves it inside a repeatable transaction. On success it refreshes the login info in
 * the main window.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.MelnoFen.EditCurrentUser
{
    /// <summary>
    /// Edits the fore and surname of the logged-in user (/x_system/4_edit_current_user): the names
    /// are stored as a new version of the user's data, password hash unchanged; the title shows
    /// the new name.
    /// </summary>
    public sealed class PluginEditCurrentUser : PluginFunction
    {
        public PluginEditCurrentUser()
        {
            Caption = "Benutzerdaten ändern";
        }

        public override bool Enabled
        {
            // The setter ignores its value, so the enabled state always follows whether someone is
            // logged in.
            get { return PluginAuth.Current != null; }
            protected set { }
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public override void Call(ArrayList context)
        {
            var user = PluginAuth.Current;
            using (var form = new FormCurrentUser())
            {
                form.Set(user);
                if (form.ShowDialog(PluginMenu.MdiParent) != DialogResult.OK)
                {
                    return;
                }

                var data = new UserData(user, user.Passhash, form.UserForeName, form.UserSurName);
                // The login info is updated only when the repeater reports success. A cancelled
                // dialog or a failed save leaves it as it was.
                if (PluginTransactionRepeater.Clone(Caption).Start(() => PluginModelFacade.Save(data)))
                {
                    PluginMenu.SetMainFormInfo(new KeyValuePair<string, string>("info_login", user.ToStringLong()));
                }
            }
        }

        public override void Init()
        {
            PluginMenu.Define("/x_system", "System");
            PluginMenu.Register("/x_system/4_edit_current_user", this);
            // Without this handler, the menu item would keep the enabled state it had when Init
            // ran.
            PluginAuth.CurrentChanged += (sender, e) => OnEnabledChanged();
        }
    }
}
