using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.SettingsColumns
{
    /// <summary>
    /// Keeps the views that the current user saved for a window in the per-user settings of the
    /// database: one setting per window ("user_views/" + window name), one value per view holding
    /// its name and description separated by a tab.
    /// </summary>
    public sealed class PluginSettingsFormUserViews : Plugin, IPluginSettingsFormUserViews
    {
        private const string _SETTING_PREFIX = "user_views/";
        private const char _SEPARATOR = '\t';

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginSettingsManagement PluginSettingsManagement { get; set; }

        public IEnumerable<UserView> GetUserViews(string formName)
        {
            Condition.ArgumentIsNotNull(formName, nameof(formName));

            return PluginSettingsManagement.GetValues(_SETTING_PREFIX + formName, PluginAuth.Current)
                .Where(v => !string.IsNullOrEmpty(v))
                .Select(v => v.Split(new[] { _SEPARATOR }, 2))
                .Select(p => new UserView(p[0], p.Length > 1 ? p[1] : string.Empty))
                .ToList();
        }

        public void RemoveUserView(string formName, string viewName)
        {
            Save(formName, GetUserViews(formName).Where(v => v.Name != viewName));
        }

        /// <summary>
        /// A view of the same name is replaced.
        /// </summary>
        public void SaveUserView(string formName, UserView view)
        {
            Condition.ArgumentIsNotNull(view, nameof(view));

            Save(formName, GetUserViews(formName).Where(v => v.Name != view.Name).Concat(new[] { view }));
        }

        private void Save(string formName, IEnumerable<UserView> views)
        {
            var values = views.Select(v => v.Name + _SEPARATOR + v.Description).ToArray();
            if (values.Length == 0)
            {
                PluginSettingsManagement.ClearSetting(_SETTING_PREFIX + formName, PluginAuth.Current);
            }
            else
            {
                PluginSettingsManagement.SaveSetting(_SETTING_PREFIX + formName, PluginAuth.Current, values);
            }
        }
    }
}
