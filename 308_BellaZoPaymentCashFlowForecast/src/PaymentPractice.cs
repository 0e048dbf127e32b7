/*
 * Holds median day offsets and a memo for one main account.
 */
namespace BellaZo.Payment.CashFlowForecast
{
    public sealed class PaymentPractice
    {
        public int PracticeByTermStart;

        public int PracticeByTerms;

        public string Memo = string.Empty;
    }
}
