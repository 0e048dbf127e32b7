/*
 * Export translator for personal accounts. Its three flags choose whether address data,
 * communication data and bank contacts go into the export records.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginExportTranslatorPersonalAccounts : IPluginDatevBaseTranslator
    {
        IEnumerable<IExportInformationPersonalAccount> Translate(IEnumerable<IAccount> accounts, bool exportAddressData, bool exportCommunicationData, bool exportBankContacts);
    }
}
