/*
 * Builds ZM rows from the accounting rows of the circles that fall into the Begin to End period.
 * Circles, ZM links and account-to-contact mappings are added first. GetSubtotals then keeps the
 * rows credited to a linked percent account and groups them by credit and debit account. It emits
 * one row per pair, carrying the debit account's number and name, the summed source amounts, the
 * contact's tax id and its first two letters in upper case, and an Art code of 0, 1 or 2.
 */
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BellaZo.Finanzamt.Lib
{
    public sealed class ZmGenerator
    {
        public DateTime Begin = DateTime.MinValue;

        public DateTime End = DateTime.MaxValue;

        /// <summary>
        /// Circles go into a list with no duplicate check, unlike the contact mappings.
        /// </summary>
        public void Add(AccountingCircle accountingCircle)
        {
            _accountingCircles.Add(accountingCircle);
        }

        public void AddRange(IEnumerable<ZMLink> links)
        {
            _zmLinks.AddRange(links);
        }

        /// <summary>
        /// An account that already has a contact keeps it, and later mappings for that account are
        /// skipped.
        /// </summary>
        public void AddRange(IEnumerable<KeyValuePair<IAccount, Contact>> mappings)
        {
            foreach(var mapping in mappings.WhereNot(m => _accountContactMappings.ContainsKey(m.Key)))
            {
                _accountContactMappings.Add(mapping.Key, mapping.Value);
            }
        }

        public void AddRange(IEnumerable<AccountingCircle> accountingCircles)
        {
            _accountingCircles.AddRange(accountingCircles);
        }

        /// <summary>
        /// Runs lazily, and row numbers restart at 0 on each enumeration, following the grouping
        /// order.
        /// </summary>
        public IEnumerable<ZMSubtotal> GetSubtotals()
        {
            var rowsGroups = GetZmAccountingCircles()
                .SelectMany(c => c.GetAccountingRows().Where(r => _zmLinks.Any(l => l.PercentAccount == r.CreditAccount)))
                .GroupBy(r => new { r.CreditAccount, r.DebitAccount });

            var row = 0;

            foreach(var group in rowsGroups)
            {
                var ustId = GetUStId(group.Key.DebitAccount);

                yield return new ZMSubtotal
                {
                    Row = row++,
                    AccountNumber = group.Key.DebitAccount.Number,
                    AccountName = group.Key.DebitAccount.Name,
                    Bemessungsgrundlage = group.Select(g => g.MainRowAccountCredit.Source.Amount).Sum(),
                    Art = GetArt(group.Key.DebitAccount, group.Key.CreditAccount, group),
                    UStIdNr = ustId,
                    LaenderKennzeichen = string.IsNullOrEmpty(ustId) ? string.Empty : ustId.Substring(0, 2).ToUpper()
                };
            }
        }

        public IEnumerable<AccountingCircle> GetZmAccountingCircles() => _accountingCircles.Where(IsZmRelevant);

        private readonly Dictionary<IAccount, Contact> _accountContactMappings = new Dictionary<IAccount, Contact>();

        private readonly List<AccountingCircle> _accountingCircles = new List<AccountingCircle>();

        private readonly List<ZMLink> _zmLinks = new List<ZMLink>();

        /// <summary>
        /// Searches every added circle, not only the ZM-relevant ones, for rows that have the
        /// account on the given side.
        /// </summary>
        private IEnumerable<AccountingRow> GetAccountingRows(AccountingSide accountingSide, IAccount account)
        {
            return _accountingCircles
                .SelectMany(c => c.GetAccountingRows())
                .Where(r => r.GetAccountingRowAccountsBySide(accountingSide).Any(a => a.Account == account));
        }

        /// <summary>
        /// Returns 2 for a Dreiecksgeschaeft. Otherwise it returns 0 when a Warenlieferung link
        /// exists for the percent account and 1 when none does.
        /// </summary>
        private int GetArt(IMainAccount personAccount, IMainAccount percentAccount, IEnumerable<AccountingRow> accountingRows)
        {
            if(HasDreiecksgeschaeft(personAccount, accountingRows)) { return 2; }

            return _zmLinks.Any(l => l.PercentAccount == percentAccount && l.Art == ZMArt.Warenlieferung) ? 0 : 1;
        }

        /// <summary>
        /// Returns an empty string for an account with no mapped contact.
        /// </summary>
        private string GetUStId(IAccount account)
        {
            if(!_accountContactMappings.ContainsKey(account)) { return string.Empty; }
            return _accountContactMappings[account].TaxIdNumber;
        }

        /// <summary>
        /// Follows each open-item account on the debit side of the person's rows. Returns true if
        /// any row touching that account, on either side, debits an account whose Type matches the
        /// person account's Type.
        /// </summary>
        private bool HasDreiecksgeschaeft(IMainAccount personAccount, IEnumerable<AccountingRow> accountingRows)
        {
            Trace.Assert(personAccount != null);

            return accountingRows.Where(r => r.DebitAccount == personAccount)
                                 .SelectMany(r => r.GetAccountingRowAccountsBySide(AccountingSide.Debit))
                                 .Select(a => a.Account)
                                 .OfType<IOpenItemAccount>()
                                 .ToList()
                                 .Any(op => GetAccountingRows(AccountingSide.Debit, op).Concat(GetAccountingRows(AccountingSide.Credit, op)).Any(r => r.DebitAccount.Type == personAccount.Type));
        }

        /// <summary>
        /// A circle is relevant when its document date lies in the period and it was booked later
        /// than one month before Begin. It is also relevant when its document date falls after End
        /// but it was booked earlier than one month before End.
        /// </summary>
        private bool IsZmRelevant(AccountingCircle accountingCircle)
        {
            if(accountingCircle.DocumentDate.IsBetween(Begin, End)
                && accountingCircle.AccountingDate > Begin.AddMonths(-1)) { return true; }

            if(accountingCircle.DocumentDate > End
                && accountingCircle.AccountingDate < End.AddMonths(-1)) { return true; }

            return false;
        }
    }
}
