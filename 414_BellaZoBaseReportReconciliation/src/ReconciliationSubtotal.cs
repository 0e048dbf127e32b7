/*
 * Groups reconciliation rows under one account with an amount and a count, and Rows starts as an
 * empty list.
 */
using BellaZo.Base.Lib;
using System.Collections.Generic;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class ReconciliationSubtotal
    {
        public IMainAccount Account;
        public decimal Amount;
        public int Count { get; set; }
        public List<ReconciliationRow> Rows = new List<ReconciliationRow>();
    }
}
