namespace BellaZo.Payment.Management.Properties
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
        /// Days before the payment date from which accepted instructions are executed; below zero: no limit.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int AcceptOnlyDaysBefore
        {
            get
            {
                return ((int)(this["AcceptOnlyDaysBefore"]));
            }
            set
            {
                this["AcceptOnlyDaysBefore"] = value;
            }
        }

        /// <summary>
        /// The keys of the main accounts expanded in the grid.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" />")]
        public global::System.Collections.Specialized.StringCollection ExpandedRows
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["ExpandedRows"]));
            }
            set
            {
                this["ExpandedRows"] = value;
            }
        }

        /// <summary>
        /// The order of the grid's columns as the user dragged them.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection OpenItemGridColumnOrdering
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["OpenItemGridColumnOrdering"]));
            }
            set
            {
                this["OpenItemGridColumnOrdering"] = value;
            }
        }

        /// <summary>
        /// Only accepted instructions are shown.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VisibleAccepted
        {
            get
            {
                return ((bool)(this["VisibleAccepted"]));
            }
            set
            {
                this["VisibleAccepted"] = value;
            }
        }

        /// <summary>
        /// Open items of creditors are shown.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VisibleCredit
        {
            get
            {
                return ((bool)(this["VisibleCredit"]));
            }
            set
            {
                this["VisibleCredit"] = value;
            }
        }

        /// <summary>
        /// Open items of debtors are shown.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VisibleDebit
        {
            get
            {
                return ((bool)(this["VisibleDebit"]));
            }
            set
            {
                this["VisibleDebit"] = value;
            }
        }

        /// <summary>
        /// Open items of debtors without a mandate are shown.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VisibleDebitWithOutMandate
        {
            get
            {
                return ((bool)(this["VisibleDebitWithOutMandate"]));
            }
            set
            {
                this["VisibleDebitWithOutMandate"] = value;
            }
        }

        /// <summary>
        /// Open items without a bank account are shown.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VisibleMissingBank
        {
            get
            {
                return ((bool)(this["VisibleMissingBank"]));
            }
            set
            {
                this["VisibleMissingBank"] = value;
            }
        }

        /// <summary>
        /// Only allocated open items are shown.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VisibleOnlyAllocated
        {
            get
            {
                return ((bool)(this["VisibleOnlyAllocated"]));
            }
            set
            {
                this["VisibleOnlyAllocated"] = value;
            }
        }

        /// <summary>
        /// The width of the account name column.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int WidthColumnAccountName
        {
            get
            {
                return ((int)(this["WidthColumnAccountName"]));
            }
            set
            {
                this["WidthColumnAccountName"] = value;
            }
        }

        /// <summary>
        /// The width of the account number column.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public int WidthColumnAccountNumber
        {
            get
            {
                return ((int)(this["WidthColumnAccountNumber"]));
            }
            set
            {
                this["WidthColumnAccountNumber"] = value;
            }
        }
    }
}
