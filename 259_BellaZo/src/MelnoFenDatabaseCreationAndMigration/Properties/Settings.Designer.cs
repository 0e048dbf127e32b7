namespace BellaZo.MelnoFenDatabaseCreationAndMigration.Properties {
    
    
    internal sealed class Settings {
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
