// Stand-in for Subsembly's verification-of-payee answer for one order, written for this project
// from its caller (306 UtilFinVerificationOfPayee); not the real library. The FinTS stand-in bank
// fills it from the payee names it holds.
using System.Collections.Generic;
using System.Linq;

namespace Subsembly.Sepa.VerificationOfPayee
{
    public sealed class VopResult
    {
        public VopResult(IEnumerable<VopTransactionResult> transactionResults)
        {
            TransactionResults = transactionResults.ToList().AsReadOnly();
        }

        /// <summary>
        /// False when the bank gave no result for the order.
        /// </summary>
        public bool HaveInformation => TransactionResults.Any();

        /// <summary>
        /// One result per credit transfer of the order.
        /// </summary>
        public IEnumerable<VopTransactionResult> TransactionResults { get; }
    }
}
