/*
 * Holds one expected settlement of an open item: amount, side, due and expected dates, overdue
 * flag, and a memo for the forecast.
 */
using System;
using BellaZo.Base.Lib;

namespace BellaZo.Payment.CashFlowForecast
{
    public class ItemToClear
    {
        public DateTime ExpectedDate;

        public decimal ClearingAmount;

        public AccountingSide ClearingSide;

        public DateTime ClearingDate;

        public bool IsOverdue;

        public IOpenItemAccount OpenItem;

        public string Memo = string.Empty;
    }
}
