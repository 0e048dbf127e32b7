/*
 * Settings are kept as versions. Each save writes a new Setting with one SettingData row per
 * value, and reads use the Setting with the highest Id for the given name and user. A null user
 * matches settings with no user. Clearing saves a new version holding a single null value, so
 * afterwards GetValues returns one null and GetValue returns null. Writes run inside a cloned
 * transaction repeater named by the save action resource.
 */
using System;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.ModelSettings.Properties;

namespace BellaZo.MelnoFen.ModelSettings
{
    /// <summary>
    /// Offers everything to clear, retrieve and save settings.
    /// </summary>
    public sealed class PluginSettingsManagement : Plugin, IPluginSettingsManagement
    {
        /// <inheritdoc/>
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        /// <inheritdoc/>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        /// <inheritdoc/>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <inheritdoc/>
        public void ClearSetting(string name) => ClearSetting(name, null);

        /// <inheritdoc/>
        public void ClearSetting(string name, User user)
        {
            // Clearing adds a new newest version; older versions with the same name and user
            // stay untouched.
            var setting = GetLatestSetting(name, user);

            // Nothing is written when no version exists yet.
            if(setting != null)
                PluginTransactionRepeater.Clone(Resources.SaveActionName).Start(() => Save(new Setting(name, user), new string[] { null }));
        }

        /// <inheritdoc/>
        public string GetValue(string name) => GetValue(name, null);

        /// <inheritdoc/>
        public string GetValue(string name, User user)
        {
            var values = GetValues(name, user);

            // No stored version (zero values) and multi-value versions both give null; only a
            // single value is returned.
            if(values.Length != 1)
                return null;

            return values[0];
        }

        /// <inheritdoc/>
        public string[] GetValues(string name) => GetValues(name, null);

        /// <inheritdoc/>
        public string[] GetValues(string name, User user)
        {
            var setting = GetLatestSetting(name, user);

            if(setting == null)
                return Array.Empty<string>();

            return setting.GetValues();
        }

        /// <inheritdoc/>
        public void SaveSetting(string name, params string[] values) => SaveSetting(name, null, values);

        /// <inheritdoc/>
        public void SaveSetting(string name, User user, params string[] values)
        {
            Condition.ArgumentIsNotNull(name, nameof(name));
            Condition.ArgumentIsNotNull(values, nameof(values));
            // Empty arrays are rejected, so each saved version has at least one data row.
            Condition.ArgumentIs(values, va => va.Length > 0, nameof(values), "");
            
            var setting = new Setting(name, user);
            PluginTransactionRepeater.Clone(Resources.SaveActionName).Start(() => Save(setting, values));
        }

        private Setting GetLatestSetting(string name, User user)
        {
            var settings = PluginModelFacade.Select<Setting>(s => s.Name == name && s.User == user);

            if(!settings.Any())
                return null;

            // Keeps the higher Id at each step, so Ids 3, 7 and 5 yield the Setting with Id 7; on
            // equal Ids the earlier one stays.
            return settings.Aggregate((s1, s2) => s2.Id > s1.Id ? s2 : s1);
        }

        private void Save(Setting setting, string[] values)
        {
            // The Setting is saved before the data rows that reference it as parent.
            PluginModelFacade.Save(setting);

            var arrayIndex = 0;
            // ToArray runs the Select once, so the counter numbers values in order; {"a","b"} get
            // indexes 0 and 1.
            PluginModelFacade.Save(values.Select(va => new SettingData(setting, arrayIndex++, va)).ToArray());
        }
    }
}
