/*
 * Maps AccountConfigurationData records between objects and stored rows for a generic plugin
 * model. Insert parameters come from six of the record's properties, and rows are read back by
 * column index into a new record. After each insert or select, the record is added to its parent
 * AccountConfiguration when one is set.
 */
using System;
using System.Linq;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.ModelAccountConfigurationData.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.GARVALIA.ModelAccountConfigurationData
{
    public class PluginModelAccountConfigurationData : PluginModel<AccountConfigurationData>
    {
        public PluginModelAccountConfigurationData()
        {
            Namespace = "Accountancy.GARVALIA.Model.AccountConfigurationData";
            Config = Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(AccountConfigurationData data)
        {
            // A null parent is skipped, and the Contains check keeps a record that is already in
            // its parent from being added a second time.
            if (data.AccountConfiguration != null && !data.AccountConfiguration.Contains(data))
            {
                data.AccountConfiguration.Add(data);
            }
        }

        protected override void AfterSelect(AccountConfigurationData data)
        {
            if (data.AccountConfiguration != null)
            {
                data.AccountConfiguration.Add(data);
            }
        }

        protected override object[] ObjectToInsertParams(AccountConfigurationData data)
        {
            // This order matches RowToObject, which reads the same six values from columns 1
            // through 6, so both must change together.
            return new object[] 
            {
                data.AccountConfiguration,
                data.AccountContra,
                data.AccountContraDifference,
                data.HasAccountMonitoring,
                data.Name,
                data.AccountingSideAssessmentItem
            };
        }

        protected override AccountConfigurationData RowToObject()
        {
            return new AccountConfigurationData(
                Read<IAccountConfiguration>(1),
                Read<IMainAccount>(2),
                Read<IMainAccount>(3),
                ReadBool(4),
                ReadString(5),
                ReadEnum<AccountingSide>(6));
        }
    }
}
