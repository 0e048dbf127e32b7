using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Plugins;
using BellaZo.MelnoFen.ModelSettings.Properties;

namespace BellaZo.MelnoFen.ModelSettings
{
    /// <summary>
    /// Plugin to manage persistance and business logic for <see cref="Setting"/> objects.
    /// </summary>
    public sealed class PluginModelSetting : PluginModel<Setting>, IPluginModelSettings
    {
        /// <summary>
        /// Create an instance and initialize it.
        /// </summary>
        public PluginModelSetting()
        {
            // Setting rows load on startup, while their values are loaded separately once settings
            // exist.
            Config = Resources.ConfigSetting;
            AutoLoad = true;
        }

        /// <inheritdoc/>
        protected override object[] ObjectToInsertParams(Setting obj) => new object[] { obj.Name, obj.User };

        /// <inheritdoc/>
        protected override Setting RowToObject() => new Setting(ReadString(1), Read<User>(2));

        /// <inheritdoc/>
        protected override void UpdateDependedData()
        {
            // Settings must be loaded before their data, because each SettingData row resolves its
            // parent Setting.
            Load<SettingData>();
        }
    }
}
