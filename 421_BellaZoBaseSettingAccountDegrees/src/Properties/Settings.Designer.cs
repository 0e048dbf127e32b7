namespace BellaZo.Base.SettingAccountDegrees.Properties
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
        public global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString ShowDegreeMain
        {
            get
            {
                return ((global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString)(this["ShowDegreeMain"]));
            }
            set
            {
                this["ShowDegreeMain"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString ShowDegreeOpenItem
        {
            get
            {
                return ((global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString)(this["ShowDegreeOpenItem"]));
            }
            set
            {
                this["ShowDegreeOpenItem"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString ShowDegreeInternal
        {
            get
            {
                return ((global::BellaZo.MelnoFen.Lib.SettingDictionaryStringString)(this["ShowDegreeInternal"]));
            }
            set
            {
                this["ShowDegreeInternal"] = value;
            }
        }
    }
}
