/*
 * Turns change-in-value raw data for assessment items into accounting circles and tags them with
 * this source's id and caption. The item-based GetAccountingCircles turns subordinate items into
 * their parents, hooks the supplier's BeforeStart event, and calls CreateAccountingCircles. That
 * method asks PluginChangeInValueDataSupplier for raw data and builds one circle per raw item
 * between the Before and After creating events. A circle gets a single row when its item has no
 * consolidated degree-internal templates; otherwise it gets one row per template share, split by
 * PercentBook. The parameter-based override gathers circles for each date query parameter into one
 * AccountingCircleResult, and per-item progress from the supplier is re-raised through
 * AfterProcessingAssessmentItem.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.TransactionData.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.GARVALIA.TransactionData
{
    public sealed partial class PluginModelTransactionDataSource :
        PluginTransactionDataSource,
        IPluginModelTransactionDataSource
    {
        #region Events

        /// <summary>
        /// Raised once per CreateAccountingCircles call, after every circle for that call has been
        /// built.
        /// </summary>
        public event EventHandler AfterCreatingAccountingCircles;
        /// <summary>
        /// Relays the supplier's per-item event with this object as sender; it is wired up only
        /// while the item-based GetAccountingCircles is running.
        /// </summary>
        public event EventHandler<TypedEventArgs<IAssessmentItemBase>> AfterProcessingAssessmentItem;
        /// <summary>
        /// Raised after the raw data has been fetched and before any circle is built, so the two
        /// creating events bracket only circle construction.
        /// </summary>
        public event EventHandler BeforeCreatingAccountingCircles;

        #endregion Events

        #region Properties

        /// <summary>
        /// True as soon as the facade offers at least one available IAssessmentItemBase of any
        /// container type.
        /// </summary>
        public bool HasData => PluginModelFacade.GetAvailable<IAssessmentItemBase>().Any();

        /// <summary>
        /// Supplies the current user, who is stamped on every circle and its circle data.
        /// </summary>
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        /// <summary>
        /// Produces the raw data items, one per future accounting circle, and raises the
        /// BeforeStart and AfterProcessingAssessmentItem events that this class relays.
        /// </summary>
        [Requirement]
        public IPluginChangeInValueDataSupplier PluginChangeInValueDataSupplier { get; set; }

        protected override string SourceCaption => Resources.Caption;

        /// <summary>
        /// Fixed identifier that SetSourceInformation writes onto every circle returned by either
        /// GetAccountingCircles overload.
        /// </summary>
        protected override string SourceId => "9C1469F8-3175-46C8-9CB0-E9E4609B90B0";

        #endregion Properties

        #region Methods

        /// <summary>
        /// True when the filter's account type is one of the given types; an empty type list gives
        /// false.
        /// </summary>
        private static bool AreAccountTypesDemandByAccountFilter(
            IEnumerable<IAccountType> accountTypes,
            AccountFilter accountFilter) => accountTypes.Contains(accountFilter.AccountType);

        /// <summary>
        /// True when at least one filter matches the given types; no filters gives false.
        /// </summary>
        private static bool AreAccountTypesDemandByAccountFilters(
            IEnumerable<IAccountType> accountTypes,
            IEnumerable<AccountFilter> accountFilters) => accountFilters.Any(af => AreAccountTypesDemandByAccountFilter(accountTypes, af));

        /// <summary>
        /// Requires at most two filters and at least one limited to accounts, so an empty array
        /// gives false.
        /// </summary>
        private static bool CheckOptimizationAccountFiltersBaseConditions(AccountFilter[] accountFilters) => accountFilters.Count() <= 2 && accountFilters.Any(af => af.IsLimitedToAccounts);

        /// <summary>
        /// Matches only filters whose account type is the concrete InternalAccountType class and is
        /// also in the given list.
        /// </summary>
        private static bool CheckOptimizationAnalyzeAccountTypes(
            IEnumerable<IInternalAccountType> internalAccountTypes,
            AccountFilter accountFilter) => accountFilter.AccountType is InternalAccountType && AreAccountTypesDemandByAccountFilter(internalAccountTypes, accountFilter);

        /// <summary>
        /// Same test for main account types, checked against the IMainAccountType interface instead
        /// of a concrete class.
        /// </summary>
        private static bool CheckOptimizationAnalyzeAccountTypes(
            IEnumerable<IMainAccountType> mainAccountTypes,
            AccountFilter accountFilter) => accountFilter.AccountType is IMainAccountType && AreAccountTypesDemandByAccountFilter(mainAccountTypes, accountFilter);

        /// <summary>
        /// Builds one circle from one raw data item; documentDate decides both TimeCreation and the
        /// document date of the circle data.
        /// </summary>
        private AccountingCircle CreateAccountingCircle(
            ChangeInValueDataItem rawData,
            Assessment assessmentSchema,
            DateTime? documentDate,
            User user)
        {
            // The circle takes its document type from the proceeding of the raw item's assessment
            // item.
            AccountingCircle accountingCircle = new(DefAccountingUnit.Value, assessmentSchema, rawData.AssessmentItem.Proceeding.DocumentType, user);

            // With no document date, creation time is the raw date with its time part cut off,
            // e.g. 2:30 PM on a day becomes midnight of that day; otherwise the constructor's
            // value stays.
            if (!documentDate.HasValue)
            {
                accountingCircle.TimeCreation = rawData.Date.Date;
            }

            AccountingSide accountingSide = rawData.FunctionConfiguration.AccountConfiguration.AccountingSideAssessmentItem;
            IMainAccount account = rawData.AssessmentItem.MainAccount;
            IInternalAccount accountDegreeInternal = rawData.FunctionConfiguration.AccountConfiguration.AccountDegreeInternal;
            IMainAccount accountContra = rawData.FunctionConfiguration.AccountConfiguration.AccountContra;
            // Materialized because the templates are read several times: by None, by First and by
            // the loop over all templates.
            ITemplateAccountingDegreeInternal[] templateAccountingDegreeInternals = Lib.Util.GetConsolidatedTemplatesDegreeInternal(rawData.AssessmentItem.GetCompleteTemplatesAccountingDegreeInternal()).ToArray();

            // No templates means the whole raw amount goes into a single row; with templates the
            // amount is split into shares.
            if (templateAccountingDegreeInternals.None())
            {
                CreateAccountingCircleRow(accountingCircle, accountingSide, account, accountContra, accountDegreeInternal, rawData.Amount, rawData.AssessmentItem.AccountingUnit);
            }
            else
            {
                CreateAccountingCircleRows(accountingCircle, accountingSide, account, accountContra, accountDegreeInternal, templateAccountingDegreeInternals, rawData);
            }

            // The document date falls back to the raw date when none is given; the booking text is
            // built from the item and the function configuration.
            AccountingCircleData accountingCircleData = new(
                rawData.Date,
                documentDate ?? rawData.Date,
                string.Empty,
                GetBookingText(rawData),
                string.Empty,
                user);

            accountingCircle.Add(accountingCircleData);

            return accountingCircle;
        }

        /// <summary>
        /// Converts the amount with ToDefaultAccountingUnit and passes the converted value in both
        /// amount positions of Add, then attaches the degree-internal account on the same side.
        /// </summary>
        private static AccountingCircleRow CreateAccountingCircleRow(
            AccountingCircle accountingCircle,
            AccountingSide accountingSide,
            IMainAccount account,
            IMainAccount accountContra,
            IAccount accountDegreeInternal,
            decimal rawAmount,
            IAccountingUnit accountingUnit)
        {
            decimal defaultAccountingUnit = accountingUnit.ToDefaultAccountingUnit(rawAmount);
            AccountingCircleRow accountingCircleRow = accountingCircle.Add(accountingSide, account, accountContra, defaultAccountingUnit, accountingUnit, defaultAccountingUnit);

            accountingCircleRow.Add(accountingSide, accountDegreeInternal);

            return accountingCircleRow;
        }

        /// <summary>
        /// Row i uses the i-th template item of the first template, ordered by PercentBook, for its
        /// share. Each template must have at least i+1 items, or ElementAt throws.
        /// </summary>
        private static void CreateAccountingCircleRows(
            AccountingCircle accountingCircle,
            AccountingSide accountingSide,
            IMainAccount account,
            IMainAccount accountContra,
            IAccount accountDegreeInternal,
            ITemplateAccountingDegreeInternal[] templatesDegreeInternal,
            ChangeInValueDataItem rawData)
        {
            decimal sum;

            sum = 0;

            // Only the first template's items set the percentages; the other templates add
            // accounts only. Items with equal PercentBook keep their source order, since OrderBy
            // is stable.
            IOrderedEnumerable<ITemplateAccountingDegreeInternalItem> templateAccounts = templatesDegreeInternal.First().GetTemplateItems().OrderBy(ti => ti.PercentBook);

            for (int i = 0; i < templateAccounts.Count(); i++)
            {
                // Each share is PercentBook percent of the raw amount, e.g. 25 percent of 200.00
                // gives 50.00. Each share is rounded to two decimals before it is summed.
                decimal amount = Math.Round(rawData.Amount * templateAccounts.ElementAt(i).PercentBook / 100, 2);

                // The running sum includes the current share, so on the last pass the raw amount
                // minus sum is exactly the rounding gap.
                sum += amount;

                // The last share absorbs the difference between the raw amount and the running
                // sum, which includes this share. The rows then add up to the raw amount, e.g.
                // 100.00 split 33/33/33 gives 33.00, 33.00 and 34.00. Like every share, this last
                // share is rounded to two decimals.
                if (i == templateAccounts.Count() - 1)
                {
                    amount += rawData.Amount - sum;
                    amount = Math.Round(amount, 2);
                }

                AccountingCircleRow accountingCircleRow = CreateAccountingCircleRow(accountingCircle, accountingSide, account, accountContra, accountDegreeInternal, amount, rawData.AssessmentItem.AccountingUnit);

                // Every template adds its i-th item's account, ordered the same way, to this row
                // on the opposite side, so shares line up by position across templates.
                foreach (ITemplateAccountingDegreeInternal tdi in templatesDegreeInternal)
                {
                    ITemplateAccountingDegreeInternalItem templateItem = tdi.GetTemplateItems().OrderBy(ti => ti.PercentBook).ElementAt(i);

                    accountingCircleRow.Add(accountingSide.Switch(), templateItem.Account);
                }
            }
        }

        /// <summary>
        /// Collects raw data for all items first, then creates the circles in raw data order, all
        /// stamped with the one user read at the start.
        /// </summary>
        private IEnumerable<AccountingCircle> CreateAccountingCircles(IEnumerable<IAssessmentItem> assessmentItems, Assessment assessmentSchema, DateTime end, DateTime? documentDate)
        {
            User user = PluginAuth.Current;

            List<AccountingCircle> accountingCircles = new();

            lock (accountingCircles)
            {
                // The items are copied into an array before they are handed to the supplier
                // together with the schema and end date.
                List<ChangeInValueDataItem> rawData = PluginChangeInValueDataSupplier.CreateRawData(assessmentItems.ToArray(), assessmentSchema, end).ToList();

                OnBeforeCreatingAccountingCircles();

                // ToList runs every CreateAccountingCircle call before
                // OnAfterCreatingAccountingCircles is raised.
                accountingCircles.AddRange(rawData.Select(rd => CreateAccountingCircle(rd, assessmentSchema, documentDate, user)).ToList());

                OnAfterCreatingAccountingCircles();
            }

            return accountingCircles;
        }

        private static IEnumerable<IInternalAccount> GetAccountsTemplateDegreeInternal(IEnumerable<IProceeding> proceedings) => proceedings.SelectMany(p => p.GetAccountsTemplateDegreeInternal()).Distinct();

        /// <summary>
        /// Cast is lazy; a type that is not an IInternalAccountType throws InvalidCastException
        /// only when the result is enumerated.
        /// </summary>
        private static IEnumerable<IInternalAccountType> GetAccountTypesChangeInValueInternalAccount(IEnumerable<IAccount> accounts) => accounts.Select(a => a.Type).Distinct().Cast<IInternalAccountType>();

        private static IEnumerable<IAccountType> GetAccountTypesExplicitAccountContra(IEnumerable<IProceeding> proceedings) => GetExplicitAccountsContra(proceedings).Select(a => a.Type).Distinct();

        private static IEnumerable<IInternalAccountType> GetAccountTypesTemplateDegreeInternalAccounts(IEnumerable<IAccount> accounts) => accounts.Select(a => a.Type).Distinct().Cast<IInternalAccountType>();

        /// <summary>
        /// Keeps items that are assessment items themselves and adds the parent of each
        /// subordinate, so duplicates can occur; most callers remove them with Distinct.
        /// </summary>
        private static IEnumerable<IAssessmentItem> GetAssesmentItemsIncludeParentAssesmentItemFromSubordinates(IAssessmentItemBase[] source) => source.Where(ai => ai.IsAssessmentItem).OfType<IAssessmentItem>().Concat(source.Where(ai => ai.IsSubordinate).Select(so => so.ParentAssessmentItem));

        /// <summary>
        /// Gets the assessment items of the proceedings that are available for the given main accounts.
        /// </summary>
        /// <param name="proceedings">The proceedings from where the assessment items are collected.</param>
        /// <param name="mainAccounts">The main accounts by which the available assessment items are selected.</param>
        private static IEnumerable<IAssessmentItem> GetAssessmentItems(IEnumerable<IProceeding> proceedings, IEnumerable<IMainAccount> mainAccounts) => GetAssesmentItemsIncludeParentAssesmentItemFromSubordinates(proceedings.SelectMany(p => p.GetAvailableAssessmentItemsSubordinateIncluded(mainAccounts)).ToArray()).Distinct();

        /// <summary>
        /// Works on main-container items only, keeps those belonging to one of the given mandatory
        /// clients, then keeps those with a change-in-value base for the schema.
        /// </summary>
        private IEnumerable<IAssessmentItem> GetAssessmentItems(Assessment assessmentSchema, params IMandatoryClient[] mandatoryClients) => GetAssessmentItems(PluginModelFacade.GetAvailable<IAssessmentItemBase>().Where(ai => ai.ContainerType == ContainerType.Main), mandatoryClients)
                .Where(ai => ai.HasChangeInValueBase(assessmentSchema)).Cast<IAssessmentItem>().ToList();

        /// <summary>
        /// An empty mandatory client list yields no items.
        /// </summary>
        private static IEnumerable<IAssessmentItemBase> GetAssessmentItems(IEnumerable<IAssessmentItemBase> assessmentItems, params IMandatoryClient[] mandatoryClients) => assessmentItems.Where(ai => mandatoryClients.Contains(ai.MandatoryClient));

        /// <summary>
        /// Gets the assessment items that are demanded by the internal accounts from the templates degree internal.
        /// </summary>
        /// <param name="proceedings">The proceedings from where the assessment items are collected.</param>
        /// <param name="accountsTemplatesDegreeInternal">The accounts templates degree internal by which the assessment items are filtered.</param>
        private static IEnumerable<IAssessmentItem> GetAssessmentItemsByAccountsTemplatesDegreeInternal(IEnumerable<IProceeding> proceedings, IEnumerable<IInternalAccount> accountsTemplatesDegreeInternal) => GetAssesmentItemsIncludeParentAssesmentItemFromSubordinates(proceedings.SelectMany(p => p.GetAssessmentItemsSubordinateIncluded()).ToArray()).Where(ai => IsAssessmentItemDemandByAccountsTemplatesDegreeInternal(ai, accountsTemplatesDegreeInternal)).Distinct();

        /// <summary>
        /// Filters proceedings first, then expands their available items and subordinates to
        /// assessment items.
        /// </summary>
        private static IEnumerable<IAssessmentItem> GetAssessmentItemsByChangeInValueInternalAccounts(IEnumerable<IProceeding> proceedings, IEnumerable<IInternalAccount> changeInValueInternalAccounts) => GetAssesmentItemsIncludeParentAssesmentItemFromSubordinates(proceedings.Where(p => IsProceedingDemandByChangeInValueInternalAccounts(p, changeInValueInternalAccounts)).SelectMany(p => p.GetAvailableAssessmentItemsSubordinateIncluded()).ToArray());

        /// <summary>
        /// Joins the item's text and the function configuration name with " / " and passes the
        /// result through LeftMax(100).
        /// </summary>
        private static string GetBookingText(ChangeInValueDataItem rawData) => (rawData.AssessmentItem.ToString() + " / " + rawData.FunctionConfiguration.Name).LeftMax(100);

        private static IEnumerable<IInternalAccount> GetChangeInValueInternalAccounts(IEnumerable<IProceeding> proceedings) => proceedings.SelectMany(p => p.GetInternalAccountsPeriodicalCommitment()).Distinct();

        private static IEnumerable<IAccount> GetExplicitAccountsContra(IEnumerable<IProceeding> proceedings) => proceedings.SelectMany(p => p.GetExplicitAccountsContra()).Distinct();

        /// <summary>
        /// One main account type per proceeding, taken from AccountTypeDegreeDouble, with
        /// duplicates removed.
        /// </summary>
        private static IEnumerable<IMainAccountType> GetMainAccountTypesByProceedings(IEnumerable<IProceeding> proceedings) => proceedings.Select(p => p.AccountTypeDegreeDouble).Distinct();

        /// <summary>
        /// True when the item has a template item for at least one of the accounts; an empty
        /// account list gives false.
        /// </summary>
        private static bool IsAssessmentItemDemandByAccountsTemplatesDegreeInternal(IAssessmentItem assessmentItem, IEnumerable<IInternalAccount> accountsTemplatesDegreeInternal) => accountsTemplatesDegreeInternal.Any(assessmentItem.HasTemplateAccountingDegreeInternalItem);

        /// <summary>
        /// A proceeding qualifies when any available account configuration has one of the given
        /// accounts as its AccountDegreeInternal, compared with Equals.
        /// </summary>
        private static bool IsProceedingDemandByChangeInValueInternalAccounts(IProceeding proceeding, IEnumerable<IInternalAccount> changeInValueInternalAccounts) => proceeding.GetAvailableAccountConfigurations().Any(ac => changeInValueInternalAccounts.Any(a => a.Equals(ac.AccountDegreeInternal)));

        private void OnAfterCreatingAccountingCircles() => AfterCreatingAccountingCircles?.Invoke(this, EventArgs.Empty);

        private void OnBeforeCreatingAccountingCircles() => BeforeCreatingAccountingCircles?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Wraps the same argument in new event args so listeners see this object, not the
        /// supplier, as sender.
        /// </summary>
        private void PluginChangeInValeDatasupplier_AfterProcessingAssessmentItem(object sender, TypedEventArgs<IAssessmentItemBase> e) => AfterProcessingAssessmentItem?.Invoke(this, new TypedEventArgs<IAssessmentItemBase>(e.Argument));

        private void PluginChangeInValueDataSupplier_BeforeStart(object sender, TypedEventArgs<IPluginChangeInValueDataSupplier> e)
        {
            // Detaching before attaching keeps a single subscription, so a repeated BeforeStart
            // does not relay each item twice.
            e.Argument.AfterProcessingAssessmentItem -= PluginChangeInValeDatasupplier_AfterProcessingAssessmentItem;
            e.Argument.AfterProcessingAssessmentItem += new EventHandler<TypedEventArgs<IAssessmentItemBase>>(PluginChangeInValeDatasupplier_AfterProcessingAssessmentItem);
        }

        #endregion Methods

        public override AccountingCircleResult GetAccountingCircles(QueryByDateFieldParameter[] parameters)
        {
            // The result is discarded; the call is made once before the per-parameter loop.
            _ = PluginModelFacade.Select<IAssessmentItemBase>();

            AccountingCircleResult ret = new(parameters);

            foreach (QueryByDateFieldParameter parameter in parameters)
            {
                lock (ret)
                {
                    // Each parameter's circles are materialized, tagged with this source, and
                    // stored under that parameter in the result.
                    List<AccountingCircle> accountingCircles = GetAccountingCircles(parameter).ToList();

                    accountingCircles.SetSourceInformation(SourceId, SourceCaption);

                    ret.AddRange(parameter, accountingCircles);
                }
            }

            return ret;
        }

        public IEnumerable<AccountingCircle> GetAccountingCircles(IAssessmentItemBase[] assessmentItemsBase, Assessment assessment, DateTime end, DateTime documentDate)
        {
            List<AccountingCircle> accountingCircles = new();

            lock (accountingCircles)
            {
                // Null or empty input returns an empty list before any argument check,
                // subscription or event.
                if (assessmentItemsBase == null || assessmentItemsBase.None())
                {
                    return accountingCircles;
                }

                // All given items must belong to one proceeding; items from two proceedings fail
                // this condition.
                Condition.ArgumentIs(assessmentItemsBase, items => items.Select(ai => ai.Proceeding).Distinct().IsSingle());
                // A null assessment is rejected here and reported under the name assessmentSchema.
                Condition.ArgumentIsNotNull(assessment, "assessmentSchema");

                // Subordinates are replaced by their parents and duplicates removed, so an item
                // and its subordinate produce raw data only once.
                IEnumerable<IAssessmentItem> assessmentItems = GetAssesmentItemsIncludeParentAssesmentItemFromSubordinates(assessmentItemsBase).Distinct();

                // The handler stays attached only for the following call, so supplier progress is
                // relayed only during this request.
                PluginChangeInValueDataSupplier.BeforeStart += PluginChangeInValueDataSupplier_BeforeStart;

                accountingCircles.AddRange(CreateAccountingCircles(assessmentItems, assessment, end, documentDate));

                accountingCircles.SetSourceInformation(SourceId, SourceCaption);

                PluginChangeInValueDataSupplier.BeforeStart -= PluginChangeInValueDataSupplier_BeforeStart;
            }

            return accountingCircles;
        }

        #region IPluginModelTransactionDataSource

        /// <summary>
        /// Explicit interface implementation that reads and writes the inherited PluginModelFacade
        /// property, which HasData and the item queries use.
        /// </summary>
        IPluginModelFacade IPluginModelTransactionDataSource.PluginModelFacade
        {
            get => PluginModelFacade;

            set => PluginModelFacade = value;
        }

        #endregion IPluginModelTransactionDataSource
    }
}
