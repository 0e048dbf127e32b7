namespace BellaZo.Payment.Lib.Extensions
{
    /// <summary>
    /// The movements of a camt statement, or the account the statement is of where that is not the
    /// banking account's.
    /// </summary>
    public sealed class SepaCamtStatementResult
    {
        public SepaCamtStatementResult(BankMovement[] bankMovements, bool bankAccountMissmatchError, string accountInformation)
        {
            BankMovements = bankMovements;
            BankAccountMissmatchError = bankAccountMissmatchError;
            AccountInformation = accountInformation;
        }

        public string AccountInformation { get; }

        public bool BankAccountMissmatchError { get; }

        public BankMovement[] BankMovements { get; }
    }
}
