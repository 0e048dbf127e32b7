using System.Linq;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.MelnoFen.EditAuthorization
{
    /// <summary>
    /// The page "Berechtigungen" of the user management: the rights of the selected user as a
    /// tree with tri-state check boxes. With Users/Access/GrantAll every right can be changed,
    /// with Users/Access/GrantOwn only those the acting user holds; each change is stored as a
    /// new Authorization record.
    /// </summary>
    [AuthorizationItem(null, "Berechtigungen", "Gestattet es, die Berechtigungen der Benutzer zu sehen.", "Users/Access")]
    [AuthorizationItem(null, "Alle Berechtigungen vergeben", "Gestattet es, jedem Benutzer jede Berechtigung zu geben und zu nehmen.", ACCESS_GRANT_ALL)]
    [AuthorizationItem(null, "Eigene Berechtigungen vergeben", "Gestattet es, anderen Benutzern die eigenen Berechtigungen zu geben und zu nehmen.", ACCESS_GRANT_OWN)]
    public sealed class PluginEditAuthorization : TemplatePluginControlContext<User, ControlAuthorizationGrid>
    {
        private const string ACCESS_GRANT_ALL = "Users/Access/GrantAll";
        private const string ACCESS_GRANT_OWN = "Users/Access/GrantOwn";

        public PluginEditAuthorization()
        {
            Caption = "Berechtigungen";
            Rank = 2;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        protected override void FillControl()
        {
            BaseControl.AllowGrantAll = PluginAuth.Access(ACCESS_GRANT_ALL);
            BaseControl.AllowGrantOwn = PluginAuth.Access(ACCESS_GRANT_OWN);
            BaseControl.Set(PluginAuth.GetAuthorizationTypes(), PluginModelFacade.Select<Authorization>().ToList(), Current, PluginAuth.Current);
        }

        protected override bool IsModified()
        {
            return BaseControl.GetChanges().Any();
        }

        protected override void Save()
        {
            var user = Current;
            var authorizations = BaseControl.GetChanges()
                .Select(change => new Authorization(user, change.Key.Path, change.Value))
                .ToArray();
            if (PluginTransactionRepeater.Clone(Caption).Start(() => PluginModelFacade.Save(authorizations)))
            {
                // The grid then compares with the records just stored.
                ClearControl();
                FillControl();
            }
        }
    }
}
