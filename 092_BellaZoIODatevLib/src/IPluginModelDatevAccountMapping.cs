/*
 * Model plugin for account mappings that also returns two account classes: one for a given client,
 * for service recipients, and one without a client, for corresponding personal accounts.
 */
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginModelDatevAccountMapping : IPluginModel<IDatevAccountMapping>
    {
        AccountClass GetAccountClassServiceRecipient(IMandatoryClient mandatoryClient);
        AccountClass GetAccountClassCorrespondigPersonalAccount();
    }
}
