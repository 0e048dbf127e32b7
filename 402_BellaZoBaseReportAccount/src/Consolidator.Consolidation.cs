using System.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportAccount
{
    public partial class Consolidator
    {
        /// <summary>
        /// A posting of the account stays in the consolidated view unless it is booked beside an
        /// open item that is settled (its balance nets to zero), whose postings the view leaves out.
        /// </summary>
        private bool ResistsConsolidation(AccountingRowAccount rowAccount)
        {
            var solved = GetSolvedOpenItems();
            return !rowAccount.GetSiblings().Any(s => solved.Contains(s.Account));
        }
    }
}
