namespace BellaZo.Base.Lib
{
    public static class DecimalAccountingSideExtension
    {
        /// <summary>
        /// The side of a signed amount: credit for a negative amount, debit otherwise (the side
        /// whose StepDown makes the amount positive).
        /// </summary>
        public static AccountingSide ToAccountingSide(this decimal amount)
        {
            return amount < decimal.Zero ? AccountingSide.Credit : AccountingSide.Debit;
        }
    }
}
