/*
 * Turns account balances into opening-balance accounting circles. Each circle holds one row
 * between the configured balance account and the balance's main account, and uses the parameter's
 * dates, document type and creating user. GetAccountingCircles walks the balances in order. In
 * change-only mode it looks up the last stored tag that matches the current export settings, and
 * when the balance differs from that tag it emits a reversal of the tag followed by a fresh
 * circle. Without a matching tag, or with complete output, only non-zero balances produce a
 * circle. The parameter object is held for the builder's lifetime and read on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public class AccountingCircleBuilderOpeningBalances
    {
        readonly AccountingCircleBuilderOpeningBalancesParameter _parameter;

        public AccountingCircleBuilderOpeningBalances(AccountingCircleBuilderOpeningBalancesParameter parameter)
        {
            Condition.ArgumentIsNotNull(parameter, nameof(parameter));
            Condition.ArgumentIsNotNull(parameter.AccountBalances, "parameter.AccountOpeningBalances");
            _parameter = parameter;
        }

        public IEnumerable<AccountingCircle> GetAccountingCircles(FullBalance[] balances)
        {
            Condition.ArgumentIsNotNull(balances, nameof(balances));
            // Every balance account is later cast to IMainAccount with "as", and this check keeps
            // those casts from yielding null.
            Condition.ArgumentIs(balances, bs => bs.All(b => b.Account is IMainAccount), "! balances.All(b => b.Account is IMainAccount)");

            List<AccountingCircle> result = new List<AccountingCircle>();

            foreach (FullBalance balance in balances)
            {
                // This lookup runs for each balance in either mode, so TaggedBalances is
                // dereferenced even when complete output is requested.
                BalanceTag tag = GetLastRelevantTag(balance.Account as IMainAccount);
                if (_parameter.OnlyOutputChanges && tag != null)
                {
                    // A zero balance still produces a cancellation and a new zero-amount circle
                    // here when its tag holds a non-zero amount, unlike the branch below.
                    if (IsDifferent(balance, tag))
                    {
                        // The reversal of the old tag is added before its replacement, so the two
                        // stay adjacent and in that order in the result.
                        result.Add(GetAccountingCircleForCancelation(tag));
                        result.Add(GetAccountingCircle(balance));
                    }
                }
                else
                {
                    if (balance.Aggregate != 0)
                        result.Add(GetAccountingCircle(balance));
                }
            }

            return result;
        }

        private void AddAccountingCircleRow(AccountingCircle accountingCircle, FullBalance balance)
        {
            AccountingSide accountingSide = AccountingSide.Debit;
            // The sign selects the side and the amount is stored unsigned: -120 becomes Credit
            // 120, and 0 stays Debit 0.
            if (balance.Aggregate < 0)
                accountingSide = AccountingSide.Credit;
            accountingCircle.Add(accountingSide,
                                 _parameter.AccountBalances,
                                 balance.Account as IMainAccount,
                                 Math.Abs(balance.Aggregate));
        }

        private void AddAccountingCircleRow(AccountingCircle accountingCircle, BalanceTag tag)
        {
            AccountingSide accountingSide = tag.AccountingSide;
            // The stored row is reversed by keeping its side and both accounts but negating the
            // amount, so Debit 80 becomes Debit -80.
            accountingCircle.Add(accountingSide,
                                 tag.BellaZoAccount,
                                 tag.BellaZoAccountContra,
                                 -1 * tag.Amount);
        }

        AccountingCircle GetAccountingCircle(FullBalance balance)
        {
            AccountingCircle result = new AccountingCircle(_parameter.DefaultAccountingUnit,
                                                           _parameter.Assessment,
                                                           _parameter.DocumentType,
                                                           _parameter.UserCreation);
            result.Add(GetAccountingCircleData());
            AddAccountingCircleRow(result, balance);

            return result;
        }

        AccountingCircleData GetAccountingCircleData(BalanceTag tag)
        {
            return new AccountingCircleData(_parameter.AccountingDate,
                                            _parameter.AccountingDate,
                                            tag.DocumentNumber,
                                            "Storno, " + _parameter.BookingText,
                                            string.Empty,
                                            _parameter.UserCreation);
        }

        AccountingCircleData GetAccountingCircleData()
        {
            return new AccountingCircleData(_parameter.AccountingDate,
                                            _parameter.AccountingDate,
                                            _parameter.DocumentNumber,
                                            _parameter.BookingText,
                                            string.Empty,
                                            _parameter.UserCreation);
        }

        /// <summary>
        /// Builds the reversal circle for a previously exported tag. It has no assessment, takes
        /// its data from the tag's document number with a "Storno, " booking text, holds the
        /// negated row, and has IdCanceled set to int.MaxValue.
        /// </summary>
        AccountingCircle GetAccountingCircleForCancelation(BalanceTag tag)
        {
            AccountingCircle result = new AccountingCircle(_parameter.DefaultAccountingUnit,
                                                           null,
                                                           _parameter.DocumentType,
                                                           _parameter.UserCreation);
            result.Add(GetAccountingCircleData(tag));
            AddAccountingCircleRow(result, tag);
            result.IdCanceled = int.MaxValue;

            return result;
        }

        BalanceTag GetLastRelevantTag(IMainAccount account)
        {
            if (! _parameter.TaggedBalances.ContainsKey(account))
                return null;

            // Takes the last tag in the account's list that Match accepts, so list order decides
            // which export counts. Returns null when the account has no list or no tag matches.
            return _parameter.TaggedBalances[account].LastOrDefault(Match);
        }

        bool IsDifferent(FullBalance balance, BalanceTag tag)
        {
            // Worked cases: aggregate 50 against tag 40 differs by amount; aggregate -50 against
            // Debit 50 counts as equal; aggregate 50 against Debit 50 differs by side; aggregate 0
            // against tag 0 counts as equal.
            if (Math.Abs(balance.Aggregate) != tag.Amount)
                return true;

            if (balance.Aggregate > 0 && tag.AccountingSide == AccountingSide.Debit)
                return true;

            if (balance.Aggregate < 0 && tag.AccountingSide == AccountingSide.Credit)
                return true;

            return false;
        }

        bool Match(BalanceTag tag)
        {
            // The non-short-circuit & means every comparison, including both mapping lookups, runs
            // for every tag. A tag matches only if its assessment, contra account and balance date
            // equal the parameter's. Both of its stored DATEV accounts must also equal the ones
            // now mapped for the tag's account and for the balance account.
            return
                tag.Assessment == _parameter.Assessment &
                tag.BellaZoAccountContra == _parameter.AccountBalances &
                tag.BalanceDate == _parameter.BalanceDate &
                tag.DatevAccount == _parameter.GetAccountMapping(tag.BellaZoAccount).GetIfNotNull(m => m.AccountDatev) &
                tag.DatevAccountContra == _parameter.GetAccountMapping(_parameter.AccountBalances).GetIfNotNull(m => m.AccountDatev);
        }
    }
}
