/*
 * Collects amounts per split main account for a date range and returns one SplitValidation per
 * account that has any. GetSplitValidations stores its arguments in fields and loads real-data
 * accounting circles for the split accounts over all dates through ReceiveAccountingCircles.
 * Demand amounts come from split rows in circles dated in the range. Clean amounts come from split
 * rows whose contra open item was settled in the range, checked through ReceiveSimpleBalances.
 * Both delegates must be assigned before the call, and the per-call fields are guarded by one
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Base.ValidateSplits
{
    public sealed class AccountingCircleSplitValidator
    {
        /// <summary>
        /// Serializes whole runs, because every call overwrites the shared fields below and the
        /// helper methods read them.
        /// </summary>
        private readonly object _lock = new object();
        
        /// <summary>
        /// Invoked without a null check, so calling GetSplitValidations while either delegate is
        /// unset throws NullReferenceException once it is reached.
        /// </summary>
        public Func<QueryByDateFieldParameter[], AccountingCircleResult> ReceiveAccountingCircles;
        public Func<QueryByDateParameter[], SimpleBalanceResult> ReceiveSimpleBalances;

        private IAccountingUnit _defaultAccountingUnit;
        private Assessment _assessment;
        private DateTime _begin;
        private DateTime _end;
        private IMandatoryClient _mandatoryClient;
        /// <summary>
        /// Holds one entry per split account, created the first time a demand or clean row for that
        /// account appears.
        /// </summary>
        private Dictionary<IAccount, SplitValidation> _validations;


        public List<SplitValidation> GetSplitValidations(
            IMandatoryClient mandatoryClient,
            Assessment assessment,
            IAccountingUnit defaultAccountingUnit,
            DateTime begin,
            DateTime end)
        {
            lock (_lock)
            {
                _defaultAccountingUnit = defaultAccountingUnit;
                _mandatoryClient = mandatoryClient;
                _assessment = assessment;
                _begin = begin;
                _end = end;
                // A new dictionary on each call keeps results from one run out of the next.
                _validations = new Dictionary<IAccount, SplitValidation>();

                var accountingCircles = GetAccountingCirclesWithSplitAccounts().ToList();

                // With no circles there are no split rows, so the empty result returns before
                // ReceiveSimpleBalances is ever invoked.
                if (accountingCircles.None())
                {
                    return new List<SplitValidation>();
                }

                // Demand runs before clean, and both add into the same _validations entries.
                CreateDemandValues(accountingCircles);
                CreateCleanValues(accountingCircles);

                return _validations.Values.ToList();
            }
        }

        private void AddCleanValue(AccountingRowAccount splitRowAccount)
        {
            // A row without a source contributes only its side amount, while a row with a source
            // is handed over whole.
            if (splitRowAccount.Source == null)
            {
                _validations[splitRowAccount.Account].AddClean(splitRowAccount.SideAmount);
            }
            else
            {
                _validations[splitRowAccount.Account].AddClean(splitRowAccount);
            }
        }

        private void AddDemandValue(AccountingRowAccount splitRowAccount)
        {
            if (splitRowAccount.Source == null)
            {
                _validations[splitRowAccount.Account].AddDemand(splitRowAccount.SideAmount);
            }
            else
            {
                _validations[splitRowAccount.Account].AddDemand(splitRowAccount);
            }
        }

        private void CreateCleanValues(
            IEnumerable<AccountingCircle> accountingCircles)
        {
            foreach (var splitRowAccount in GetSplitRowAccountsCleanInPeriod(accountingCircles))
            {
                // The cast holds because GetSplitRowAccounts yields only rows whose account is an
                // IMainAccount with Split set.
                CreateSplitValidationIfNotExists((IMainAccount)splitRowAccount.Account);
                AddCleanValue(splitRowAccount);
            }
        }

        private void CreateDemandValues(
            IEnumerable<AccountingCircle> accountingCircles)
        {
            foreach (var splitRowAccount in GetSplitRowAccountsDemandInPeriod(accountingCircles))
            {
                CreateSplitValidationIfNotExists((IMainAccount)splitRowAccount.Account);
                AddDemandValue(splitRowAccount);
            }
        }

        private void CreateSplitValidationIfNotExists(IMainAccount splitAccount)
        {
            if (_validations.ContainsKey(splitAccount) == false)
            {
                var validation = new SplitValidation(splitAccount, _defaultAccountingUnit)
                {
                    Begin = _begin,
                    End = _end
                };
                _validations.Add(splitAccount, validation);
            }
        }

        private AccountingCircle GetAccountingCircle(AccountingRowAccount rowAccount)
        {
            // Expects every row to be an AccountingCircleRow, and any other row type throws
            // InvalidCastException here.
            return ((AccountingCircleRow)rowAccount.AccountingRow).AccountingCircle;
        }

        private IEnumerable<AccountingCircle> GetAccountingCircles(IEnumerable<IMainAccount> splitAccounts)
        {
            if (splitAccounts.None())
            {
                return Array.Empty<AccountingCircle>();
            }

            // The full date range loads circles booked before the period too, since their open
            // items may still be settled inside it.
            var parameters = QueryByDateFieldParameter
                .Create(_mandatoryClient, _assessment, TransactionDataEnum.RealData, DateTime.MinValue, DateTime.MaxValue, splitAccounts);

            return ReceiveAccountingCircles.Invoke(parameters.ToArray());
        }

        private IEnumerable<AccountingCircle> GetAccountingCirclesInPeriod(
            IEnumerable<AccountingCircle> accountingCircles)
        {
            return accountingCircles.Where(c => c.AccountingDate.IsBetween(_begin, _end));
        }

        private IEnumerable<AccountingCircle> GetAccountingCirclesWithSplitAccounts()
        {
            return GetAccountingCircles(GetSplitAccounts());
        }

        private static IOpenItemAccount GetContraOpenItem(AccountingRowAccount rowAccount)
        {
            // A null result marks the row as having no open item, and such rows are judged clean
            // by their circle date alone.
            if (rowAccount.ContraAccount.UseOpenItems == false)
            {
                return null;
            }

            var contraAccounts = rowAccount.GetContras().Select(c => c.Account);

            // SingleOrDefault returns null when no contra is an open item account and throws when
            // more than one is.
            return contraAccounts.OfType<IOpenItemAccount>().SingleOrDefault();
        }

        private IEnumerable<SimpleBalance> GetOpenItemBalances(IEnumerable<IOpenItemAccount> openItems)
        {
            var parameters = new List<QueryByDateParameter>();

            // One query is built per open item type, so three open items of two types produce two
            // parameters, each filtering that type's accounts.
            foreach (var openItem in openItems.GroupBy(a => a.Type))
            {
                var parameter = new QueryByDateParameter(_mandatoryClient);
                parameter.Add(new AccountFilter(openItem));
                parameters.Add(parameter);
            }

            return ReceiveSimpleBalances.Invoke(parameters.ToArray()).ToList();
        }

        private static Dictionary<AccountingRowAccount, IOpenItemAccount> GetOpenItemDictionary(
            IEnumerable<AccountingCircle> accountingCircles)
        {
            // ToDictionary throws if the same row account occurs twice.
            return GetSplitRowAccounts(accountingCircles)
                .ToDictionary(
                    rowAccount => rowAccount,
                    GetContraOpenItem);
        }

        private IEnumerable<IMainAccount> GetSplitAccounts()
        {
            return _mandatoryClient.GetAvailableMainAccounts().Where(a => a.Split).ToList();
        }

        private static IEnumerable<AccountingRowAccount> GetSplitRowAccounts(
            IEnumerable<AccountingCircle> accountingCircles)
        {
            return accountingCircles
                .SelectMany(c => c.GetAccountingRowAccounts().Where(a => a.Account is IMainAccount && ((IMainAccount)a.Account).Split));
        }

        private IEnumerable<AccountingRowAccount> GetSplitRowAccountsCleanInPeriod(
            IEnumerable<AccountingCircle> accountingCircles)
        {
            var openItemDictionary = GetOpenItemDictionary(accountingCircles);

            // Distinct lets a shared open item be queried once, and nulls are dropped because they
            // need no balance.
            var openItems = openItemDictionary.Values.Distinct().Where(a => a != null).ToList();

            // A balance counts as clean only when it is zero and its last change falls within the
            // period.
            var balances = (openItems.Any() ? GetOpenItemBalances(openItems).ToList() : new List<SimpleBalance>())
                .Where(balance => balance.Amount == 0 && balance.LastChange.IsBetween(_begin, _end));

            var cleanOpenItems = balances.Select(balance => balance.Account).Cast<IOpenItemAccount>();

            // For example, a circle dated before the period whose contra open item reached zero
            // inside it is clean here, even though it produced no demand.
            return openItemDictionary
                .Where(p => (p.Value == null && GetAccountingCircle(p.Key).AccountingDate.IsBetween(_begin, _end))
                            || cleanOpenItems.Contains(p.Value))
                .Select(p => p.Key);
        }

        private IEnumerable<AccountingRowAccount> GetSplitRowAccountsDemandInPeriod(
            IEnumerable<AccountingCircle> accountingCircles)
        {
            // Demand counts only split rows from circles whose accounting date lies within the
            // period.
            return GetSplitRowAccounts(GetAccountingCirclesInPeriod(accountingCircles));
        }
    }
}
