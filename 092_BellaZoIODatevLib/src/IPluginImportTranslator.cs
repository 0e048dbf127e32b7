/*
 * Import translator that turns raw text rows into typed rows, or into the accounts not mapped.
 * TData is covariant, so a translator of a derived row type can also serve as a translator of
 * IIORowDatev.
 */
using BellaZo.Base.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginImportTranslator<out TData> : IPluginDatevBaseTranslator where TData : IIORowDatev
    {
        IEnumerable<TData> Translate(IEnumerable<string> rawRows);
        IEnumerable<IDatevAccount> GetAccountsNotMapped(IEnumerable<string> rawRows);

        bool IsImportFromDatev { get; }
        string TagCurrencyHeader { get; }
    }
}
