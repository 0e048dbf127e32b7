/*
 * Export record for a booking row taken from an AccountingCircle. It carries the circle row, the
 * account and contra account resolved for it, and export details. It also collects the IAccount
 * values that found no mapping.
 */
using BellaZo.Base.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IExportInformationBookStack : IExportInformation
    {
        void AddNotMapped(IEnumerable<IAccount> accounts);
        IEnumerable<IAccount> GetNotMappedAccounts();

        AccountingCircle AccountingCircle { get; }
        AccountingCircleRow AccountingRow { get; set; }
        IDatevAccount DatevAccount { get; set; }
        IDatevAccount DatevAccountContra { get; set; }
        ExportLogicDetails ExportLogicDetails { get; set; }
        bool HasAccountingCircle { get; }
        bool HasInternalBranchesNotUniqueTowardsDatev { get; set; }
        bool PossibleToTag { get; }
    }
}
