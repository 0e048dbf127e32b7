// Stand-in for Subsembly's verification-of-payee option, written for this project from its caller
// (306 UtilFinVerificationOfPayee receives it and passes it on unread); not the real library. The
// FinTS stand-in tells with it whether the order checked holds one transfer or several.
namespace Subsembly.Sepa.VerificationOfPayee
{
    public enum VopOption
    {
        SingleTransfer,
        BulkTransfer
    }
}
