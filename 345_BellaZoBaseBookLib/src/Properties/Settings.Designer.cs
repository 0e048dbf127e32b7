namespace BellaZo.Base.BookLib.Properties
{
    /// <summary>
    /// The user's settings of the booking grid: shown columns, column widths and percent handling.
    /// Public, since the booking form saves them when it closes.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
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
        public bool ShowAccountName
        {
            get
            {
                return ((bool)(this["ShowAccountName"]));
            }
            set
            {
                this["ShowAccountName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAccountTypeName
        {
            get
            {
                return ((bool)(this["ShowAccountTypeName"]));
            }
            set
            {
                this["ShowAccountTypeName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAccountingUnit
        {
            get
            {
                return ((bool)(this["ShowAccountingUnit"]));
            }
            set
            {
                this["ShowAccountingUnit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowTerms
        {
            get
            {
                return ((bool)(this["ShowTerms"]));
            }
            set
            {
                this["ShowTerms"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowText
        {
            get
            {
                return ((bool)(this["ShowText"]));
            }
            set
            {
                this["ShowText"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ask")]
        public global::BellaZo.Base.Lib.PercentHandling PercentHandling
        {
            get
            {
                return ((global::BellaZo.Base.Lib.PercentHandling)(this["PercentHandling"]));
            }
            set
            {
                this["PercentHandling"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90")]
        public int WidthAccountingUnitFactor
        {
            get
            {
                return ((int)(this["WidthAccountingUnitFactor"]));
            }
            set
            {
                this["WidthAccountingUnitFactor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int WidthAccountingUnitName
        {
            get
            {
                return ((int)(this["WidthAccountingUnitName"]));
            }
            set
            {
                this["WidthAccountingUnitName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        public int WidthAccountingUnitNumber
        {
            get
            {
                return ((int)(this["WidthAccountingUnitNumber"]));
            }
            set
            {
                this["WidthAccountingUnitNumber"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("70")]
        public int WidthAccountingUnitQuantity
        {
            get
            {
                return ((int)(this["WidthAccountingUnitQuantity"]));
            }
            set
            {
                this["WidthAccountingUnitQuantity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public int WidthCreditAccountName
        {
            get
            {
                return ((int)(this["WidthCreditAccountName"]));
            }
            set
            {
                this["WidthCreditAccountName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65")]
        public int WidthCreditAccountNumber
        {
            get
            {
                return ((int)(this["WidthCreditAccountNumber"]));
            }
            set
            {
                this["WidthCreditAccountNumber"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("110")]
        public int WidthCreditAccountTypeName
        {
            get
            {
                return ((int)(this["WidthCreditAccountTypeName"]));
            }
            set
            {
                this["WidthCreditAccountTypeName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        public int WidthCreditAccountTypeNumber
        {
            get
            {
                return ((int)(this["WidthCreditAccountTypeNumber"]));
            }
            set
            {
                this["WidthCreditAccountTypeNumber"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90")]
        public int WidthCreditAmount
        {
            get
            {
                return ((int)(this["WidthCreditAmount"]));
            }
            set
            {
                this["WidthCreditAmount"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public int WidthDebitAccountName
        {
            get
            {
                return ((int)(this["WidthDebitAccountName"]));
            }
            set
            {
                this["WidthDebitAccountName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65")]
        public int WidthDebitAccountNumber
        {
            get
            {
                return ((int)(this["WidthDebitAccountNumber"]));
            }
            set
            {
                this["WidthDebitAccountNumber"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("110")]
        public int WidthDebitAccountTypeName
        {
            get
            {
                return ((int)(this["WidthDebitAccountTypeName"]));
            }
            set
            {
                this["WidthDebitAccountTypeName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        public int WidthDebitAccountTypeNumber
        {
            get
            {
                return ((int)(this["WidthDebitAccountTypeNumber"]));
            }
            set
            {
                this["WidthDebitAccountTypeNumber"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90")]
        public int WidthDebitAmount
        {
            get
            {
                return ((int)(this["WidthDebitAmount"]));
            }
            set
            {
                this["WidthDebitAmount"] = value;
            }
        }
    }
}
