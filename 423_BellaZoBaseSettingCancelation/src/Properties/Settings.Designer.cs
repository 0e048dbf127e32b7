namespace BellaZo.Base.SettingCancelation.Properties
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
        public global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString ShowCancelation
        {
            get
            {
                return ((global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString)(this["ShowCancelation"]));
            }
            set
            {
                this["ShowCancelation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString StrikeoutCancelation
        {
            get
            {
                return ((global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString)(this["StrikeoutCancelation"]));
            }
            set
            {
                this["StrikeoutCancelation"] = value;
            }
        }
    }
}
