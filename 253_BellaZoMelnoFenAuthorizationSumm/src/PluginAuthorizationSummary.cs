/*
 * Builds a read-only tab that summarises granted authorizations, either per user or per
 * authorization type. PrepareControl gives the control the authorization types and subscribes to
 * it. When the control becomes visible or raises DemandAuthorizations, the handler reloads users
 * and authorizations and maps each non-deleted user to the authorizations they are granted. It
 * then passes that map, or its inversion by type, to the control, depending on the control's
 * CurrentView.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.AuthorizationSummary
{
    /// <summary>
    /// The control's CurrentView selects which map is sent, and UnKnownView clears the control
    /// instead.
    /// </summary>
    public enum ViewState
    {
        UnKnownView,
        UserView,
        AuthorizationView
    }

    public sealed class PluginAuthorizationSummary : TemplatePluginControlContext<User, ControlAuthorizationSummary>
    {
        public PluginAuthorizationSummary()
        {
            base.Caption = "Zusammenfassungen";
            base.Intermediate = true;
            base.Rank = 3;
        }
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
        protected override void FillControl()
        {
        }
        /// <summary>
        /// The tab never holds edits, so IsModified and IsSavable return false and Save and
        /// FillControl stay empty.
        /// </summary>
        protected override bool IsModified()
        {
            return false;
        }
        protected override bool IsSavable()
        {
            return false;
        }
        protected override void PrepareControl()
        {
            base.BaseControl.Set(base.PluginAuth.GetAuthorizationTypes());
            base.BaseControl.VisibleChanged += BaseControl_VisibleChanged;
            base.BaseControl.DemandAuthorizations += BaseControl_DemandAuthorizations;
        }
        protected override void Save()
        {
        }
        /// <summary>
        /// Detaches the same two handlers PrepareControl attached, so a re-prepared control does
        /// not run them twice.
        /// </summary>
        protected override void UnPrepareControl()
        {
            base.BaseControl.DemandAuthorizations -= BaseControl_DemandAuthorizations;
            base.BaseControl.VisibleChanged -= BaseControl_VisibleChanged;
        }
        /// <summary>
        /// Both Load calls run before Select so the query reads current data. For example, in
        /// UserView the control gets the user map directly.
        /// </summary>
        private void BaseControl_DemandAuthorizations(object sender, EventArgs e)
        {
            PluginModelFacade.Load<User>();
            PluginModelFacade.Load<Authorization>();

            var authorizations = GetAuthorizations(PluginModelFacade.Select<User>()
                .WhereNot(u => u.IsDeleted).ToArray());

            if (base.BaseControl.CurrentView == ViewState.UserView)
            {
                base.BaseControl.Set(authorizations);
            }
            else if (base.BaseControl.CurrentView == ViewState.AuthorizationView)
            {
                base.BaseControl.Set(GetAuthorizations(authorizations));
            }
            else
            {
                base.BaseControl.Clear();
            }
        }
        /// <summary>
        /// VisibleChanged also fires on hiding, so data is reloaded only when the control is shown.
        /// </summary>
        private void BaseControl_VisibleChanged(object sender, EventArgs e)
        {
            if (base.BaseControl.Visible)
            {
                BaseControl_DemandAuthorizations(base.BaseControl, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Inverts the user map: if A holds paths x and y and B holds x, the result is x→[A,B] and
        /// y→[A]. Types that no user holds are left out.
        /// </summary>
        private Dictionary<AuthorizationType, User[]> GetAuthorizations(Dictionary<User, Authorization[]> authorizations)
        {
            var paths = PluginAuth.GetAuthorizationTypes().ToArray();
            var output = new Dictionary<AuthorizationType, User[]>();
            foreach (var pair in paths)
            {
                var users = authorizations
                    .Where(p => p.Value.Any(a => a.Path == pair.Key))
                    .Select(p => p.Key).ToArray();
                if (users.Any())
                {
                    output.Add(pair.Value, users);
                }
            }
            return output;
        }
        private Dictionary<User, Authorization[]> GetAuthorizations(User[] users)
        {
            return users.ToDictionary(u => u, GetGrantedAuthorizations);
        }
        /// <summary>
        /// A null Access counts as granted, and only an explicit false is dropped. The result is
        /// sorted by Path.
        /// </summary>
        private Authorization[] GetGrantedAuthorizations(User user)
        {
            return PluginAuth.GetCurrentAuthorizations(user)
                .Where(a => a.Access ?? true)
                .OrderBy(a => a.Path).ToArray();
        }
    }
}
