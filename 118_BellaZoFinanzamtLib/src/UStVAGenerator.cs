/*
 * Computes advance VAT return subtotals, one per registered Kennziffer, from the accounting rows
 * of the added circles. Callers register each Kennziffer with its UStVAKennzifferArt, add links
 * that tie accounts to Kennziffern, and add circles before calling GetSubtotals. A Kennziffer's
 * subtotal adds up one per-account subtotal for each of its linked accounts. The art decides
 * whether the account's plain balance, the balance of its source amounts, or a percentage of those
 * amounts goes into Source, Split or both.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Finanzamt.Lib
{
    public sealed class UStVAGenerator
    {
        /// <summary>
        /// Registering the same Kennziffer again replaces its art rather than adding a second
        /// entry.
        /// </summary>
        public void Add(int kennziffer, UStVAKennzifferArt art)
        {
            _kennziffern[kennziffer] = art;
        }

        public void Add(UStVALink link)
        {
            _links.Add(link);
        }

        /// <summary>
        /// Circles are keyed by Id, so a circle whose Id is already present is ignored and the
        /// first one added wins.
        /// </summary>
        public void AddRange(IEnumerable<AccountingCircle> accountingCircles)
        {
            foreach(var c in accountingCircles)
            {
                if(!_accountingCircles.ContainsKey(c.Id))
                {
                    _accountingCircles.Add(c.Id, c);
                }
            }
        }

        public IEnumerable<UStVASubtotal> GetSubtotals()
        {
            return _kennziffern.Keys.Select(Calculate).ToList();
        }

        private UStVASubtotal Calculate(int kennziffer)
        {
            var result = new UStVASubtotal { Kennziffer = kennziffer };

            foreach(var subtotal in GetUStVALinks(kennziffer).Select(Calculate))
            {
                result.Source += subtotal.Source;
                result.Split += subtotal.Split;
            }

            return result;
        }

        private UStVASubtotal Calculate(UStVALink link)
        {
            var result = new UStVASubtotal { Kennziffer = link.Kennziffer };

            // The lookup cannot miss, because links are only reached through a registered
            // Kennziffer. An art not listed below leaves both amounts zero.
            switch(_kennziffern[link.Kennziffer])
            {
                case UStVAKennzifferArt.NurBemessungsgrundlage:
                case UStVAKennzifferArt.BemessungsgrundlageBeiDoppelKennzeichen:
                    result.Source = link.Account.Split ? SumSource(link.Account) : Sum(link.Account);
                    break;

                case UStVAKennzifferArt.KombinationBemessungsgrundlageUndSteuer:
                    result.Source = SumSource(link.Account);
                    // The split is the source balance times PercentBook percent, e.g. a source
                    // balance of 200 with PercentBook 19 gives 38.
                    result.Split = SumSource(link.Account) / 100 * link.Account.PercentBook;
                    break;

                case UStVAKennzifferArt.SteuerBeiDoppelkennzeichen:
                    result.Split = link.Account.Split ? SumSource(link.Account) / 100 * link.Account.PercentBook : Sum(link.Account);
                    break;

                case UStVAKennzifferArt.NurSteuer:
                    result.Split = Sum(link.Account);
                    break;
            }

            return result;
        }

        private IEnumerable<UStVALink> GetUStVALinks(int kennziffer)
        {
            // Links are grouped by account and only the first of each group is kept, so an account
            // linked twice to one Kennziffer counts once.
            return _links.Where(l => l.Kennziffer == kennziffer).GroupBy(l => l.Account).Select(g => g.First());
        }

        private decimal Sum(IMainAccount account)
        {
            var circleRows = _accountingCircles.Values.SelectMany(c => c.GetAccountingRows().Where(r => r.Books(account))).ToList();

            var debitSum = circleRows.Where(r => r.DebitAccount == account).Sum(r => r.Amount);

            var creditSum = circleRows.Where(r => r.CreditAccount == account).Sum(r => r.Amount);

            // Debits count positive and credits negative, e.g. 500 debited and 120 credited gives
            // 380.
            return debitSum - creditSum;
        }

        /// <summary>
        /// Unlike Sum, adds the amounts of the source rows behind each main row account and skips
        /// rows whose side has no source.
        /// </summary>
        private decimal SumSource(IMainAccount account)
        {
            var circleRows = _accountingCircles.Values.SelectMany(c => c.GetAccountingRows()).ToList();

            var debitSum = circleRows.Where(r => r.DebitAccount == account && r.MainRowAccountDebit.Source != null)
                                     .Sum(r => r.MainRowAccountDebit.Source.Amount);

            var creditSum = circleRows.Where(r => r.CreditAccount == account && r.MainRowAccountCredit.Source != null)
                                      .Sum(r => r.MainRowAccountCredit.Source.Amount);

            return debitSum - creditSum;
        }

        private readonly Dictionary<int, AccountingCircle> _accountingCircles = new Dictionary<int, AccountingCircle>();

        private readonly Dictionary<int, UStVAKennzifferArt> _kennziffern = new Dictionary<int, UStVAKennzifferArt>();

        private readonly List<UStVALink> _links = new List<UStVALink>();
    }
}
