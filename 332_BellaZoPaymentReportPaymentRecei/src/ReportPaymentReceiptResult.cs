/*
 * Records the outcome of exporting one receipt, tied to either an open-item account or an
 * instruction, together with whether the export succeeded.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.ReportPaymentReceipt
{
    public class ReportPaymentReceiptResult
    {
        /// <summary>
        /// Only the argument of the chosen constructor is null-checked and stored; the other
        /// reference property stays null.
        /// </summary>
        public ReportPaymentReceiptResult(IOpenItemAccount openItem, bool exported)
        {
            Condition.ArgumentIsNotNull(openItem, "openItem");
            OpenItem = openItem;
            Exported = exported;
        }

        public ReportPaymentReceiptResult(Instruction instruction, bool exported)
        {
            Condition.ArgumentIsNotNull(instruction, "instruction");
            Instruction = instruction;
            Exported = exported;
        }

        public bool Exported { get; }

        public Instruction Instruction { get; }

        public IOpenItemAccount OpenItem { get; }
    }
}
