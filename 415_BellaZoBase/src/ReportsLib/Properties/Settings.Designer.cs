namespace BellaZo.Base.ReportsLib.Properties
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
        /// The widths of the columns of the circle grids (ControlAccountingRowAccountGrid) the
        /// user set, "name=width;...".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ControlAccountingRowAcccountGridColumnWidths
        {
            get
            {
                return ((string)(this["ControlAccountingRowAcccountGridColumnWidths"]));
            }
            set
            {
                this["ControlAccountingRowAcccountGridColumnWidths"] = value;
            }
        }
    }
}
