using BellaZo.MelnoFen.CreateUser.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.CreateUser
{
    /// <summary>
    /// Creates a user (right Users/User/CreateUser), offered in the context menu wherever users
    /// are listed: FormCreateUser takes login, names and password; the user and its first data
    /// version are stored together. Returns the new user, so that the list can select it.
    /// </summary>
    [AuthorizationItem(typeof(Resources), nameof(Resources.AccessCaption), nameof(Resources.AccessDescription), ACCESS_PATH)]
    [ContextFunction(typeof(User), Resources = typeof(Resources), Caption = nameof(Resources.Caption), Execute = nameof(Execute),
        CanExecute = nameof(CanExecute), Category = ContextFunctionCategory.Create, Rank = "melnofen-create_user")]
    public sealed class PluginCreateUser : Plugin
    {
        private const string ACCESS_PATH = "Users/User/CreateUser";

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public bool CanExecute(User user) => PluginAuth.Access(ACCESS_PATH);

        public User Execute(User user)
        {
            using (var form = new FormCreateUser())
            {
                form.Add(PluginModelFacade.Select<User>());
                if (form.ShowDialog(PluginMenu.MdiParent) != DialogResult.OK)
                {
                    return null;
                }

                var created = new User(form.UserLogin);
                var data = new UserData(created, User.CalculateHash(form.UserLogin, form.UserPassword), form.UserName, form.UserSurname);
                var saved = PluginTransactionRepeater.Clone(Resources.AccessCaption).Start(() =>
                {
                    PluginModelFacade.Save(created);
                    PluginModelFacade.Save(data);
                });
                return saved ? created : null;
            }
        }
    }
}
