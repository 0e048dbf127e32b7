/*
 * Bundles a DATEV account with its data and mapping, and a BellaZo account with its data, so all
 * five objects travel as one record.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;

namespace BellaZo.IO.Datev.PresentationImport
{
    internal class ImportStoreAccountData
    {
        public IDatevAccount DatevAccount { get; set; }
        public IDatevAccountData DatevAccountData { get; set; }
        public IDatevAccountMapping DatevAccountMapping { get; set; }
        public IAccount BellaZoAccount { get; set; }
        public AccountData BellaZoAccountData { get; set; }
    }
}
