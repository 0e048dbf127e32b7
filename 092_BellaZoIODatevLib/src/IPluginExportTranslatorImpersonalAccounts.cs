/*
 * Export translator that turns accounts into impersonal-account export records.
 */
using BellaZo.Base.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginExportTranslatorImpersonalAccounts : IPluginDatevBaseTranslator
    {
        IEnumerable<IExportInformation> Translate(IEnumerable<IAccount> accounts);
    }
}
