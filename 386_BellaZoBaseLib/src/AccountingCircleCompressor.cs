/*
 * Nets the row-account entries of one or more accounting circles into one entry for each circle
 * and account. Each entry is a CompressedRowAccount, which works out the dominant side, the net
 * amount and the offset amounts of its group. Groups that net to zero are dropped. The rest are
 * sorted by circle, then by account degree, type number and account number. The total methods sum
 * the offsetting side of the groups on each dominant side.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.Lib
{
    public sealed class AccountingCircleCompressor
    {
        /// <summary>
        /// Built once in the constructor; GetCompressed hands out this same list instance, not a
        /// copy.
        /// </summary>
        private readonly List<CompressedRowAccount> _compressed;

        public AccountingCircleCompressor(AccountingCircle accountingCircle)
            : this(accountingCircle.GetAccountingRowAccounts())
        {
        }

        public AccountingCircleCompressor(IEnumerable<AccountingCircle> accountingCircles)
            : this(accountingCircles.SelectMany(c => c.GetAccountingRowAccounts()))
        {
        }

        public AccountingCircleCompressor(IEnumerable<AccountingRowAccount> rowAccounts)
        {
            // The anonymous-type key groups by circle and account equality. Each row must be an
            // AccountingCircleRow or the cast throws. Groups whose Amount nets to 0 are discarded,
            // for example 100 debit and 100 credit on one account in one circle.
            _compressed = rowAccounts
                .GroupBy(
                    a => new { AccountingCircle = ((AccountingCircleRow)a.AccountingRow).AccountingCircle, Account = a.Account })
                .Select(g =>
                    new CompressedRowAccount(
                        g.Key.Account,
                        g.Key.AccountingCircle,
                        g))
                .Where(c => c.Amount != 0)
                .OrderBy(c => c.AccountingCircle)
                .ThenBy(g => g.Account.Degree)
                .ThenBy(g => g.Account.Type.Number)
                .ThenBy(g => g.Account.Number)
                .ToList();

        }

        public List<CompressedRowAccount> GetCompressed()
        {
            return _compressed;
        }

        public decimal GetCompressedCredit()
        {
            // Sums the credit-side amounts inside groups whose dominant side is debit, since
            // Compressed adds up the side opposite the dominant one.
            return _compressed.Where(c => c.AccountingSide == AccountingSide.Debit).Sum(c => c.Compressed);
        }

        public decimal GetCompressedDebit()
        {
            // Mirror of GetCompressedCredit: the debit-side amounts inside credit-dominant groups.
            return _compressed.Where(c => c.AccountingSide == AccountingSide.Credit).Sum(c => c.Compressed);
        }

        public decimal GetQuantityCompressedCredit()
        {
            // Same selection as GetCompressedCredit but sums row quantities instead of amounts.
            return _compressed.Where(c => c.AccountingSide == AccountingSide.Debit).Sum(c => c.QuantityCompressed);
        }

        public decimal GetQuantityCompressedDebit()
        {
            return _compressed.Where(c => c.AccountingSide == AccountingSide.Credit).Sum(c => c.QuantityCompressed);
        }
    }

    /// <summary>
    /// All entries of a group must share the given account and circle; the constructor's
    /// ArgumentsAre checks enforce this.
    /// </summary>
    public class CompressedRowAccount : IEnumerable<AccountingRowAccount>
    {
        private readonly IAccount _account;
        private readonly AccountingCircle _accountingCircle;
        private readonly List<AccountingRowAccount> _rowAccounts = new List<AccountingRowAccount>();

        public CompressedRowAccount(IAccount account, AccountingCircle accountingCircle, IEnumerable<AccountingRowAccount> rowAccounts)
        {
            Condition.ArgumentIsNotNull(account, "account");
            Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");
            Condition.ArgumentIsNotNull(rowAccounts, "rowAccounts");
            Condition.ArgumentsAre(rowAccounts, a => ((AccountingCircleRow)a.AccountingRow).AccountingCircle == accountingCircle, "rowAccounts");
            Condition.ArgumentsAre(rowAccounts, a => a.Account == account, "rowAccounts");

            _account = account;
            _accountingCircle = accountingCircle;
            _rowAccounts.AddRange(rowAccounts);
        }

        public IAccount Account
        {
            get { return _account; }
        }

        public AccountingCircle AccountingCircle
        {
            get { return _accountingCircle; }
        }

        public AccountingSide AccountingSide
        {
            // A group booked on only one side takes that side. Mixed groups take the side with the
            // larger sum, except that when every amount is negative the side with the more
            // negative sum wins. For example, debit -50 and credit -80 gives Credit.
            get
            {
                var debitAccountingRowAccounts = _rowAccounts.Where(a => a.Side == AccountingSide.Debit);
                var debitSum = debitAccountingRowAccounts.Sum(a => a.Amount);
                var creditAccountingRowAccounts = _rowAccounts.Where(a => a.Side == AccountingSide.Credit);
                var creditSum = creditAccountingRowAccounts.Sum(a => a.Amount);

                if (debitAccountingRowAccounts.Any() && creditAccountingRowAccounts.None())
                {
                    return AccountingSide.Debit;
                }

                if (debitAccountingRowAccounts.None() && creditAccountingRowAccounts.Any())
                {
                    return AccountingSide.Credit;
                }

                if (_rowAccounts.All(a => (a.Amount < 0)))
                {
                    if (debitSum > creditSum)
                    {
                        return AccountingSide.Credit;
                    }

                    if (debitSum < creditSum)
                    {
                        return AccountingSide.Debit;
                    }
                }

                if (debitSum > creditSum)
                {
                    return AccountingSide.Debit;
                }

                if (debitSum < creditSum)
                {
                    return AccountingSide.Credit;
                }

                // Reached when the sums are equal. First throws on an empty group, which a GroupBy
                // in the compressor never produces.
                return _rowAccounts.First().Side;
            }
        }

        public decimal Amount
        {
            get
            {
                var debitSum = _rowAccounts.Where(a => a.Side == AccountingSide.Debit).Sum(a => a.Amount);
                var creditSum = _rowAccounts.Where(a => a.Side == AccountingSide.Credit).Sum(a => a.Amount);
                // Dominant side minus the other side. Debit 100 and credit 30 gives Debit and 70;
                // debit -50 and credit -80 gives Credit and -80 - (-50) = -30.
                return this.AccountingSide == AccountingSide.Debit ? debitSum - creditSum : creditSum - debitSum;
            }
        }

        public decimal Compressed
        {
            get
            {
                var accountingSide = this.AccountingSide;
                // The amount that was offset against the dominant side, for example 30 in the
                // debit 100 and credit 30 case.
                return _rowAccounts.Where(c => c.Side != accountingSide).Sum(c => c.Amount);
            }
        }

        public string Journal
        {
            get { return _rowAccounts.Journal(); }
        }

        public decimal QuantityCompressed
        {
            get
            {
                var accountingSide = this.AccountingSide;
                // Sums the Quantity of the rows behind the offsetting entries, selected like
                // Compressed.
                return _rowAccounts.Where(c => c.Side != accountingSide).Sum(c => c.AccountingRow.Quantity);
            }
        }

        public decimal SideAmount
        {
            // Signs the net amount by side: a Credit group with Amount 40 yields -40.
            get { return this.AccountingSide == AccountingSide.Debit ? this.Amount : -Amount; }
        }

        public IEnumerator<AccountingRowAccount> GetEnumerator()
        {
            return _rowAccounts.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
