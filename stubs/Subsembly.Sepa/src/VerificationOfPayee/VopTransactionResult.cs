// Stand-in for Subsembly's verification-of-payee result for one credit transfer, written for this
// project from its callers (306 shows and asks on it, 339 offers it as context-function object to
// update a contact's account owner); not the real library.
namespace Subsembly.Sepa.VerificationOfPayee
{
    public sealed class VopTransactionResult
    {
        public VopTransactionResult(VopStatusCode statusCode, decimal originalAmount, SepaIBAN originalCreditorAccountIBAN, string originalCreditorName, string correctCreditorName, string description)
        {
            StatusCode = statusCode;
            OriginalAmount = originalAmount;
            OriginalCreditorAccountIBAN = originalCreditorAccountIBAN;
            OriginalCreditorName = originalCreditorName;
            CorrectCreditorName = correctCreditorName;
            Description = description;
        }

        public VopStatusCode StatusCode { get; }

        /// <summary>
        /// Amount, IBAN and name as the order gave them.
        /// </summary>
        public decimal OriginalAmount { get; }

        public SepaIBAN OriginalCreditorAccountIBAN { get; }

        public string OriginalCreditorName { get; }

        /// <summary>
        /// The holder's name as the bank knows it; given with a close match only.
        /// </summary>
        public string CorrectCreditorName { get; }

        /// <summary>
        /// The bank's text about the result.
        /// </summary>
        public string Description { get; }
    }
}
