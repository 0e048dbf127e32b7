/*
 * Import outcome for one row, linked back to that row through IORow. Account mappings are added
 * one at a time with Add, and account class mappings are passed as a sequence to SetMappings.
 * Mappings are looked up by account, or by account number, account type and client. Each Get
 * lookup has a Has twin with the same parameters.
 */
using BellaZo.Base.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IImportInformation : IImportExportInformation
    {
        bool CanImport { get; }
        IIORowDatev IORow { get; }
        bool WasImported { get; set; }

        void Add(IDatevAccountMapping mapping);
        IDatevAccountClassMapping GetAccountClassMapping(IDatevAccount account);
        IDatevAccountMapping GetAccountMapping(IDatevAccount account);
        IDatevAccountMapping GetAccountMapping(IDatevAccountNumber accountNumber, DatevAccountType accountType, IMandatoryClient mandatoryClient);
        IEnumerable<IDatevAccountMapping> GetAccountMappings();
        IEnumerable<IDatevAccount> GetDatevAccountsNotMapped();
        bool HasAccountClassMapping(IDatevAccount account);
        bool HasAccountMapping(IDatevAccount account);
        bool HasAccountMapping(IDatevAccountNumber accountNumber, DatevAccountType accountType, IMandatoryClient mandatoryClient);
        void SetMappings(IEnumerable<IDatevAccountClassMapping> mappings);
    }
}
