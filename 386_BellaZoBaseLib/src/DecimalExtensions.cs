/*
 * Turns a signed amount into the short debit or credit label under two opposite sign conventions,
 * and zero gives an empty string in both.
 */
namespace BellaZo.Base.Lib
{
    using Properties;

    public static class DecimalExtensions
    {
        public static string ToAccountingSideShortDebitIsPositive(this decimal amount)
        {
            if (amount == decimal.Zero)
            {
                return string.Empty;
            }
            // Here negative means credit, e.g. -5 gives the credit label and 5 the debit label.
            if (amount < decimal.Zero)
            {
                return Resources.DisplayNameAccountingSideCreditShort;
            }
            return Resources.DisplayNameAccountingSideDebitShort;
        }

        public static string ToAccountingSideShortCreditIsPositive(this decimal amount)
        {
            if (amount == decimal.Zero)
            {
                return string.Empty;
            }
            // Mirror convention: -5 gives the debit label and 5 the credit label.
            if (amount < decimal.Zero)
            {
                return Resources.DisplayNameAccountingSideDebitShort;
            }

            return Resources.DisplayNameAccountingSideCreditShort;
        }
    }
}
