/*
 * Maps account configurations between stored rows and objects in a deletable plugin model. Each
 * one holds a proceeding, an internal account, a container class, a periodical-commitment flag and
 * a configuration type. Configurations are added to their own proceeding after insert and after
 * select, so new and loaded ones are registered the same way. Refreshing dependent data loads
 * account configuration data and function configurations.
 */
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.ModelAccountConfiguration.Properties;
using BellaZo.Base.Lib;

namespace BellaZo.GARVALIA.ModelAccountConfiguration
{
    public class PluginModelAccountConfiguration : PluginModelDeletable<IAccountConfiguration>
    {
        public PluginModelAccountConfiguration()
        {
            Namespace = "Accountancy.GARVALIA.Model.AccountConfiguration";
            Config = Resources.Config;
            AutoLoad = false;
        }
        protected override void AfterInsert(IAccountConfiguration accountConfiguration)
        {
            accountConfiguration.Proceeding.Add(accountConfiguration);
        }

        protected override void AfterSelect(IAccountConfiguration accountConfiguration)
        {
            accountConfiguration.Proceeding.Add(accountConfiguration);
        }

        protected override object[] ObjectToInsertParams(IAccountConfiguration data)
        {
            // Keep this order in step with the column indexes 1 through 5 read in RowToObject.
            return new object[] { data.Proceeding, data.AccountDegreeInternal, data.ContainerClass, data.HasPeriodicalCommitment, data.ConfigurationType };
        }

        protected override IAccountConfiguration RowToObject()
        {
            return new AccountConfiguration(
                Read<IProceeding>(1),
                Read<IInternalAccount>(2),
                ReadEnum<ContainerClass>(3),
                ReadBool(4),
                ReadEnum<AccountConfigurationType>(5));
        }

        protected override void UpdateDependedData()
        {
            Load<AccountConfigurationData>();
            Load<IFunctionConfiguration>();
        }

    }
}
