using System.Collections;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.MelnoFen.ChangePassword
{
    /// <summary>
    /// Changes the password of the logged-in user (/x_system/4_change_password): FormChangePassword
    /// checks the old password and the rules of PasswordTester; the new hash is stored as a new
    /// version of the user's data, names unchanged.
    /// </summary>
    public sealed class PluginChangePassword : PluginFunction
    {
        public PluginChangePassword()
        {
            Caption = "Passwort ändern";
        }

        public override bool Enabled
        {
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
            using (var form = new FormChangePassword())
            {
                form.User = user;
                if (form.ShowDialog(PluginMenu.MdiParent) != DialogResult.OK)
                {
                    return;
                }

                var data = new UserData(user, form.PassHash, user.ForeName, user.SurName);
                PluginTransactionRepeater.Clone(Caption).Start(() => PluginModelFacade.Save(data));
            }
        }

        public override void Init()
        {
            PluginMenu.Define("/x_system", "System");
            PluginMenu.Register("/x_system/4_change_password", this);
            PluginAuth.CurrentChanged += (sender, e) => OnEnabledChanged();
        }
    }
}
