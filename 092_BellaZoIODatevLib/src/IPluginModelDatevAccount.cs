/*
 * Model plugin for IDatevAccount that adds lookups of an available account, either from another
 * account or by number, type and client.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginModelDatevAccount : IPluginModel<IDatevAccount>
    {
        IDatevAccount LookupAvailable(IDatevAccount account);
        IDatevAccount LookupAvailable(IDatevAccountNumber accountNumber, DatevAccountType accountType, IMandatoryClient mandatoryClient);
    }
}
