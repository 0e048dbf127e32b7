/*
 * Pairs an account number with an Amount that SplitterBookStackRow uses as a fraction of a row.
 */
namespace BellaZo.IO.Datev.Lib
{
    internal class SplitBase
    {
        public SplitBase(string accountNumber, decimal amount)
        {
            AccountNumber = accountNumber;
            Amount = amount;
        }

        public string AccountNumber { get; private set; }
        public decimal Amount { get; private set; }
    }
}
