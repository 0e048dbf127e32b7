// Stand-in for Subsembly's verification-of-payee status, written for this project from its callers
// (306 UtilFinVerificationOfPayee and FormVerificationOfPayeeÎnformation, 339
// PluginUpdateBankAccountOwner); not the real library.
namespace Subsembly.Sepa.VerificationOfPayee
{
    public enum VopStatusCode
    {
        /// <summary>
        /// The name given is the account holder's.
        /// </summary>
        Match,

        /// <summary>
        /// The name is nearly the holder's; the bank names the holder.
        /// </summary>
        CloseMatch,

        /// <summary>
        /// The name is not the holder's.
        /// </summary>
        NoMatch,

        /// <summary>
        /// The payee's bank could not check the name.
        /// </summary>
        NotApplicable
    }
}
