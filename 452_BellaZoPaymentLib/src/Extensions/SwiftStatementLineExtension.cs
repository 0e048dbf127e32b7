/*
 * Maps one MT940 statement line onto a BankMovement of the given banking account. The account
 * supplies its own bank code and account number; the line supplies the remote party, amount,
 * dates, references and purpose lines.
 */
using Subsembly.Swift;

namespace BellaZo.Payment.Lib.Extensions
{
    public static class SwiftStatementLineExtension
    {
        /// <summary>
        /// The bank movement of an MT940 statement line on the banking account (its balance is set
        /// by the caller).
        /// </summary>
        public static BankMovement ConvertToBankMovement(this SwiftStatementLine line, BankingAccount bankingAccount)
        {
            // When the line has no transaction code, its transaction type id is used instead.
            return new BankMovement(bankingAccount.Account,
                                    bankingAccount.BankCodeNumber,
                                    bankingAccount.AccountNumber,
                                    line.RemoteBankCode,
                                    line.RemoteAccountNumber,
                                    line.RemoteName,
                                    line.PrimaNota,
                                    line.TransactionCode ?? line.TransactionTypeId,
                                    line.Amount,
                                    line.Currency,
                                    line.EntryDate,
                                    line.ValueDate,
                                    line.EndToEndId,
                                    line.MandateId,
                                    line.CreditorId,
                                    line.PurposeLines);
        }
    }
}
