using System;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;

namespace BellaZo.IO.Datev.ModelBaseSettings
{
    /// <summary>
    /// Plugin-Modell Datev-Basis-Einstellung/-Voreinstellung.
    /// </summary>
    /// <seealso cref="BellaZo.MelnoFen.Lib.PluginModelDeletable{BellaZo.IO.Datev.Lib.IBaseSettings}"></seealso>
    /// <date>2024-02-13</date>
    /// <version>1.0</version>
    public sealed class PluginModelBaseSettings : PluginModelDeletable<IBaseSettings>
    {
        #region Konstruktoren / Destruktoren
        /// <summary>
        /// Plugin model for the default export base settings; each record carries only the client
        /// it belongs to, so inserts pass that single value.
        /// </summary>
        public PluginModelBaseSettings()
        {
            // The namespace string differs from the C# namespace of this class; go by this string
            // as it stands.
            this.Namespace = "BellaZo.IO.Datev.Model.DatevBaseSetting";
            this.Config = Properties.Resources.Config;
            // Loading is left to the caller instead of starting on construction.
            this.AutoLoad = false;
        }
        #endregion // Konstruktoren / Destruktoren
        #region Basisklasse überschreibt
        /// <summary>
        /// Überführt ein <b>IBaseSettings</b>-Objekt in ein DbParameter-Array.
        /// </summary>
        /// <param name="baseSettings">Indikator auf ein <b>IBaseSettings</b>-Objekt.</param>
        /// <returns>DbParameter-Array.</returns>
        /// <date>2024-02-13</date>
        protected override object[] ObjectToInsertParams(IBaseSettings baseSettings)
            => new object[]
            {
                baseSettings.BellaZoMandatoryClient
            };
        /// <summary>
        /// Erstellt aus einer Detabasezeile ein <b>IBaseSettings</b>-Objekt.
        /// </summary>
        /// <returns>Indikator auf ein <b>IBaseSettings</b>-Objekt.></returns>
        /// <date>2024-02-13</date>
        protected override IBaseSettings RowToObject()
            => new BaseSettings(this.Read<IMandatoryClient>(1));
        /// <summary>
        /// Diese verantwortet speziell das Nachladen abhängiger Daten.
        /// </summary>
        /// <date>2024-02-13</date>
        protected override void UpdateDependedData()
        {
            // Runs after the base records are read, so the settings data can be loaded for records
            // that already exist.
            this.Load<IBaseSettingsData>();
        }
        #endregion // Basisklasse überschreibt
    }
}
