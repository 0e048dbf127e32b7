namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A window whose views the user manages on its <see cref="ToolStripManagementFormUserSettings"/>:
    /// the strip changes, adds and removes the views through these members, which raise the
    /// events of <see cref="ISettingsFormUserViewsBase"/> (FormStandard holds them).
    /// </summary>
    public interface ISettingsFormUserViews : ISettingsFormUserViewsBase
    {
        ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings { get; }

        /// <summary>
        /// The current view's settings are kept under the new view, which becomes current.
        /// </summary>
        void AddUserViewSetting(UserView view);

        /// <summary>
        /// Leaves the current view (null: none) for the given one.
        /// </summary>
        void ChangeUserView(UserView view);

        /// <summary>
        /// The settings of every view are dropped; no view is current then.
        /// </summary>
        void RemoveAllUserViewSettings();

        /// <summary>
        /// The current view's settings are dropped; no view is current then.
        /// </summary>
        void RemoveUserViewSetting();

        void SaveCurrentUserViewSetting();
    }
}
