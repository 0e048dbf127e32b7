/*
 * Selects transmitted payment instructions that should be cancelled. For each banking account
 * booked by at least one non-cancellation accounting circle, the threshold is the latest
 * AccountingDate among those circles. Transmitted instructions whose Source equals that account
 * and whose order executes before the threshold are collected. Accounts that no such circle books
 * contribute nothing. Results are appended account by account, so an account listed twice in
 * bankingAccounts adds its instructions twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public static class PaymentInstructionCancellingResolver
    {
        public static IEnumerable<Instruction> GetInstructionsToCancel(IEnumerable<AccountingCircle> accountingCircles, IEnumerable<Instruction> instructions, IEnumerable<BankingAccount> bankingAccounts)
        {
            if (accountingCircles == null)
            {
                throw new ArgumentNullException(nameof(accountingCircles));
            }

            if (instructions == null)
            {
                throw new ArgumentNullException(nameof(instructions));
            }

            if (bankingAccounts == null)
            {
                throw new ArgumentNullException(nameof(bankingAccounts));
            }

            var result = new List<Instruction>();
            foreach (var bankingAccount in bankingAccounts)
            {
                if (IsBankingAccountBooked(accountingCircles, bankingAccount))
                {
                    // Last() in GetThresholdDate cannot fail here, because the check above
                    // guarantees at least one matching circle.
                    DateTime threshold = GetThresholdDate(accountingCircles, bankingAccount);
                    result.AddRange(GetInstructionsToCancel(instructions, bankingAccount, threshold));
                }
            }

            return result;
        }

        private static IEnumerable<Instruction> GetTransmittedInstructions(IEnumerable<Instruction> instructions, BankingAccount bankingAccount)
        {
            // The filter runs immediately through ToList, so the result does not re-enumerate
            // instructions later.
            return instructions.Where(i => i.Transmitted && i.Source == bankingAccount.Account).ToList();
        }

        private static IEnumerable<Instruction> GetInstructionsToCancel(IEnumerable<Instruction> instructions, BankingAccount bankingAccount, DateTime threshold)
        {
            // The comparison is strict. Example: with circles dated the 3rd and the 10th booking
            // the account, the threshold is the 10th; an instruction executing on the 9th is
            // returned, while one executing on the 10th is kept.
            return GetTransmittedInstructions(instructions, bankingAccount).Where(i => i.Order.ExecutionDate < threshold).ToList();
        }

        private static DateTime GetThresholdDate(IEnumerable<AccountingCircle> accountingCircles, BankingAccount bankingAccount)
        {
            // Sorting ascending and taking the last element yields the maximum AccountingDate
            // among the circles that book the account.
            return accountingCircles.Where(c => IsBankingAccountBooked(c, bankingAccount)).OrderBy(c => c.AccountingDate).Last().AccountingDate;
        }

        private static bool IsBankingAccountBooked(IEnumerable<AccountingCircle> accountingCircles, BankingAccount bankingAccount)
        {
            return accountingCircles.Any(c => IsBankingAccountBooked(c, bankingAccount));
        }

        private static bool IsBankingAccountBooked(AccountingCircle accountingCircle, BankingAccount bankingAccount)
        {
            // Cancellation circles never count as booking, neither for the check nor for the
            // threshold.
            return !accountingCircle.IsCancelation && accountingCircle.Books(bankingAccount.Account);
        }
    }
}
