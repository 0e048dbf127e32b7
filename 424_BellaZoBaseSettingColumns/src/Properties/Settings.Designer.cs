namespace BellaZo.Base.SettingColumns.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired
        {
            get
            {
                return ((bool)(this["UpgradeRequired"]));
            }
            set
            {
                this["UpgradeRequired"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::BellaZo.MelnoFen.Lib.SettingsDictionaryStringStringArray VisibleColumns
        {
            get
            {
                return ((global::BellaZo.MelnoFen.Lib.SettingsDictionaryStringStringArray)(this["VisibleColumns"]));
            }
            set
            {
                this["VisibleColumns"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::BellaZo.Base.SettingColumns.VisibleColumnsStorage Columns
        {
            get
            {
                return ((global::BellaZo.Base.SettingColumns.VisibleColumnsStorage)(this["Columns"]));
            }
            set
            {
                this["Columns"] = value;
            }
        }
    }
}
