// Stand-in for Subsembly's verification-of-payee callback, written for this project from its
// implementation (306 UtilFinVerificationOfPayee); not the real library. FinScriptSendOrder asks it
// for each credit-transfer order before sending; false keeps the order from being sent.
using Subsembly.Sepa.VerificationOfPayee;

namespace Subsembly.FinTS.Forms
{
    public interface IFinVerificationOfPayeeForm
    {
        bool ConfirmVerificationOfPayee(FinContact contact, FinOrder order, VopOption vopOption, VopResult vopResult);
    }
}
