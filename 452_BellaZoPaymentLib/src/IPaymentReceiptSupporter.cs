using System.Collections.Generic;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Offers the names of the templates of acceptance and payout receipts.
    /// </summary>
    public interface IPaymentReceiptSupporter
    {
        IEnumerable<string> GetNamesTemplatesAcceptanceReceipts();

        IEnumerable<string> GetNamesTemplatesPayoutReceipts();
    }
}
