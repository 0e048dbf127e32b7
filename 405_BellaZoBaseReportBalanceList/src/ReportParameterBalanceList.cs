using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportBalanceList
{
    /// <summary>
    /// The parameters of a trial balance: client, assessment, period and data of the report, the
    /// degree of the accounts listed and the unit the amounts are given in.
    /// </summary>
    public class ReportParameterBalanceList : ReportParameterDefault
    {
        public AccountDegree AccountDegree { get; set; }

        /// <summary>
        /// The unit the report is limited to; null for all (amounts in the default unit).
        /// </summary>
        public IAccountingUnit ExplicitAccountingUnit { get; set; }

        public bool IsExplicitAccountingUnit => ExplicitAccountingUnit != null;

        /// <summary>
        /// Whether quantities of the explicit unit are reported instead of amounts.
        /// </summary>
        public bool Quantified { get; set; }
    }
}
