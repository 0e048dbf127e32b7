/*
 * Converts account data records between database rows and objects and keeps each record listed in
 * its parent account's collection. The values built in ObjectToInsertParams follow the same order
 * as the columns read in RowToObject: account, name, key tax rate, automatic flag.
 */
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ModelDatevAccountData
{
    /// <summary>
    /// Stellt die Plugin-Klasse 'PluginModelDatevAccountData' bereit.
    /// </summary>
    public sealed class PluginModelDatevAccountData : PluginModel<IDatevAccountData>
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="PluginModelDatevAccountData"/> Klasse.
        /// </summary>
        public PluginModelDatevAccountData() : base()
        {
            Namespace = "BellaZo.IO.Datev.Model.DatevAccountData";
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(IDatevAccountData data)
        {
            // The Contains check stops an inserted record from being added a second time when its
            // account already lists it.
            if (!data.DatevAccount.Data.Contains(data))
                data.DatevAccount.Add(data);
        }

        /// <summary>
        /// Selected records are added to their account without a Contains check.
        /// </summary>
        protected override void AfterSelect(IDatevAccountData data) => data.DatevAccount.Add(data);

        protected override object[] ObjectToInsertParams(IDatevAccountData data)
        {
            var name = data.Name;
            var keyTaxRatePercentage = data.KeyTaxRatePercentage;
            var isAutomatic = data.IsAutomatic;

            return new object[] { data.DatevAccount, name, keyTaxRatePercentage, isAutomatic };
        }

        protected override IDatevAccountData RowToObject()
        {
            // Column 0 is not read here, so the fields start at index 1.
            var datevAccount = Read<IDatevAccount>(1);
            var name = ReadString(2);
            var keyTaxRatePercentage = ReadEnum<KeyTaxRatePercentage>(3);
            var isAutomatic = ReadBool(4);

            return new DatevAccountData(datevAccount, name, keyTaxRatePercentage, isAutomatic);
        }
    }
}
