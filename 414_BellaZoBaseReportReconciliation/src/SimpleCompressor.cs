/*
 * Turns lists of accounting circle rows into reconciliation rows for a query. GetRows gets the
 * lists through the ReceiveAccountingRowLists delegate, runs each list through
 * CompressCleanAndGroup in parallel and flattens the results. For one list, Compress expands
 * double-degree accounts into side-tagged rows and drops offsetting pairs. It then nets away rows
 * of accounts the query does not find relevant with RemoveEqual and pairs the rest with
 * MatchEqual. Clean then removes rows outside the query's relevance and date range, and Group
 * merges duplicates. Compress, Clean and Group mutate the same list in that order.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaZo.Base.ReportReconciliation
{
    /// <summary>
    /// Keeps no state besides the delegate field; every helper is static and works only on the list
    /// and query passed in.
    /// </summary>
    public sealed class SimpleCompressor
    {
        /// <summary>
        /// Must be assigned before GetRows runs. Each inner list it returns is processed
        /// independently, so netting and matching never cross from one list to another.
        /// </summary>
        public Func<ReconciliationQuery, Task<List<List<AccountingCircleRow>>>> ReceiveAccountingRowLists;
        public Task<List<ReconciliationRow>> GetRows(ReconciliationQuery query)
        {
            Condition.ArgumentIsNotNull(query, nameof(query));
            // The delegate is invoked inside the started task and its Result is waited on there,
            // so exceptions from the delegate or the helpers surface through the returned task
            // rather than from GetRows itself.
            return Task<List<ReconciliationRow>>.Factory.StartNew(() =>
            {
                // AsParallel is used without AsOrdered, so the order of the combined output is not
                // tied to the order of the inner lists.
                var resu = ReceiveAccountingRowLists(query).Result
                    .AsParallel()
                    .SelectMany(rs => CompressCleanAndGroup(rs, query))
                    .ToList();
                return resu;
            });
        }
        /// <summary>
        /// Both this and AreNominalAccounts read Match.MainAccount, so they may only be called for
        /// rows with a non-null Match, as Clean guarantees.
        /// </summary>
        private static bool AreCompensationAccounts(ReconciliationQuery query, ReconciliationRow reconciliationRow)
        {
            return IsCompensationAccount(query, reconciliationRow)
                && IsMatchCompensationAccount(query, reconciliationRow);
        }
        private static bool AreNominalAccounts(ReconciliationQuery query, ReconciliationRow reconciliationRow)
        {
            return IsNominalAccount(query, reconciliationRow)
                && IsMatchNominalAccount(query, reconciliationRow);
        }
        /// <summary>
        /// Iterates a snapshot so rows can be removed from bag during the loop.
        /// </summary>
        private static void Clean(List<ReconciliationRow> bag, ReconciliationQuery query)
        {
            foreach (var reconciliationRow in bag.ToList())
            {
                if (!query.IsRelevant(reconciliationRow.MainAccount))
                {
                    bag.Remove(reconciliationRow);
                    continue;
                }
                if (!IsAccountingDateIn(reconciliationRow, query))
                {
                    bag.Remove(reconciliationRow);
                    continue;
                }
                // The null test must come first because the account checks dereference Match. A
                // row is dropped only when its match is also dated in the range and both main
                // accounts are compensation accounts or both are nominal. A compensation row
                // matched to a nominal one stays.
                if (reconciliationRow.Match != null && IsMatchingAccountingDateInQuery(reconciliationRow, query))
                {
                    if (AreCompensationAccounts(query, reconciliationRow) || AreNominalAccounts(query, reconciliationRow))
                    {
                        bag.Remove(reconciliationRow);
                    }
                }
            }
        }
        /// <summary>
        /// Copies every field the other methods read. The copy carries over the source's Match, so
        /// callers set Match on the original afterwards when it must differ.
        /// </summary>
        private static ReconciliationRow Clone(ReconciliationRow row)
        {
            return new ReconciliationRow
            {
                AccountingCircle = row.AccountingCircle,
                AccountingSide = row.AccountingSide,
                Amount = row.Amount,
                ContraAccount = row.ContraAccount,
                Match = row.Match,
                ContraOpenItem = row.ContraOpenItem,
                MainAccount = row.MainAccount
            };
        }
        private static List<ReconciliationRow> Compress(
            IEnumerable<AccountingCircleRow> accountingCircleRows,
            ReconciliationQuery query)
        {
            // One row per double-degree account of each circle row; rows with a zero amount are
            // dropped here, which later guarantees no row can pair with itself.
            var first = accountingCircleRows
                .SelectMany(c => c.GetAccountingRowAccounts().Where(a => a.AccountDegree == AccountDegree.Double)
                    .Select(a => ToOffsettingRow(c, a)))
                .Where(r => r.Amount != 0)
                .ToList();
            // Side-adjusted amounts through StepDown must cancel out, and this is checked again
            // after each removal and matching stage.
            Condition.IsTrue(first.Sum(r => r.AccountingSide.StepDown(r.Amount)) == 0);
            first = first.Where(r => r.MainAccount != r.ContraAccount).ToList();
            // Loops over a snapshot, skipping rows already removed as an earlier row's partner, so
            // each row is removed at most once.
            foreach (var row in first.ToList())
            {
                if (!first.Contains(row))
                {
                    continue;
                }
                // A partner shares main and contra account, falls in the same date bucket (before
                // Begin, within Begin..End, or after End) and offsets the row. Example: debit 100
                // on A/B pairs with credit 100 or debit -100 on A/B in the same bucket. Only the
                // first such partner is taken.
                var partner = first.FirstOrDefault(r =>
                    r.MainAccount == row.MainAccount
                    && r.ContraAccount == row.ContraAccount
                    && (r.AccountingCircle.AccountingDate < query.Begin
                    && row.AccountingCircle.AccountingDate < query.Begin
                    || (
                    r.AccountingCircle.AccountingDate.IsBetween(query.Begin, query.End)
                    && row.AccountingCircle.AccountingDate.IsBetween(query.Begin, query.End))
                    || r.AccountingCircle.AccountingDate > query.End
                    && row.AccountingCircle.AccountingDate > query.End)
                    && (
                    r.AccountingSide == row.AccountingSide
                    && r.Amount == -row.Amount
                    || r.AccountingSide != row.AccountingSide
                    && r.Amount == row.Amount));
                if (partner == null)
                {
                    continue;
                }
                first.Remove(row);
                first.Remove(partner);
            }
            // Nets rows whose main account the query does not find relevant, first for open-item
            // accounts and then per date bucket. Each call fixes one sign, so debits net only
            // against credits of the same sign and bucket.
            RemoveEqual(first, r => !query.IsRelevant(r.MainAccount) && r.MainAccount.UseOpenItems && r.Amount < 0);
            RemoveEqual(first, r => !query.IsRelevant(r.MainAccount) && r.MainAccount.UseOpenItems && r.Amount > 0);
            RemoveEqual(first, r => !query.IsRelevant(r.MainAccount) && r.AccountingCircle.AccountingDate < query.Begin && r.Amount < 0);
            RemoveEqual(first, r => !query.IsRelevant(r.MainAccount) && r.AccountingCircle.AccountingDate < query.Begin && r.Amount > 0);
            RemoveEqual(first, r => !query.IsRelevant(r.MainAccount) && r.AccountingCircle.AccountingDate.IsBetween(query.Begin, query.End) && r.Amount < 0);
            RemoveEqual(first, r => !query.IsRelevant(r.MainAccount) && r.AccountingCircle.AccountingDate.IsBetween(query.Begin, query.End) && r.Amount > 0);
            RemoveEqual(first, r => !query.IsRelevant(r.MainAccount) && r.AccountingCircle.AccountingDate > query.End && r.Amount < 0);
            RemoveEqual(first, r => !query.IsRelevant(r.MainAccount) && r.AccountingCircle.AccountingDate > query.End && r.Amount > 0);
            Condition.IsTrue(first.Sum(r => r.AccountingSide.StepDown(r.Amount)) == 0);
            // Pairs relevant rows first, then any rows still without a match, relevant or not.
            // Each call again fixes the sign, so the splitting in MatchEqual subtracts like
            // magnitudes.
            MatchEqual(first, r => query.IsRelevant(r.MainAccount) && r.Amount > 0);
            MatchEqual(first, r => query.IsRelevant(r.MainAccount) && r.Amount < 0);
            MatchEqual(first, r => r.Match == null && r.Amount > 0);
            MatchEqual(first, r => r.Match == null && r.Amount < 0);
            Condition.IsTrue(first.Sum(r => r.AccountingSide.StepDown(r.Amount)) == 0);
            return first;
        }
        /// <summary>
        /// Clean runs after matching, so a kept row can still reference, through Match, a row that
        /// Clean removed.
        /// </summary>
        private static IEnumerable<ReconciliationRow> CompressCleanAndGroup(
            IEnumerable<AccountingCircleRow> accountingCircles,
            ReconciliationQuery query)
        {
            var resu = Compress(accountingCircles, query);
            Clean(resu, query);
            Group(resu);
            return resu;
        }
        /// <summary>
        /// Rows that agree on side, circle, accounts, open item and on the same fields of their
        /// match fall into one group. For groups where AreMultiple holds, the members are replaced
        /// by one row appended at the end of the list. The groups are materialized into a list
        /// before the list is modified.
        /// </summary>
        private static void Group(List<ReconciliationRow> offsettingRows)
        {
            foreach (var group in offsettingRows
                .GroupBy(g => new
                {
                    g.AccountingSide,
                    g.AccountingCircle,
                    g.MainAccount,
                    g.ContraAccount,
                    g.ContraOpenItem,
                    MatchAccountingCircle = g.Match.GetIfNotNull(m => m.AccountingCircle),
                    MatchAccountingSide = g.Match.GetIfNotNull(m => m.AccountingSide),
                    MatchMainAccount = g.Match.GetIfNotNull(m => m.MainAccount),
                    MatchContraAccount = g.Match.GetIfNotNull(m => m.ContraAccount),
                    MatchContraOpenItem = g.Match.GetIfNotNull(m => m.ContraOpenItem)
                })
                .Where(rowGroup => rowGroup.AreMultiple()).ToList())
            {
                foreach (var rowGroupRow in group)
                {
                    offsettingRows.Remove(rowGroupRow);
                }
                // The amount is the sum of the members' amounts. A Match row is built only when
                // the key's match circle is set, with its amount summed from the members' matches,
                // and it does not point back to the merged row.
                offsettingRows.Add(new ReconciliationRow
                {
                    AccountingCircle = group.Key.AccountingCircle,
                    AccountingSide = group.Key.AccountingSide,
                    MainAccount = group.Key.MainAccount,
                    ContraAccount = group.Key.ContraAccount,
                    ContraOpenItem = group.Key.ContraOpenItem,
                    Amount = group.Sum(r => r.Amount),
                    Match = group.Key.MatchAccountingCircle != null
                        ? new ReconciliationRow
                        {
                            AccountingCircle = group.Key.MatchAccountingCircle,
                            AccountingSide = group.Key.MatchAccountingSide,
                            MainAccount = group.Key.MatchMainAccount,
                            ContraAccount = group.Key.MatchContraAccount,
                            ContraOpenItem = group.Key.MatchContraOpenItem,
                            Amount = group.Sum(r => r.Match.GetIfNotNull(m => m.Amount))
                        }
                        : null
                });
            }
        }
        /// <summary>
        /// Both bounds are passed to IsBetween, the same test Compress uses for its middle date
        /// bucket.
        /// </summary>
        private static bool IsAccountingDateIn(ReconciliationRow reconciliationRow, ReconciliationQuery query)
        {
            return reconciliationRow.AccountingCircle.AccountingDate.IsBetween(query.Begin, query.End);
        }
        private static bool IsMatchCompensationAccount(ReconciliationQuery query, ReconciliationRow reconciliationRow)
        {
            return query.CompensationAccounts.Contains(reconciliationRow.Match.MainAccount);
        }
        private static bool IsMatchNominalAccount(ReconciliationQuery query, ReconciliationRow reconciliationRow)
        {
            return query.NominalAccounts.Contains(reconciliationRow.Match.MainAccount);
        }
        private static bool IsMatchingAccountingDateInQuery(ReconciliationRow reconciliationRow, ReconciliationQuery query)
        {
            return reconciliationRow.Match != null
                && reconciliationRow.Match.AccountingCircle.AccountingDate.IsBetween(query.Begin, query.End);
        }
        private static bool IsCompensationAccount(ReconciliationQuery query, ReconciliationRow reconciliationRow)
        {
            return query.CompensationAccounts.Contains(reconciliationRow.MainAccount);
        }
        private static bool IsNominalAccount(ReconciliationQuery query, ReconciliationRow reconciliationRow)
        {
            return query.NominalAccounts.Contains(reconciliationRow.MainAccount);
        }
        /// <summary>
        /// The stacks are filled in ascending date order, so the latest debit and credit are popped
        /// first. Each popped pair is matched to each other. When amounts differ, the larger is cut
        /// down to the smaller and its remainder is pushed back to meet the next row from the other
        /// side. Leftovers on either side stay unmatched.
        /// </summary>
        private static void MatchEqual(List<ReconciliationRow> bag, Func<ReconciliationRow, bool> predicate)
        {
            var debitStack = new Stack<ReconciliationRow>(
                bag.Where(r => r.AccountingSide == AccountingSide.Debit)
                    .Where(predicate).OrderBy(r => r.AccountingCircle.AccountingDate));
            var creditStack = new Stack<ReconciliationRow>(
                bag.Where(r => r.AccountingSide == AccountingSide.Credit)
                    .Where(predicate).OrderBy(r => r.AccountingCircle.AccountingDate));
            while (debitStack.Any() && creditStack.Any())
            {
                var debit = debitStack.Pop();
                var credit = creditStack.Pop();
                // This test compares signed amounts, unlike RemoveEqual; the predicates fix the
                // sign in every call, so it agrees with the absolute comparisons below.
                if (debit.Amount == credit.Amount)
                {
                    debit.Match = credit;
                    credit.Match = debit;
                }
                else if (Math.Abs(debit.Amount) > Math.Abs(credit.Amount))
                {
                    // Example: debit 50 against credit 20 leaves the debit at 20 matched to the
                    // credit. A clone of 30 is added to bag and stacked, and it inherits the
                    // debit's earlier Match, which is null for an unmatched row.
                    var bal = Clone(debit);
                    bal.Amount -= credit.Amount;
                    debit.Amount = credit.Amount;
                    debit.Match = credit;
                    bag.Add(bal);
                    debitStack.Push(bal);
                    credit.Match = debit;
                }
                else if (Math.Abs(debit.Amount) < Math.Abs(credit.Amount))
                {
                    var bal = Clone(credit);
                    bal.Amount -= debit.Amount;
                    credit.Amount = debit.Amount;
                    credit.Match = debit;
                    bag.Add(bal);
                    creditStack.Push(bal);
                    debit.Match = credit;
                }
            }
        }
        /// <summary>
        /// Removes debit and credit rows that pass the predicate, netting them against each other
        /// with the same stack order and remainder splitting as MatchEqual. Example: debit 50
        /// against credit 20 removes both and adds a debit clone of 30. The equality test and the
        /// two splitting branches compare absolute values.
        /// </summary>
        private static void RemoveEqual(List<ReconciliationRow> bag, Func<ReconciliationRow, bool> predicate)
        {
            var debitStack = new Stack<ReconciliationRow>(
                bag.Where(r => r.AccountingSide == AccountingSide.Debit)
                    .Where(predicate).OrderBy(r => r.AccountingCircle.AccountingDate));
            var creditStack = new Stack<ReconciliationRow>(
                bag.Where(r => r.AccountingSide == AccountingSide.Credit)
                    .Where(predicate).OrderBy(r => r.AccountingCircle.AccountingDate));
            while (debitStack.Any() && creditStack.Any())
            {
                var debit = debitStack.Pop();
                var credit = creditStack.Pop();
                // Here both sides of a pair leave bag whatever their sizes, and only the remainder
                // clone stays.
                if (Math.Abs(debit.Amount) == Math.Abs(credit.Amount))
                {
                    bag.Remove(debit);
                    bag.Remove(credit);
                }
                else if (Math.Abs(debit.Amount) > Math.Abs(credit.Amount))
                {
                    var bal = Clone(debit);
                    // With the sign fixed by the predicate the subtraction yields the remainder
                    // also for negatives: debit -50 against credit -20 leaves -30.
                    bal.Amount -= credit.Amount;
                    bag.Remove(debit);
                    bag.Remove(credit);
                    bag.Add(bal);
                    debitStack.Push(bal);
                }
                else if (Math.Abs(debit.Amount) < Math.Abs(credit.Amount))
                {
                    var bal = Clone(credit);
                    bal.Amount -= debit.Amount;
                    bag.Remove(debit);
                    bag.Remove(credit);
                    bag.Add(bal);
                    creditStack.Push(bal);
                }
            }
        }
        /// <summary>
        /// SingleOrDefault yields null when no contra has open-item degree and throws when more
        /// than one does.
        /// </summary>
        private static ReconciliationRow ToOffsettingRow(AccountingCircleRow accountingCircle, AccountingRowAccount arg)
        {
            return new ReconciliationRow
            {
                AccountingCircle = accountingCircle.AccountingCircle,
                AccountingSide = arg.Side,
                Amount = arg.Amount,
                ContraAccount = arg.ContraAccount,
                ContraOpenItem = (IOpenItemAccount)arg.GetContras().Where(c => c.AccountDegree == AccountDegree.OpenItem).Select(r => r.Account).SingleOrDefault(),
                MainAccount = arg.MainAccount
            };
        }
    }
}
