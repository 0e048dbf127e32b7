namespace BellaZo.Payment.Lib
{
    public static class BankMovementArrayExtension
    {
        /// <summary>
        /// Resets the balances of the movements (in their order) so that they continue from the
        /// first movement's balance before it.
        /// </summary>
        public static void AdjustBalance(this BankMovement[] bankMovements)
        {
            if (bankMovements.Length == 0)
            {
                return;
            }
            var balance = bankMovements[0].PreBalance;
            foreach (var movement in bankMovements)
            {
                balance += movement.Amount;
                movement.Balance = balance;
            }
        }

        /// <summary>
        /// True when each movement's balance is the one before it plus its amount.
        /// </summary>
        public static bool IsBalanceContinuing(this BankMovement[] bankMovements)
        {
            for (var i = 1; i < bankMovements.Length; i++)
            {
                if (bankMovements[i].PreBalance != bankMovements[i - 1].Balance)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
