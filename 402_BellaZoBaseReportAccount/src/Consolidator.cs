/*
 * Consolidates a main account's balance with its open-item accounts and lists the row accounts of
 * the attached accounting circles. GetRowAccounts first runs Prepare. Prepare asks the
 * ReceiveSimpleBalances delegate for the simple balances of the account's open-item type. It
 * treats those that sum to zero as solved and fetches their full balances through
 * ReceiveFullBalances. Those full balances are subtracted from the shared _balance, so GetBalance
 * reflects them only after GetRowAccounts has run. Both delegates and the circles passed to
 * AddRange must be set before GetRowAccounts is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportAccount
{
    ///<summary>Used for consolidating open-item balances and their open-item accounts in a <see cref="FullBalance"/> object</summary>
    public partial class Consolidator
    {
        private readonly IMainAccount _account;
        private readonly FullBalance _balance;
        private readonly List<AccountingCircle> _accountingCircles = new List<AccountingCircle>();
        private readonly List<FullBalance> _openItemFullBalances = new List<FullBalance>();
        private readonly List<SimpleBalance> _openItemSimpleBalances = new List<SimpleBalance>();

        public Consolidator(IMainAccount account, FullBalance balance)
        {
            Condition.ArgumentIsNotNull(account, nameof(account));
            Condition.ArgumentIsNotNull(balance, nameof(balance));
            _account = account;
            _balance = balance;
        }

        /// <summary>
        /// Must be assigned before GetRowAccounts; Prepare calls it only when at least one solved
        /// open item exists.
        /// </summary>
        public Func<QueryByDateFieldParameter[], FullBalanceResult> ReceiveFullBalances;

        /// <summary>
        /// Must be assigned before GetRowAccounts, because Prepare always calls it with one
        /// parameter.
        /// </summary>
        public Func<QueryByDateParameter[], SimpleBalanceResult> ReceiveSimpleBalances;

        public void AddRange(IEnumerable<AccountingCircle> accountingCircles) => _accountingCircles.AddRange(accountingCircles);

        public FullBalance GetBalance() => _balance;

        public IEnumerable<AccountingRowAccount> GetRowAccounts()
        {
            // Prepare must run first, since it fills the open-item lists and adjusts _balance.
            Prepare();
            return GetOrderedAccountingCircles()
                .SelectMany(c => c.GetAccountingRowAccounts(_account)
                    .Where(ResistsConsolidation).OrderById())
                .ToList();
        }

        /// <summary>Adds simple balances from open-item accounts that can be solved out by a postsolution</summary>
        private void AddOpenItemBalances(IEnumerable<SimpleBalance> balances) => _openItemSimpleBalances.AddRange(balances);

        private void AddOpenItemBalances(IEnumerable<FullBalance> balances)
        {
            _openItemFullBalances.AddRange(balances);
            // Every full balance received is also taken out of _balance, so the consolidated
            // balance leaves out solved open items.
            SubtractIgnorableBalances(balances);
        }

        private QueryByDateParameter GetOpSimpleQueryParameter() // Op = Open Item
        {
            var parameter = new QueryByDateParameter(_account.MandatoryClient)
            {
                Assessment = _balance.Assessment,
                TransactionData = _balance.TransactionData
            };
            // Single throws unless exactly one available type in the account type's set is an
            // open-item type.
            parameter.Add(new AccountFilter(
                _account.Type
                    .GetSet()
                    .Available()
                    .Single(t => t.IsOpenItemType()),
                includeNullAccount: false));
            // Limits the query to open items belonging to this main account.
            parameter.Add(new AccountFilter(_account));
            return parameter;
        }

        /// <summary>
        /// Circles sharing an accounting date are ordered by Id, e.g. two circles dated the same
        /// day with Ids 7 and 3 yield 3 first.
        /// </summary>
        private IEnumerable<AccountingCircle> GetOrderedAccountingCircles() =>
            _accountingCircles
                .OrderBy(c => c.AccountingDate)
                .ThenBy(c => c.Id);

        private QueryByDateFieldParameter GetSolvedOpQueryParameter() // Op = Open Item
        {
            var openItems = GetSolvedOpenItems();
            // A null result tells Prepare to skip the full-balance query.
            if (!openItems.Any())
                return null;
            var parameter = new QueryByDateFieldParameter(
                _account.MandatoryClient,
                _balance.Assessment,
                _balance.TransactionData,
                _balance.BeginProgression,
                _balance.EndProgression);
            parameter.Add(new AccountFilter(openItems));
            return parameter;
        }

        /// <summary>
        /// An open item counts as solved when its simple balance is exactly zero; the cast throws
        /// if a balance's account is not an IOpenItemAccount.
        /// </summary>
        private IEnumerable<IOpenItemAccount> GetSolvedOpenItems() =>
            _openItemSimpleBalances
                .Where(b => b.Amount == decimal.Zero)
                .Select(b => (IOpenItemAccount)b.Account)
                .ToList();

        /// <summary>
        /// The complement of GetSolvedOpenItems: balances with a nonzero amount.
        /// </summary>
        private IEnumerable<IOpenItemAccount> GetUnsolvedOpenItems() =>
            _openItemSimpleBalances
                .Where(b => b.Amount != decimal.Zero)
                .Select(b => (IOpenItemAccount)b.Account)
                .ToList();

        private void Prepare()
        {
            QueryByDateParameter parameter = GetOpSimpleQueryParameter();
            AddOpenItemBalances(ReceiveSimpleBalances(new[] { parameter }));
            QueryByDateFieldParameter subparameter = GetSolvedOpQueryParameter();
            // Skips the full-balance request when no open item is solved.
            if (subparameter is not null)
                AddOpenItemBalances(ReceiveFullBalances(new[] { subparameter }));
        }

        /// <param name="ignorableBalances">The balances to subtract from <see cref="_balance"/></param>
        private void SubtractIgnorableBalances(IEnumerable<FullBalance> ignorableBalances)
        {
            // Calls Substract once per balance, in the order the caller supplied.
            foreach (FullBalance b in ignorableBalances)
                _balance.Substract(b);
        }
    }
}
