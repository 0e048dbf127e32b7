/*
 * Turns a parsed format-86 row into a book-stack row for one client. The row pairs the account
 * numbered by _DUMMY_DATEV_ACCOUNT_NUMBER with an impersonal account numbered by the wage element
 * code. It copies the amount and side, dates the booking in the row's month and passes two empty
 * strings and "0". A non-blank employee number adds a Cost1 account with that number. Both numbers
 * must parse as int, otherwise Transform throws InvalidOperationException.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    public class TransformerDatevFormat86ToBookStack
    {
        private const int _DUMMY_DATEV_ACCOUNT_NUMBER = 1740;

        private readonly IMandatoryClient _mandatoryClient;

        public TransformerDatevFormat86ToBookStack(IMandatoryClient mandatoryClient)
        {
            if (mandatoryClient == null) { throw new ArgumentNullException("mandatoryClient"); }

            _mandatoryClient = mandatoryClient;
        }

        public IORowDatevBookStack Transform(ImportRowFormatDatev86 rowFormatDatev86)
        {
            // Carries the source row number so each book-stack row can be traced back to its input
            // line.
            var bookStack = new IORowDatevBookStack(rowFormatDatev86.RowNumber);

            bookStack.SetRequired(
                GetDummyDatevAccount(),
                GetDatevAccount(rowFormatDatev86),
                rowFormatDatev86.Amount,
                rowFormatDatev86.AccountingSide,
                GetAccountingDate(rowFormatDatev86),
                string.Empty,
                string.Empty,
                "0"
            );

            // A blank or whitespace employee number adds no Cost1 account, so such rows have only
            // the two impersonal accounts.
            if (null != GetDatevAccountCost1(rowFormatDatev86))
            {
                bookStack.Add(GetDatevAccountCost1(rowFormatDatev86));
            }

            return bookStack;
        }

        private static DateTime GetAccountingDate(ImportRowFormatDatev86 rowFormatDatev86)
        {
            // Day 1 exists in every month, so constructing it cannot fail for a month from 1 to
            // 12. The translator limits year and month to ranges that fit int, so the casts keep
            // their values. LastDayOfMonth is then applied to that date.
            return new DateTime((int)rowFormatDatev86.Year, (int)rowFormatDatev86.Month, 1).LastDayOfMonth();
        }

        private IDatevAccount GetDatevAccount(ImportRowFormatDatev86 rowFormatDatev86)
        {
            return new DatevAccount(_mandatoryClient, GetDatevAccountNumber(rowFormatDatev86.WageElementCode), DatevAccountType.ImpersonalAccount);
        }

        private IDatevAccount GetDatevAccountCost1(ImportRowFormatDatev86 rowFormatDatev86)
        {
            return
                string.IsNullOrWhiteSpace(rowFormatDatev86.EmployeeNumber)
                    ? null
                    : new DatevAccount(_mandatoryClient, GetDatevAccountNumber(rowFormatDatev86.EmployeeNumber), DatevAccountType.Cost1Account);
        }

        /// <summary>
        /// Uses int.TryParse with default integer styles, so surrounding whitespace and a sign are
        /// accepted. For example, "2000" gives account 2000, while "20a0" or a value above
        /// int.MaxValue throws.
        /// </summary>
        private static IDatevAccountNumber GetDatevAccountNumber(string accountNumber)
        {
            int iAccountNumber;

            if (!int.TryParse(accountNumber, out iAccountNumber))
            {
                throw new InvalidOperationException("Account number ist not a integer");
            }

            return new DatevAccountNumber(iAccountNumber);
        }

        private IDatevAccount GetDummyDatevAccount()
        {
            return new DatevAccount(_mandatoryClient, new DatevAccountNumber(_DUMMY_DATEV_ACCOUNT_NUMBER), DatevAccountType.ImpersonalAccount);
        }
    }
}
