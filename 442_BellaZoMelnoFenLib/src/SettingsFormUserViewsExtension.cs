namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The settings keys of a window with views: the window's name, then the current view's name
    /// ("FormJournal/Monat"); so every key of a window starts with its name.
    /// </summary>
    public static class SettingsFormUserViewsExtension
    {
        public static string GetQualifiedSettingKey(this ISettingsFormUserViewsBase form)
        {
            Condition.ArgumentIsNotNull(form, nameof(form));

            return form.CurrentUserView == null ? form.Name : form.Name + "/" + form.CurrentUserView.Name;
        }

        public static string GetQualifiedSettingKeyOrdering(this ISettingsFormUserViewsBase form)
        {
            return form.GetQualifiedSettingKey() + "#ordering";
        }
    }
}
