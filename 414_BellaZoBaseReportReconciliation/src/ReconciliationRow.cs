/*
 * Holds one reconciliation amount together with its circle, side, accounts, optional open item and
 * optional matching row.
 */
using BellaZo.Base.Lib;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class ReconciliationRow
    {
        public AccountingCircle AccountingCircle;
        public AccountingSide AccountingSide;
        public decimal Amount;
        /// <summary>
        /// For a credit row of 150 this gives -150, while any other side keeps Amount as it is.
        /// </summary>
        public decimal AmountReverse 
            => AccountingSide == AccountingSide.Credit 
                ? -Amount 
                : Amount;
        public IMainAccount ContraAccount;
        public IOpenItemAccount ContraOpenItem;
        public IMainAccount MainAccount;
        public ReconciliationRow Match;
    }
}
