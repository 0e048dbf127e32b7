/*
 * Applies the journal summaries to row accounts by casting each account's accounting row to an
 * AccountingCircleRow. An accounting row of any other type makes the cast throw when the sequence
 * is enumerated.
 */
namespace BellaZo.Base.Lib
{
    using System.Linq;
    using System.Collections.Generic;
    using MelnoFen.Lib;

    public static class IEnumerableAccountingRowAccountExtension
    {
        public static string Journal(this IEnumerable<AccountingRowAccount> rowAccounts)
        {
            return rowAccounts
                .Select(r => (AccountingCircleRow)r.AccountingRow)
                .Journal();
        }

        public static int? JournalMin(this IEnumerable<AccountingRowAccount> rowAccounts)
        {
            return rowAccounts
                .Select(r => (AccountingCircleRow)r.AccountingRow)
                .JournalMin();
        }
    }
}
