/*
 * Derives monthly accounting circles for accounts flagged Split from the booked transactions on
 * those accounts and posts each balance against the client's tax office account.
 * GetAccountingCircles keeps only the queries that CanBeRelevant accepts. For each of them,
 * CreateAccountingCircles fetches the source circles through the transaction cache, groups them by
 * month and by account type, and turns each simple balance into one circle. Every circle in a
 * month shares one dynamic open item, taken from a cache that lives as long as the instance.
 */
namespace BellaZo.Payment.TransactionDataSourcePercentAccounts
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using global::MelnoFen.Kernel.Attributes;
    using BellaZo.Base.BookLib;
    using BellaZo.Base.Lib;
    using BellaZo.Payment.Lib;
    using BellaZo.MelnoFen.Lib;
    using Properties;

    public sealed class PluginTransactionDataSourcePreviewPercentAccounts : PluginTransactionDataSource
    {
        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        #region PluginTransactionDataSource

        protected override string SourceCaption => Resources.Caption;

        /// <summary>
        /// Fixed identifier stamped onto every produced circle through SetSourceInformation,
        /// together with SourceCaption.
        /// </summary>
        protected override string SourceId => "D454BD5A-BA16-4557-9194-FB60D9F1853F";

        public override AccountingCircleResult GetAccountingCircles(
            params QueryByDateFieldParameter[] queries)
        {
            queries.ArgumentIsNotNull(nameof(queries));

            // Only queries that pass CanBeRelevant add circles to the result. Rejected queries get
            // none, and their source information is never set.
            var result = new AccountingCircleResult(queries);
            var documentType = PluginModelFacade.Default<IDocumentType>();
            foreach (var query in queries.Where(CanBeRelevant)){
                var accountingCircles = CreateAccountingCircles(
                    query,
                    documentType).ToList();
                accountingCircles.SetSourceInformation(SourceId, SourceCaption);
                result.AddRange(query, accountingCircles);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Lives for the whole instance, so repeated queries covering the same month go through the
        /// same cache when asking for that month's open item.
        /// </summary>
        private readonly DynamicOpenItemCache _dynamicOpenItemCache = new DynamicOpenItemCache();

        /// <summary>
        /// Cache for source circles that GetTaxAccountingCircles reads. OnAccountingCirclesChanged
        /// clears it.
        /// </summary>
        private readonly TransactionDataCache _transactionDataCache = new TransactionDataCache(60);

        private bool CanBeRelevant(QueryByDateFieldParameter query)
        {
            // The query has to reach at least the last day of its first month. Otherwise no
            // complete month can fall inside it.
            if (query.Begin.LastDayOfMonth() > query.End){
                return false;
            }
            var mandatoryClient = query.MandatoryClient;
            var percentAccounts = mandatoryClient.GetAvailableMainAccounts()
                .Where(a => a.Split).ToList();
            if (percentAccounts.None()){
                return false;
            }
            var taxOfficeAccount = GetTaxOfficeAccount(mandatoryClient);
            if (taxOfficeAccount == null){
                return false;
            }
            // All on an empty filter list returns true, so a query with no account filters is
            // relevant. Each filter has to accept the tax office account, at least one Split
            // account, or the tax office's open item account type.
            return query.GetAccountFilter().All(filter => filter.Match(taxOfficeAccount)
                || filter.MatchAny(percentAccounts)
                || filter.Match(taxOfficeAccount.OpenItemAccountType));
        }

        private static AccountingCircle CreateAccountingCircle(
            SimpleBalance balance,
            IMainAccount faAccount,
            IOpenItemAccount openItem,
            IDocumentType documentType,
            User userCreation)
        {
            // The circle is dated and created at the end of the balance's progression, not at the
            // query's range.
            var accountingDate = balance.EndProgression;
            // The cast assumes every balance comes from a main account, which holds because
            // CreateQuery filters on main accounts only.
            var division1Account = (IMainAccount)balance.Account;
            var result = new AccountingCircle(
                balance.DefaultAccountingUnit,
                balance.Assessment,
                documentType,
                userCreation
            ){
                TimeCreation = accountingDate
            };
            result.Add(new AccountingCircleData(
                accountingDate,
                accountingDate,
                GetYearMonthNumber(accountingDate),
                balance.Account.Name,
                string.Empty,
                result.UserCreation
            ));
            // The sign of the amount picks the side. That one side is used for both the account
            // pair and the open item entry.
            var accountingSide = balance.Amount.ToAccountingSide();
            result.Add(
                    accountingSide,
                    faAccount,
                    division1Account,
                    accountingSide.StepDown(balance.Amount))
                .Add(accountingSide, openItem);
            return result;
        }

        private IEnumerable<AccountingCircle> CreateAccountingCircles(
            QueryByDateFieldParameter query,
            IDocumentType documentType)
        {
            var result = new List<AccountingCircle>();
            var mandatoryClient = query.MandatoryClient;
            var assessment = query.Assessment;
            // The range is bounded through Minimal and Maximal against a date twenty days before
            // today and a date five years ahead, and only then snapped to whole months.
            var begin = query.Begin.Minimal(DateTime.Today.AddDays(-20));
            var end = query.End.Maximal(DateTime.Now.AddYears(5));
            var firstDay = begin.FirstDayOfMonth();
            // An end that is not a month's last day drops that partial month. For example, an end
            // on the 15th becomes the last day of the month before.
            var lastDay = end == end.LastDayOfMonth()
                ? end
                : end.AddMonths(-1).LastDayOfMonth();
            // A range that shrinks to less than one full month yields an empty list, and no source
            // data is fetched.
            if (firstDay > lastDay){
                return result;
            }
            var percentAccounts = GetPercentAccounts(mandatoryClient).ToList();
            var taxOfficeAccount = GetTaxOfficeAccount(mandatoryClient);
            var grouped = from account in GetTaxAccountingCircles(
                    mandatoryClient,
                    assessment,
                    firstDay,
                    lastDay,
                    percentAccounts)
                group account by new {account.AccountingDate.Year, account.AccountingDate.Month};
            foreach (var month in grouped){
                var year = month.Key.Year;
                var monthNumber = month.Key.Month;
                var monthBegin = new DateTime(year, monthNumber, 1);
                var monthEnd = monthBegin.LastDayOfMonth();
                // The creating user of the month's last source circle owns the open item and every
                // circle built for that month.
                var userCreation = month.Last().UserCreation;
                var openItem = CreateDynamicOpenItem(
                    taxOfficeAccount,
                    monthEnd,
                    userCreation);
                foreach (var type in percentAccounts.GroupBy(a => a.Type))
                {
                    var newQuery = CreateQuery(mandatoryClient, assessment, monthBegin, monthEnd, type);
                    // Balances are computed per month and per account type, from that month's
                    // circles only.
                    var balances = month.GetSimpleBalances(newQuery);
                    result.AddRange(CreateAccountingCircles(balances, taxOfficeAccount, openItem, documentType, userCreation));
                }
            }
            // The result is a lazy filter over the finished list, so query.Match runs only as the
            // caller enumerates it.
            return result.Where(query.Match);
        }

        private static IEnumerable<AccountingCircle> CreateAccountingCircles(
            IEnumerable<SimpleBalance> balances,
            IMainAccount taxOfficeAccount,
            IOpenItemAccount openItem,
            IDocumentType documentType,
            User userCreation)
        {
            return balances.Select(balance => CreateAccountingCircle(
                balance,
                taxOfficeAccount,
                openItem,
                documentType,
                userCreation));
        }

        private IOpenItemAccount CreateDynamicOpenItem(
            IMainAccount taxOfficeAccount,
            DateTime end,
            User userCreation)
        {
            // The year-month text serves as both the number and the name of the open item, so each
            // month maps to one key per tax office account.
            var name = GetYearMonthNumber(end);
            return _dynamicOpenItemCache.GetOrCreateOpenItem(
                taxOfficeAccount,
                name,
                name,
                Resources.OpenItemName,
                string.Empty,
                end,
                userCreation);
        }

        private List<QueryByDateFieldParameter> CreateQueries(
            IMandatoryClient mandatoryClient,
            Assessment assessment,
            DateTime begin,
            DateTime end,
            IEnumerable<IMainAccount> percentAccounts)
        {
            var result = new List<QueryByDateFieldParameter>();
            // One query per account type. This matches the per-type grouping used later when
            // balances are computed.
            foreach (var grouped in percentAccounts.GroupBy(a => a.Type))
            {
                var query = CreateQuery(mandatoryClient, assessment, begin, end, grouped);
                // This source excludes itself from the lookup, so fetching the source circles does
                // not call back into this data source.
                query.Skip(new IPluginTransactionDataSource[] { this });
                result.Add(query);
            }
            return result;
        }

        private static QueryByDateFieldParameter CreateQuery(
            IMandatoryClient mandatoryClient,
            Assessment assessment,
            DateTime begin,
            DateTime end,
            IEnumerable<IMainAccount> accounts)
        {
            var query = new QueryByDateFieldParameter(
                mandatoryClient,
                assessment,
                TransactionDataEnum.Both,
                begin,
                end);
            query.Add(new AccountFilter(accounts));
            return query;
        }

        private static IEnumerable<IMainAccount> GetPercentAccounts(IMandatoryClient mandatoryClient)
        {
            return mandatoryClient.GetAvailableMainAccounts().Where(a => a.Split);
        }

        private IEnumerable<AccountingCircle> GetTaxAccountingCircles(
            IMandatoryClient mandatoryClient,
            Assessment assessment,
            DateTime begin,
            DateTime end,
            IEnumerable<IMainAccount> percentAccounts)
        {
            var queries = CreateQueries(mandatoryClient, assessment, begin, end, percentAccounts);
            return _transactionDataCache.GetAccountingCircles(queries.ToArray());
        }

        private IMainAccount GetTaxOfficeAccount(IMandatoryClient mandatoryClient)
        {
            // Null when the client has no payment setting. Settings are matched by reference, not
            // by equality.
            if (PluginModelFacade.GetAvailable<PaymentSetting>()
                .None(s => ReferenceEquals(s.MandatoryClient, mandatoryClient))){
                return null;
            }
            // With several settings for the same client, the last one in the available list
            // decides.
            var setting = PluginModelFacade.GetAvailable<PaymentSetting>()
                .Last(s => ReferenceEquals(s.MandatoryClient, mandatoryClient));
            // A setting without a Payment counts as missing, which makes CanBeRelevant reject the
            // query.
            return setting.Payment == null
                ? null
                : setting.TaxOffice;
        }

        private static string GetYearMonthNumber(DateTime begin)
        {
            // Produces a four-digit year, a dot, and a two-digit month. The open item names and
            // the circle data use this format.
            return begin.ToString(@"yyyy.MM");
        }

        private void OnAccountingCirclesChanged(object sender, TypedEventArgs<IEnumerable<AccountingCircle>> e)
        {
            // Drops every cached source circle, so the next query fetches fresh data.
            _transactionDataCache.Clear();
        }
    }
}
