using System.CodeDom.Compiler;
using System.Configuration;
using System.Windows.Forms;


namespace BellaZo.MelnoFen.Login.Properties
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance
            = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Get a default instance of the settings.
        /// </summary>
        public static Settings Default { get { return defaultInstance; } }
    }
}
