using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ModelSettings.Properties;

namespace BellaZo.MelnoFen.ModelSettings
{
    /// <summary>
    /// Plugin to manage persistance and business logic for <see cref="SettingData"/> objects.
    /// </summary>
    public sealed class PluginModelSettingData : PluginModel<SettingData>
    {
        /// <summary>
        /// Create an instance and initialize it.
        /// </summary>
        public PluginModelSettingData()
        {
            Config = Resources.ConfigSettingData;
            // Values are not loaded on startup; the Setting plugin loads them after its own rows.
            AutoLoad = false;
        }

        /// <inheritdoc/>
        protected override void AfterInsert(SettingData data)
        {
            // Attaches the new value to its parent, skipping it if already present so the list
            // holds no duplicates.
            if (data.Parent != null && !data.Parent.Contains(data))
                data.Parent.Add(data);
        }

        /// <inheritdoc/>
        protected override void AfterSelect(SettingData data)
        {
            // Loaded rows are attached the same way, so the parent's list is rebuilt when values
            // are read back.
            if (data.Parent != null && !data.Parent.Contains(data))
                data.Parent.Add(data);
        }

        /// <inheritdoc/>
        protected override object[] ObjectToInsertParams(SettingData obj) => new object[] { obj.Parent, obj.ArrayIndex, obj.Value };

        /// <inheritdoc/>
        protected override SettingData RowToObject() => new SettingData(Read<Setting>(1), (int)(uint)ReadValue(2), ReadString(3));

    }
}
