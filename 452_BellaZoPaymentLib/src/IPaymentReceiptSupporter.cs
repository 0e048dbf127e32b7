using MelnoFen.Kernel.Interfaces;
using System.Collections.Generic;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Offers the names of the templates of acceptance and payout receipts.
    /// </summary>
    public interface IPaymentReceiptSupporter : IPlugin
    {
        IEnumerable<string> GetNamesTemplatesAcceptanceReceipts();

        IEnumerable<string> GetNamesTemplatesPayoutReceipts();
    }
}
