namespace BellaZo.Base.SettingTransactionData.Properties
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
        [global::System.Configuration.DefaultSettingValueAttribute("RealData")]
        public global::BellaZo.Base.Lib.TransactionDataEnum TransactionData
        {
            get
            {
                return ((global::BellaZo.Base.Lib.TransactionDataEnum)(this["TransactionData"]));
            }
            set
            {
                this["TransactionData"] = value;
            }
        }
    }
}
