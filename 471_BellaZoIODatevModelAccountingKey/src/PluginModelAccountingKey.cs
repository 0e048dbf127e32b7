using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ModelAccountingKey
{
    /// <summary>
    /// Persists the accounting keys (BU-Schlüssel); their values are the key data (095), read
    /// after the keys.
    /// </summary>
    public sealed class PluginModelAccountingKey : PluginModelDeletable<IAccountingKey>
    {
        public PluginModelAccountingKey()
        {
            Namespace = "BellaZo.IO.Datev.Model.AccountingKey";
            Config = Properties.Resources.Config;
            AutoLoad = false;
        }

        protected override IAccountingKey RowToObject() => new AccountingKey();

        protected override void UpdateDependedData()
        {
            Load<AccountingKeyData>();
        }
    }
}
