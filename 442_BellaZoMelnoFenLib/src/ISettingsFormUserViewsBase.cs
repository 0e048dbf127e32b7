using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A window whose settings are kept per view: the current view (null: none) and the demands
    /// to save, add and remove views' settings. Its settings keys come from
    /// GetQualifiedSettingKey and GetQualifiedSettingKeyOrdering (SettingsFormUserViewsExtension).
    /// </summary>
    public interface ISettingsFormUserViewsBase
    {
        event EventHandler BeforeUserViewChanged;

        event EventHandler DemandAddUserViewSetting;

        event EventHandler DemandRemoveAllUserViewSettings;

        event EventHandler DemandRemoveUserViewSetting;

        event EventHandler DemandSaveCurrentUserViewSetting;

        event EventHandler UserViewChanged;

        UserView CurrentUserView { get; }

        string Name { get; }
    }
}
