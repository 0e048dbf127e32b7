/*
 * Converts base-settings records to and from IBaseSettingsData objects for a generic plugin model,
 * turning an object into insert parameters and a read row into an object. After each insert or
 * select, the object is added to its owning BaseSettings collection.
 */
using System;

using BellaZo.MelnoFen.Lib;

using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.ModelBaseSettingsData.Properties;

namespace BellaZo.IO.Datev.ModelBaseSettingsData
{
    public class PluginModelBaseSettingsData : PluginModel<IBaseSettingsData>
    {
        public PluginModelBaseSettingsData() : base()
        {
            this.Namespace = "BellaZo.IO.Datev.Model.DatevBaseSettingData";
            this.Config = Resources.Config;
            this.AutoLoad = false;
        }
        protected override void AfterInsert(IBaseSettingsData data)
        {
            // The Contains check keeps a second insert of the same object from adding it to the
            // owner's collection twice.
            if (!(data.BaseSettings.Data.Contains(data)))
            {
                data.BaseSettings.Add(data);
            }
        }
        protected override void AfterSelect(IBaseSettingsData data)
        {
            data.BaseSettings.Add(data);
        }
        /// <summary>
        /// The array's order sets the parameter positions, with the owning BaseSettings first.
        /// </summary>
        protected override object[] ObjectToInsertParams(IBaseSettingsData data)
        {
            return new object[]
            {
                data.BaseSettings,
                data.DatevMandatoryClientNumber,
                data.ConsultantNumber,
                data.LengthImpersonalAccounts,
                data.FiscalYearBegin,
                data.ProcessBellaZoIdentity,
                data.PairNumberAdditionalInformationBellaZoIdentity,
                data.ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts
            };
        }
        protected override IBaseSettingsData RowToObject()
        {
            // Columns are read from index 1 onward. The DateTime comes from column 5 and the
            // following int from column 4, so the argument order differs from the column order.
            return new BaseSettingsData(
                base.Read<IBaseSettings>(1),
                base.ReadInt(2),
                base.ReadInt(3),
                base.ReadDateTime(5),
                base.ReadInt(4),
                base.ReadBool(6),
                base.ReadString(7),
                base.ReadBool(8)
            );
        }
    }
}
