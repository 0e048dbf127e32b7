namespace BellaZo.MelnoFen.SettingsColumns.Properties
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
        public global::BellaZo.MelnoFen.Lib.SettingsDictionaryStringDictionaryStringString ColumnsWidth
        {
            get
            {
                return ((global::BellaZo.MelnoFen.Lib.SettingsDictionaryStringDictionaryStringString)(this["ColumnsWidth"]));
            }
            set
            {
                this["ColumnsWidth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::BellaZo.MelnoFen.Lib.SettingsDictionaryStringDictionaryStringString ColumnsOrder
        {
            get
            {
                return ((global::BellaZo.MelnoFen.Lib.SettingsDictionaryStringDictionaryStringString)(this["ColumnsOrder"]));
            }
            set
            {
                this["ColumnsOrder"] = value;
            }
        }
    }
}
