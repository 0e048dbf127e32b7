/*
 * Stores mappings that pair an account, a DATEV account and a direction, and looks up account
 * classes from them. The inherited base class handles storage, and this class builds the insert
 * parameters and turns each row back into a mapping. Both lookups filter mappings with Select and
 * take the first match. The service-recipient lookup falls back to a class taken from the client's
 * internal account types.
 */
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.ModelDatevAccountMapping.Properties;
using BellaZo.MelnoFen.Lib;
using System.Linq;

namespace BellaZo.IO.Datev.ModelDatevAccountMapping
{
    public sealed class PluginModelDatevAccountMapping : PluginModelDeletable<IDatevAccountMapping>, IPluginModelDatevAccountMapping
    {
        public PluginModelDatevAccountMapping()
        {
            Namespace = "BellaZo.IO.Datev.Model.PluginModelDatevAccountMapping";
            Config    = Resources.Config;
            AutoLoad  = false;
        }

        public AccountClass GetAccountClassCorrespondigPersonalAccount()
        {
            // Only the first matching mapping counts; if none matches, GetIfNotNull receives null
            // instead of a mapping.
            return Select(DatevAccountMapping.IsMappingForCorrespondingPersonalAccount)
                .FirstOrDefault()
                .GetIfNotNull(m => m.AccountBellaZo.Class);
        }

        public AccountClass GetAccountClassServiceRecipient(IMandatoryClient mandatoryClient)
        {
            // The fallback argument is computed on every call, even when a matching mapping
            // exists.
            return Select(
                    m => m.BellaZoMandatoryClient == mandatoryClient
                        && DatevAccountMapping.IsMappingForAdditionalAccountServiceRecipient(m)
                )
                .FirstOrDefault()
                .GetIfNotNull(
                    m => m.AccountBellaZo.Class,
                    GetDefaultInternalAccountClass(mandatoryClient, "112")
                );
        }

        protected override object[] ObjectToInsertParams(IDatevAccountMapping datevAccountMapping)
        {
            // This order must match RowToObject's reads of columns 1, 2 and 3: account, DATEV
            // account, direction.
            return new object[] { datevAccountMapping.AccountBellaZo, datevAccountMapping.AccountDatev, datevAccountMapping.Direction };
        }

        protected override IDatevAccountMapping RowToObject()
        {
            IAccount       accountBellaZo = Read<IAccount>(1);
            IDatevAccount  accountDatev   = Read<IDatevAccount>(2);
            MappingDirection direction    = ReadEnum<MappingDirection>(3);

            return new DatevAccountMapping(accountBellaZo, accountDatev, direction);
        }

        private static AccountClass GetDefaultInternalAccountClass(IMandatoryClient mandatoryClient, string accountTypeNumber)
        {
            // Picks the client's internal account type whose Number equals the given string, then
            // that type's first available class.
            return mandatoryClient
                .GetAvailableInternalTypes()
                .FirstOrDefault(at => at.Number == accountTypeNumber)
                .GetIfNotNull(
                    at => at.GetAvailableAccountClasses().FirstOrDefault()
                );
        }
    }
}
