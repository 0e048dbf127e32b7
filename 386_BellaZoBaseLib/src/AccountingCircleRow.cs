/*
 * One debit/credit pair inside an AccountingCircle. Its dates and cancellation data are read from
 * the owning circle. Books and GetFullBalances check the row against account filters: filters are
 * grouped by main account type, and Match tests one side of the row against one group.
 * GetFullBalances produces FullBalance objects, either per account when no filter is given or per
 * matching filter constellation otherwise. GetSimpleBalances reduces those to progression
 * balances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Repräsentiert eine einzelne Konto-Gegenkontobuchung mit genau einer Soll- und einer Haben-Komponente innerhalb einer Buchung (<see cref="AccountingCircle"/>)
    /// </summary>
    [DebuggerDisplay("{DebitAccount} ./. {CreditAccount} {Amount}")]
    public class AccountingCircleRow : AccountingRow
    {
        /// <summary>
        /// Leaves AccountingCircle null, so the delegating properties below throw until it is set.
        /// </summary>
        [Obsolete]
        public AccountingCircleRow()
        {}

        public AccountingCircleRow(AccountingCircle accountingCircle, decimal amount, IAccountingUnit accountingUnit, decimal quantity) : base(amount, accountingUnit, quantity)
        {
            AccountingCircle = accountingCircle;
        }

        /// <summary>
        /// Must be set before AccountingDate, DocumentDate or the cancellation properties are read,
        /// since they all read through it.
        /// </summary>
        public AccountingCircle AccountingCircle { get; set; }

        public DateTime AccountingDate
        {
            get { return AccountingCircle.AccountingDate; }
        }

        public DateTime DocumentDate
        {
            get { return AccountingCircle.DocumentDate; }
        }

        public int? IdCancelation
        {
            get { return AccountingCircle.IdCancelation; }
        }

        public bool IsCancelation
        {
            get { return AccountingCircle.IsCancelation; }
        }

        public int Journal { get; set; }

        /// <summary>
        /// Splits the filters into two groups. The first filter opens the inclusive group, and
        /// later filters join it if they have the same Main and an AccountType not already in it
        /// (compared by reference). The first filter that does not fit opens the exclusive group,
        /// filled by the same rule. Any further misfit makes the row not book. Example: filters A1,
        /// A2 (Main X) and B1 (Main Y) give inclusive {A1, A2} and exclusive {B1}. An empty array
        /// leaves both groups empty, and Match then returns an empty, non-null list, so the result
        /// is true.
        /// </summary>
        public bool Books(AccountFilter[] accountFilters)
        {
            var inclusiveAccountFilters = new List<AccountFilter>();
            var exclusiveAccountFilters = new List<AccountFilter>();

            foreach (var parameter in accountFilters) {
                if (!inclusiveAccountFilters.Any())
                {
                    inclusiveAccountFilters.Add(parameter);
                }
                else if (
                    parameter.AccountType.Main == inclusiveAccountFilters.First().AccountType.Main &&
                    inclusiveAccountFilters.All(p => !ReferenceEquals(p.AccountType, parameter.AccountType)))
                {
                    inclusiveAccountFilters.Add(parameter);
                }
                else if (!exclusiveAccountFilters.Any())
                {
                    exclusiveAccountFilters.Add(parameter);
                }
                else if (
                    parameter.AccountType.Main == exclusiveAccountFilters.First().AccountType.Main &&
                    exclusiveAccountFilters.All(p => !ReferenceEquals(p.AccountType, parameter.AccountType)))
                {
                    exclusiveAccountFilters.Add(parameter);
                }
                else
                {
                    return false;
                }
            }

            // The row books if one side matches the inclusive group and the opposite side matches
            // the exclusive group. An empty exclusive group means the opposite side is not
            // checked.
            if (Match(AccountingSide.Debit, inclusiveAccountFilters, null) != null)
            {
                if (!exclusiveAccountFilters.Any() || Match(AccountingSide.Credit, exclusiveAccountFilters, null) != null)
                    return true;
            }

            // The same test with the sides swapped, so the order of the filter groups does not fix
            // which side is debit.
            if (Match(AccountingSide.Credit, inclusiveAccountFilters, null) != null)
            {
                if (!exclusiveAccountFilters.Any() || Match(AccountingSide.Debit, exclusiveAccountFilters, null) != null)
                    return true;
            }

            return false;
        }

        public IEnumerable<FullBalance> GetFullBalances(QueryByDateParameter query)
        {
            return GetFullBalances(query, AccountingCircle.AccountingDate);
        }

        /// <summary>
        /// Without filters, one FullBalance is made per distinct account over both sides. Each
        /// occurrence adds the row's Amount on its side, so an account on both sides gets one debit
        /// and one credit entry.
        /// </summary>
        public IEnumerable<FullBalance> GetFullBalances(QueryByDateParameter query, DateTime accountingDate)
        {
            var result = new List<FullBalance>();

            if (!query.GetAccountFilter().Any())
            {
                foreach (var group in GetAccountingRowAccounts().GroupBy(a => a.Account))
                {
                    var fullBalance = new FullBalance(
                        AccountingCircle.DefaultAccountingUnit, 
                        query.Assessment, 
                        query.Begin, 
                        query.End, 
                        group.Key,
                        query.TransactionData);

                    foreach (var accountingRowAccount in group)
                    {
                        fullBalance.Add(accountingDate, accountingRowAccount.Side, Amount, AccountingUnit,
                                        Quantity);
                    }

                    result.Add(fullBalance);
                }

                return result;
            }
            
            // GroupBy keeps first-appearance order, so groups.First() is the main type of the
            // earliest inclusive filter.
            var groups = query.GetInclusiveAccountFilter().GroupBy(p => p.AccountType.Main).ToArray();
            var exclusiveAccountFilter = query.GetExclusiveAccountFilter().ToArray();

            if (groups.Length > 2)
            {
                throw new InvalidOperationException("Eine Buchungszeile bucht genau zwei Hauptkonten.");
            }

            // With one group, debit and credit are checked separately, so a row whose two sides
            // both have that main type can yield two balances.
            if (groups.IsSingle())
            {
                if (DebitAccount.Type == groups.First().Key)
                {
                    var accountOption = Match(AccountingSide.Debit, groups.First(), exclusiveAccountFilter);

                    if (accountOption != null)
                    {
                        var fullBalance = new FullBalance(
                            AccountingCircle.DefaultAccountingUnit,
                            query.Assessment,
                            query.Begin,
                            query.End,
                            accountOption.ToList(),
                            query.TransactionData);
                        
                        fullBalance.Add(accountingDate, AccountingSide.Debit, Amount, AccountingUnit, Quantity);
                        
                        result.Add(fullBalance);
                    }
                }

                if (CreditAccount.Type == groups.First().Key)
                {
                    var accountOption = Match(AccountingSide.Credit, groups.First(), exclusiveAccountFilter);

                    if (accountOption != null)
                    {
                        var fullBalance = new FullBalance(
                            AccountingCircle.DefaultAccountingUnit,
                            query.Assessment,
                            query.Begin,
                            query.End,
                            accountOption.ToList(),
                            query.TransactionData);

                        fullBalance.Add(accountingDate, AccountingSide.Credit, Amount, AccountingUnit, Quantity);

                        result.Add(fullBalance);
                    }
                }
            }
            else if (groups.Length == 2)
            {
                // The debit must match the first group and the credit the last. Both option lists
                // are concatenated into one balance, which records the amount on the debit side.
                if (DebitAccount.Type == groups.First().Key && CreditAccount.Type == groups.Last().Key)
                {
                    var debitAccountOptions = Match(AccountingSide.Debit, groups.First(), exclusiveAccountFilter);
                    var creditAccountOptions = Match(AccountingSide.Credit, groups.Last(), exclusiveAccountFilter);

                    if (debitAccountOptions != null && creditAccountOptions != null)
                    {
                        var fullBalance = new FullBalance(
                            AccountingCircle.DefaultAccountingUnit,
                            query.Assessment,
                            query.Begin,
                            query.End,
                            debitAccountOptions.Concat(creditAccountOptions).ToList(),
                            query.TransactionData);

                        fullBalance.Add(accountingDate, AccountingSide.Debit, Amount, AccountingUnit, Quantity);

                        result.Add(fullBalance);
                    }
                }

                // The mirrored case records the amount on the credit side. Here
                // debitAccountOptions holds the credit-side matches and creditAccountOptions the
                // debit-side matches.
                if (CreditAccount.Type == groups.First().Key && DebitAccount.Type == groups.Last().Key)
                {
                    var debitAccountOptions = Match(AccountingSide.Credit, groups.First(), exclusiveAccountFilter);
                    var creditAccountOptions = Match(AccountingSide.Debit, groups.Last(), exclusiveAccountFilter);

                    if (debitAccountOptions != null && creditAccountOptions != null)
                    {
                        var fullBalance = new FullBalance(
                            AccountingCircle.DefaultAccountingUnit,
                            query.Assessment,
                            query.Begin,
                            query.End,
                            debitAccountOptions.Concat(creditAccountOptions).ToList(),
                            query.TransactionData);

                        fullBalance.Add(accountingDate, AccountingSide.Credit, Amount, AccountingUnit, Quantity);

                        result.Add(fullBalance);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Balances whose progression balance is null are dropped.
        /// </summary>
        public IEnumerable<SimpleBalance> GetSimpleBalances(QueryByDateParameter query, DateTime accountingDate)
        {
            return
                GetFullBalances(query, accountingDate)
                    .Select(b => b.GetProgressionBalance())
                    .WhereNotNull();
        }

        public IEnumerable<SimpleBalance> GetSimpleBalances(QueryByDateParameter query)
        {
            return GetSimpleBalances(query, AccountingCircle.AccountingDate);
        }

        /// <summary>
        /// Returns null if any account on either side matches an exclusion filter. Otherwise it
        /// returns one AccountOption per inclusive filter, in filter order, or null as soon as one
        /// filter fails. An empty inclusive sequence returns an empty list, which callers treat as
        /// a match.
        /// </summary>
        private IEnumerable<AccountOption> Match(AccountingSide accountingSide,
                                                 IEnumerable<AccountFilter> inklusiveAccountFilters,
                                                 AccountFilter[] exclusiveAccountFilter = null)
        {
            var result = new List<AccountOption>();

            exclusiveAccountFilter = exclusiveAccountFilter ?? new AccountFilter[0];

            if (GetAccountingRowAccounts().Any(a => exclusiveAccountFilter.Any(af => af.Match(a.Account))))
                return null;

            var lineSide = GetAccountingRowAccountsBySide(accountingSide).ToList();

            foreach (var parameter in inklusiveAccountFilters)
            {
                // Matches by AccountType reference. SingleOrDefault throws if two accounts on this
                // side share the type.
                var lineAccount = lineSide.SingleOrDefault(r => ReferenceEquals(r.AccountType, parameter.AccountType));

                // A missing account is acceptable only with IncludeNullAccount, and yields an
                // option holding just the type. A missing account without that flag falls to the
                // else branch and returns null.
                if (lineAccount == null && parameter.IncludeNullAccount)
                {
                    result.Add(new AccountOption(parameter.AccountType));
                }
                else
                {
                    // A present account passes if the filter is not limited to specific accounts,
                    // or if its account list contains this account.
                    if (lineAccount != null && (!parameter.IsLimitedToAccounts || parameter.GetAccounts().Contains(lineAccount.Account)))
                    {
                        result.Add(new AccountOption(lineAccount.Account));
                        continue;
                    }
                    return null;
                }
            }

            return result;
        }
    }
}
