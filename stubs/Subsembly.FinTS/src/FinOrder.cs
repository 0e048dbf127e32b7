// Stand-in for Subsembly's FinTS order, written for this project from its callers (306 prepares one
// order per instruction, keys its export results by the order and reads Executed and Success after
// sending); not the real library. An order carries its kind, the own account and the SEPA document
// the bank receives.
using Subsembly.Sepa;

namespace Subsembly.FinTS
{
    public sealed class FinOrder
    {
        internal FinOrder(string orderType, FinAcct account, SepaDocument document)
        {
            OrderType = orderType;
            Account = account;
            Document = document;
        }

        /// <summary>
        /// The FinTS segment code of the order, e.g. HKCCS.
        /// </summary>
        public string OrderType { get; }

        public FinAcct Account { get; }

        public SepaDocument Document { get; }

        /// <summary>
        /// True once the bank has answered the order.
        /// </summary>
        public bool Executed { get; internal set; }

        /// <summary>
        /// True when the bank accepted the order.
        /// </summary>
        public bool Success { get; internal set; }

        /// <summary>
        /// The bank's answer, or why the order was not sent.
        /// </summary>
        public string BankMessage { get; internal set; }

        public override string ToString() => OrderType + " " + Account + ": " + Document.NumberOfTransactions + " / " + Document.ControlSum.ToString("0.00");
    }
}
