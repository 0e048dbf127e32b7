/*
 * Plain data holder for one output row: an account and side with its accounting circle, the amount
 * or quantity, quantified and alternate flags, and the underlying row accounts. It has no logic or
 * validation.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class RowOutputAccountingRowAccount
    {
        public AccountingCircle AccountingCircle { get; set; }

        public Decimal Amount { get; set; }

        public Boolean Quantified { get; set; }

        public Decimal Quantity { get; set; }

        public Boolean Alternate { get; set; }

        public AccountingSide AccountingSide { get; set; }

        public IAccount Account { get; set; }

        public AccountingRowAccount[] RowAccounts { get; set; }
    }
}
