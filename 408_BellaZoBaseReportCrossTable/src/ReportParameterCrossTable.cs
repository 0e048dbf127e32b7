using System.Collections.Generic;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportCrossTable
{
    /// <summary>
    /// The parameters of a cross table: client, assessment, period and data of the report, the
    /// account types of rows, columns and filter with their accounts in order, and the unit the
    /// amounts are given in.
    /// </summary>
    public class ReportParameterCrossTable : ReportParameterDefault
    {
        public IAccountType ColumnAccountType { get; set; }

        /// <summary>
        /// The unit the report is limited to; null for all (amounts in the default unit).
        /// </summary>
        public IAccountingUnit ExplicitAccountingUnit { get; set; }

        public IAccountType FilterAccountType { get; set; }

        public bool IsExplicitAccountingUnit => ExplicitAccountingUnit != null;

        /// <summary>
        /// Whether quantities of the explicit unit are reported instead of amounts.
        /// </summary>
        public bool Quantified { get; set; }

        public IAccountType RowAccountType { get; set; }

        public List<IAccount> SortedColumnAccounts { get; set; }

        public List<IAccount> SortedRowAccounts { get; set; }
    }
}
