/*
 * Turns a camt.053 statement into bank movements of one banking account. It first checks that the
 * statement belongs to that account, then replays the booked entries from the opening balance so
 * that each movement carries its running balance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Subsembly.Sepa;

namespace BellaZo.Payment.Lib.Extensions
{
    public static class SepaStatementExtension
    {
        /// <summary>
        /// The booked entries of a camt.053 statement of the banking account as bank movements, each
        /// with the balance after it; a statement of another account yields none and the mismatch.
        /// </summary>
        public static SepaCamtStatementResult ProcessSepaCamtStatement(this SepaStatement statement, BankingAccount bankingAccount)
        {
            // The statement's IBAN is preferred, then its account number. This value is also
            // returned in the result, whether or not it matches.
            var account = statement.AccountIBAN ?? statement.AccountNumber ?? string.Empty;
            // Matches on the IBAN ignoring case, or on account numbers compared without leading
            // zeros, so "0001234567" matches "1234567".
            var matches = string.Equals(account, bankingAccount.Iban, StringComparison.OrdinalIgnoreCase)
                || (!string.IsNullOrEmpty(statement.AccountNumber) && statement.AccountNumber.TrimStart('0') == bankingAccount.AccountNumber.TrimStart('0'));
            if (!matches)
            {
                return new SepaCamtStatementResult(new BankMovement[0], true, account);
            }

            var movements = new List<BankMovement>();
            // A missing opening balance starts the running balance at 0. Example: an opening
            // balance of 100 followed by entries of +50 and -30 gives balances of 150 and 120.
            var balance = statement.OpeningBalance ?? 0m;
            // Only entries with no status or with status BOOK are taken; any other entry neither
            // becomes a movement nor changes the balance.
            foreach (var entry in statement.Entries.Where(e => e.Status == null || e.Status == "BOOK"))
            {
                // The booking date falls back to the value date, then to today.
                var bookingDate = entry.BookingDate ?? entry.ValueDate ?? DateTime.Today;
                balance += entry.Amount;
                // When an entry has no purpose lines, its additional information becomes the only
                // line.
                var lines = entry.PurposeLines.Any() ? entry.PurposeLines.ToArray() : new[] { entry.AdditionalInformation ?? string.Empty };
                movements.Add(new BankMovement(bankingAccount.Account,
                                               bankingAccount.BankCodeNumber,
                                               bankingAccount.AccountNumber,
                                               entry.RemoteBIC,
                                               entry.RemoteIBAN,
                                               entry.RemoteName,
                                               entry.AccountServicerReference,
                                               entry.ProprietaryCode ?? entry.BankTransactionCode,
                                               entry.Amount,
                                               entry.Currency,
                                               bookingDate.Date,
                                               (entry.ValueDate ?? bookingDate).Date,
                                               entry.EndToEndId,
                                               entry.MandateId,
                                               entry.CreditorId,
                                               lines) { Balance = balance });
            }
            return new SepaCamtStatementResult(movements.ToArray(), false, account);
        }
    }
}
