/*
 * One row read for import. The row and its IImportInformation reference each other, through
 * ImportInformation here and IORow there. It collects the IDatevAccount values passed to Add, and
 * it has a separate query for the accounts that are not mapped.
 */
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IIORowDatev
    {
        bool AreAccountsMapped { get; }
        bool CanImport { get; }
        IImportInformation ImportInformation { get; }
        uint RowNumber { get; }
        bool Skip { get; set; }
        bool WasImported { get; set; }
        void Add(IDatevAccount datevAccount);
        IEnumerable<IDatevAccount> GetDatevAccounts();
        IEnumerable<IDatevAccount> GetDatevAccountsNotMapped();

    }
}
