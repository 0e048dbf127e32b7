using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Payroll.TransactionData
{
    public partial class AccountingCircleCompleter
    {
        /// <summary>
        /// The rows of the circle grouped by the accounts they book on the side (in any order),
        /// keyed by those accounts' ids.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, List<AccountingCircleRow>>> RowGroupsWithSameAccountCombination(AccountingCircle circle, AccountingSide side)
        {
            return circle.GetAccountingRows()
                .GroupBy(row => string.Join(",", GetAccounts(row, side).Select(a => a.Id).OrderBy(id => id)))
                .Select(g => new KeyValuePair<string, List<AccountingCircleRow>>(g.Key, g.ToList()))
                .ToList();
        }
    }
}
