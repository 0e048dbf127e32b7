namespace BellaZo.Base.EnterAccountingCircle.Properties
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
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowCanceled
        {
            get
            {
                return ((bool)(this["ShowCanceled"]));
            }
            set
            {
                this["ShowCanceled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowDegreeDouble
        {
            get
            {
                return ((bool)(this["ShowDegreeDouble"]));
            }
            set
            {
                this["ShowDegreeDouble"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowDegreeInternal
        {
            get
            {
                return ((bool)(this["ShowDegreeInternal"]));
            }
            set
            {
                this["ShowDegreeInternal"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowDegreeOpenItem
        {
            get
            {
                return ((bool)(this["ShowDegreeOpenItem"]));
            }
            set
            {
                this["ShowDegreeOpenItem"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowMiscellaneous
        {
            get
            {
                return ((bool)(this["ShowMiscellaneous"]));
            }
            set
            {
                this["ShowMiscellaneous"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool StrikeoutCancelation
        {
            get
            {
                return ((bool)(this["StrikeoutCancelation"]));
            }
            set
            {
                this["StrikeoutCancelation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>ColumnAccountingDate</string>\r\n  <string>ColumnDocumentDate</string>\r\n  <string>ColumnDocumentNumber</string>\r\n  <string>ColumnAccountingCircleText</string>\r\n  <string>ColumnAccountTypeNumber</string>\r\n  <string>ColumnAccountNumber</string>\r\n  <string>ColumnAccountName</string>\r\n  <string>ColumnDebit</string>\r\n  <string>ColumnCredit</string>\r\n  <string>ColumnAccountingText</string>\r\n  <string>ColumnMemo</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection VisibleColumns
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["VisibleColumns"]));
            }
            set
            {
                this["VisibleColumns"] = value;
            }
        }
    }
}
