/*
 * Registers a single-window user management function in the menu and access tree. It fills that
 * window with the users the current user may see and with the plugins' extension pages. Dragging
 * one user onto another raises a copy or duplicate demand from the form. Both demands load each
 * user's current authorizations, compute the entries to write for the drop target, and ask for
 * confirmation before saving. If there is nothing to write, a message says so instead.
 * Availability is recomputed whenever the current user changes, between Start and Stop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ManageUser.Properties;

namespace BellaZo.MelnoFen.ManageUser
{
    public sealed class PluginManageUser : PluginFunctionForm<FormManagement>
    {
        public PluginManageUser()
        {
            // With false, one management window is used rather than several.
            MultipleForms = false;
            Caption = Resources.MenuCaption;
            AccessPath = "Users";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            MenuPath = "/x_system/2_user_management";
            MenuPathBase = "/x_system";
            MenuCaptionBase = Resources.MenuCaptionBase;
            Image = Resources.user.ToBitmap();
        }

        #region Overrides

        protected override void AddExtensions(FormManagement form)
        {
            // The pages of the plugins (rights, summaries) go into the window; each shows for the
            // users it handles.
            foreach (var extension in Kernel.GetPlugins<IPluginControl>().SelectMany(p => p.GetExtensions()))
                form.Add(extension);
        }

        public override void Start()
        {
            // Stop detaches this same handler, so each Start needs exactly one matching Stop, or
            // availability updates run more than once.
            PluginAuth.CurrentChanged += PluginAuth_CurrentChanged;
        }

        public override void Stop()
        {
            PluginAuth.CurrentChanged -= PluginAuth_CurrentChanged;
        }

        protected override void Prepare(FormManagement form)
        {
            // Init
            form.Add(GetUsersToAdd());
            // Both grant flags are read once when the form is prepared, and the form keeps these
            // values.
            form.HasAccessGrantAll = PluginAuth.Access("Users/Access/GrantAll");
            form.HasAccessGrantOwn = PluginAuth.Access("Users/Access/GrantOwn");
            form.SetCurrentUser(PluginAuth.Current);
            // Both demands end in ProcessDemandCopyOrDuplicateAuthorizations, and the flag passed
            // selects copy (true) or duplicate (false).
            form.DemandCopyAuthorizations += FormDemandCopyAuthorizations;
            form.DemandDuplicateAuthorizations += FormDemandDuplicateAuthorizations;
        }
        #endregion Overrides

        #region Handlers

        private void FormDemandCopyAuthorizations(object sender, TypedEventArgs<DragDropUserData> e)
        {
            ProcessDemandCopyOrDuplicateAuthorizations(e.Argument, true);
        }

        private void FormDemandDuplicateAuthorizations(object sender, TypedEventArgs<DragDropUserData> e)
        {
            ProcessDemandCopyOrDuplicateAuthorizations(e.Argument, false);
        }

        /// <summary>
        /// Merges the source's entries into the destination without removing anything. A source
        /// entry is written when the destination has no entry for its path, or has one with a
        /// different access. A source denial, however, never overrides an existing destination
        /// entry. Example: source A=true, B=false, C=true against destination A=true, B=true yields
        /// only C=true. The sequence is lazy and is materialised by the caller's ToArray.
        /// </summary>
        private IEnumerable<Authorization> GetAuthorizationsDemandCopy(Authorization[] currentAuthorizationsSource,
            Authorization[] currentAuthorizationsDestination, DragDropUserData dragDropUserData)
        {
            foreach (var authorizationInSource in currentAuthorizationsSource)
            {
                // SingleOrDefault throws if the destination holds more than one entry with this
                // path.
                var authorizationInDestination =
                    currentAuthorizationsDestination.SingleOrDefault(auth => auth.Path == authorizationInSource.Path);

                if (authorizationInDestination != null)
                {
                    if (authorizationInSource.Access == false)
                        continue; // Sonderregel

                    if (authorizationInDestination.Access == authorizationInSource.Access)
                        continue;
                }

                yield return new Authorization(dragDropUserData.UserDropDestination, authorizationInSource.Path,
                    authorizationInSource.Access);
            }
        }

        /// <summary>
        /// Makes the destination match the source. Source entries that are missing or different in
        /// the destination are written. Every destination entry with no source counterpart whose
        /// access is not false is rewritten as false. Example: source A=true, B=false against
        /// destination A=true, B=true, D=true yields B=false and D=false, so D is denied rather
        /// than deleted.
        /// </summary>
        private IEnumerable<Authorization> GetAuthorizationsDemandDuplicate(Authorization[] currentAuthorizationsSource,
            Authorization[] currentAuthorizationsDestination, DragDropUserData dragDropUserData)
        {
            List<Authorization> result = new List<Authorization>();

            foreach (var authorizationInSource in currentAuthorizationsSource)
            {
                var authorizationInDestination =
                    currentAuthorizationsDestination.SingleOrDefault(auth => auth.Path == authorizationInSource.Path);

                if (authorizationInDestination != null)
                {
                    if (authorizationInDestination.Access == authorizationInSource.Access)
                        continue;
                }

                result.Add(new Authorization(dragDropUserData.UserDropDestination, authorizationInSource.Path,
                    authorizationInSource.Access));
            }

            // Runs after the loop, so these denials follow the source entries in the result;
            // destination paths already false are left out, so they are not saved again.
            result.AddRange(currentAuthorizationsDestination
                .Where(
                    authorizationInDestination => authorizationInDestination.Access != false &&
                                                  currentAuthorizationsSource.None(
                                                      auth => auth.Path == authorizationInDestination.Path))
                .Select(authorizationInDestination =>
                    new Authorization(dragDropUserData.UserDropDestination, authorizationInDestination.Path, false)));

            return result;
        }

        private IEnumerable<User> GetUsersToAdd()
        {
            // Admin users are listed only when the current user is an admin; everyone else sees
            // non-admin users only.
            return PluginModelFacade.GetAvailable<User>().Where(u => PluginAuth.Current.IsAdmin || !u.IsAdmin);
        }

        private void PluginAuth_CurrentChanged(object sender, TypedEventArgs<User> e)
        {
            // The function is offered when any one of these five access checks passes for the
            // newly current user.
            Available = PluginAuth.Access("Users") || PluginAuth.Access("Users/Access", true) ||
                        PluginAuth.Access("Users/User/CreateUser") || PluginAuth.Access("Users/User/DeleteUser") ||
                        PluginAuth.Access("Users/User/EditUser");
        }
        #endregion Handlers

        #region Methods

        /// <summary>
        /// Saving happens only on a Yes answer; No discards the computed authorizations without any
        /// further message.
        /// </summary>
        private void AskAndSave(Authorization[] authorizations, DragDropUserData dragDropUserData, bool demandCopy)
        {
            if (demandCopy ? AskCopyAuthorizations(dragDropUserData) : AskDuplicateAuthorizations(dragDropUserData))
                PluginModelFacade.Save(authorizations);
        }

        private static bool AskCopyAuthorizations(DragDropUserData dragDropUserData)
        {
            // The format receives source, destination, destination, source in that order, matching
            // placeholders 0 to 3 of the resource text.
            return MessageBox.Show(string.Format(Resources.QuestionTextCopyAuthorizations,
                       dragDropUserData.UserDragSource, dragDropUserData.UserDropDestination,
                       dragDropUserData.UserDropDestination, dragDropUserData.UserDragSource),
                       Resources.CaptionCopyAuthorizations, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                       MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        private static bool AskDuplicateAuthorizations(DragDropUserData dragDropUserData)
        {
            return MessageBox.Show(string.Format(Resources.QuestionTextDuplicateAuthorizations,
                       dragDropUserData.UserDragSource, dragDropUserData.UserDropDestination,
                       dragDropUserData.UserDropDestination, dragDropUserData.UserDragSource),
                       Resources.CaptionDuplicateAuthorizations, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                       MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        private void ProcessDemandCopyOrDuplicateAuthorizations(DragDropUserData dragDropUserData, bool demandCopy)
        {
            // Both lists are loaded fresh for each drop and turned into arrays, because each is
            // scanned once per entry of the other.
            var currentAuthorizationsSource =
                PluginAuth.GetCurrentAuthorizationsEnforceLoad(dragDropUserData.UserDragSource).ToArray();
            var currentAuthorizationsDestination =
                PluginAuth.GetCurrentAuthorizationsEnforceLoad(dragDropUserData.UserDropDestination).ToArray();
            var resultAuthorizations = demandCopy
                ? GetAuthorizationsDemandCopy(currentAuthorizationsSource, currentAuthorizationsDestination,
                    dragDropUserData).ToArray()
                : GetAuthorizationsDemandDuplicate(currentAuthorizationsSource, currentAuthorizationsDestination,
                    dragDropUserData).ToArray();

            // An empty result means the drop would change nothing, and that is reported instead of
            // asking.
            if (resultAuthorizations.Any())
            {
                AskAndSave(resultAuthorizations, dragDropUserData, demandCopy);
                return;
            }

            ShowMessageNoChanges(dragDropUserData, demandCopy);
        }

        /// <summary>
        /// The copy message gets four arguments (destination, source, source, destination) and the
        /// duplicate message three (destination, source, destination); each resource text must fit
        /// its count.
        /// </summary>
        private void ShowMessageNoChanges(DragDropUserData dragDropUserData, bool demandCopy)
        {
            if (demandCopy)
            {
                MessageBox.Show(string.Format(Resources.MessageTextAuthorizationsAreContained,
                        dragDropUserData.UserDropDestination, dragDropUserData.UserDragSource,
                        dragDropUserData.UserDragSource,
                        dragDropUserData.UserDropDestination), Resources.CaptionCopyAuthorizations,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            MessageBox.Show(
                string.Format(Resources.MessageTextAuthorizationsAreEqual, dragDropUserData.UserDropDestination,
                    dragDropUserData.UserDragSource,
                    dragDropUserData.UserDropDestination), Resources.CaptionDuplicateAuthorizations,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion Methods
    }
}
