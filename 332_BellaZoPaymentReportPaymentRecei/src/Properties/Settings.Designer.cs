namespace BellaZo.Payment.ReportPaymentReceipt.Properties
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

        /// <summary>
        /// The folder the acceptance receipts of several accounting circles were last written to.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutputDirAcceptance
        {
            get
            {
                return ((string)(this["OutputDirAcceptance"]));
            }
            set
            {
                this["OutputDirAcceptance"] = value;
            }
        }

        /// <summary>
        /// The folder the payout receipts of several accounting circles were last written to.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutputDirPayout
        {
            get
            {
                return ((string)(this["OutputDirPayout"]));
            }
            set
            {
                this["OutputDirPayout"] = value;
            }
        }
    }
}
