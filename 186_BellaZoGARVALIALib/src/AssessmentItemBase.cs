/*
 * Stores per-assessment data for an assessment item: a change-in-value base and a last
 * change-in-value date for each Assessment, full balances keyed by assessment and internal
 * account, and internal-degree templates grouped by internal account type. The constructor checks
 * that the proceeding, main account, container type and parent fit together before any field is
 * set. Callers fill the collections through the Add and Set overloads, and the query methods read
 * them back. Where an assessment has no usable entry, the queries fall back to zero, null,
 * DateTime.MinValue or DateTime.MaxValue. Subclasses supply the complete template set and the
 * first period end, and AssessmentItemData carries the number, name, description and migration
 * text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
    public abstract class AssessmentItemBase : NumberNameDescriptionObject<IAssessmentItemData>, IAssessmentItemBase
    {
        /// <summary>
        /// Holds one change-in-value base per Assessment, and Add replaces any earlier entry for
        /// the same schema. Entries stay here even when deleted or without data, so most getters
        /// first ask HasChangeInValueBase and fall back to a default.
        /// </summary>
        protected readonly Dictionary<Assessment, IChangeInValueBase> ChangeInValueBase = new();
        /// <summary>
        /// Holds the last change-in-value date per Assessment and is written only by Set; a missing
        /// key reads as DateTime.MinValue.
        /// </summary>
        protected readonly Dictionary<Assessment, DateTime> ChangeInValueLastDate = new();

        // string = Assessment.Id + '#' + InternalAccount.Id
        private readonly Dictionary<string, FullBalance> _balances = new();
        /// <summary>
        /// Holds at most one template per internal account type, because Add(templateItem) creates
        /// a template only when no existing one has the item's type.
        /// </summary>
        private readonly List<ITemplateAccountingDegreeInternal> _templatesDegreeInternal = new();

        protected AssessmentItemBase(IProceeding proceeding, IAssessmentItem parent, IMainAccount mainAccount, ContainerType containerType)
        {
            // The proceeding is required because AccountingUnit, MandatoryClient and the
            // account-type checks below all read through it.
            Condition.ArgumentIsNotNull(proceeding, Properties.Resources.CaptionAssessmentItem + ": " + Properties.Resources.MessageProceedingIsNull);
            // Main, BreakCondition and Preliminary items are checked for a non-null main account,
            // while the next check pairs ContainerType.None with a null main account.
            Condition.ArgumentIsIf(mainAccount, containerType, ma => ma != null,
                ct => ct == ContainerType.Main || ct == ContainerType.BreakCondition || ct == ContainerType.Preliminary, nameof(mainAccount), string.Format(Properties.Resources.MessageMainAccountIsNull, Properties.Resources.CaptionAssessmentItem));
            Condition.ArgumentIsIf(mainAccount, containerType, ma => ma == null, ct => ct == ContainerType.None, nameof(mainAccount), string.Format(Properties.Resources.MESSAGE_ACCOUNT_DEGREE_DOUBLE_NOT_ACCEPTED, Properties.Resources.CaptionInventoryCardExclusive));

            // A given main account must have exactly the proceeding's AccountTypeDegreeDouble; the
            // check is skipped when there is no main account.
            if (mainAccount != null && proceeding.AccountTypeDegreeDouble != mainAccount.Type)
            {
                throw new ArgumentException("proceeding.AccountTypeDegreeDouble, accountDegreeDouble", Properties.Resources.MessageAccountTypeInvalid);
            }

            // Preliminary and BreakCondition items are subordinate, so they cannot be created
            // without a parent item.
            if (containerType == ContainerType.Preliminary || containerType == ContainerType.BreakCondition)
            {
                if (parent == null)
                {
                    throw new ArgumentException(nameof(parent), Properties.Resources.CaptionAssessmentItemSubordinate + ":" + Properties.Resources.MessageAssessmentItemSubordinateParentIsNull);
                }
            }

            // Both sides are interface references, so != compares identity: the parent must hold
            // the very same proceeding instance.
            if (parent != null && parent.Proceeding != proceeding)
            {
                throw new ArgumentException(nameof(parent), Properties.Resources.CaptionAssessmentItemParent + ":" + Properties.Resources.MessageAssessmentItemParentProceedingInvalid);
            }

            Proceeding = proceeding;
            ParentAssessmentItem = parent;
            MainAccount = mainAccount;
            ContainerType = containerType;
        }

        public IAccountingUnit AccountingUnit => Proceeding.AccountingUnit;

        /// <summary>
        /// Read from the data object that GetLast returns on each access, not cached here.
        /// </summary>
        public string AdditionalMigrationData => GetLast().AdditionalMigrationData;

        public ContainerType ContainerType { get; }

        /// <summary>
        /// AssessmentItemData turns a null migration text into an empty string, so this is false
        /// for null, empty and whitespace-only text.
        /// </summary>
        public bool HasAdditionalMigrationData => !string.IsNullOrWhiteSpace(GetLast().AdditionalMigrationData);

        public bool IsAssessmentItem => ContainerType == ContainerType.Main;

        /// <summary>
        /// Only subclasses can set this; ToString uses it to prefix the exclusive shortcut.
        /// </summary>
        public bool IsExclusiveAssessmentItem { get; protected set; }

        public bool IsExclusiveInventoryCard => ContainerType == ContainerType.None;

        public bool IsSubordinate => ContainerType.IsSubordinate();

        public IMainAccount MainAccount { get; }

        public IMandatoryClient MandatoryClient => Proceeding.MandatoryClient;

        public IAssessmentItem ParentAssessmentItem { get; protected set; }

        public IProceeding Proceeding { get; }

        /// <summary>
        /// Get the fixed tags for a fixed asset.
        /// </summary>
        public static IEnumerable<Tag> GetFixedTags()
        {
            // Builds a new collection on each call, holding a single tag whose value is null.
            return
            [
                new Tag(Constants.TagNameSpecialItemInFixedAssetComplete, null),
            ];
        }

        public abstract IEnumerable<ITemplateAccountingDegreeInternal> GetCompleteTemplatesAccountingDegreeInternal();

        public virtual IChangeInValueBase GetChangeInValueBase(Assessment assessmentSchema)
        {
            // Unlike the other getters, this returns the stored entry even when it is deleted or
            // has no data.
            return ChangeInValueBase.ContainsKey(assessmentSchema) ? ChangeInValueBase[assessmentSchema] : null;
        }

        public virtual IEnumerable<IChangeInValueBase> GetChangeInValueBase()
        {
            // Yields every stored base, including deleted ones and ones without data.
            return ChangeInValueBase.Select(pair => pair.Value);
        }

        public virtual short GetChangeInValuePeriods(Assessment assessmentSchema)
        {
            return HasChangeInValueBase(assessmentSchema) ? ChangeInValueBase[assessmentSchema].Periods : (short)0;
        }

        public virtual short GetChangeInValueRatePercentage(Assessment assessmentSchema)
        {
            return HasChangeInValueBase(assessmentSchema) ? ChangeInValueBase[assessmentSchema].RatePercentage : (short)0;
        }

        public virtual IFunctionConfiguration GetChangeInValueFunctionConfiguration(Assessment assessmentSchema)
        {
            return HasChangeInValueBase(assessmentSchema) ? ChangeInValueBase[assessmentSchema].FunctionConfiguration : null;
        }

        public virtual DateTime GetChangeInValueLastPeriodEnd(Assessment assessmentSchema)
        {
            // Counts Periods months from Begin, the begin month included. Example: Begin 15 March
            // with 12 periods gives AddMonths(11), which is 15 February of the next year, and
            // LastDayOfMonth of that date. Without a usable base the end is DateTime.MaxValue.
            return HasChangeInValueBase(assessmentSchema) ? GetChangeInValueBegin(assessmentSchema).AddMonths(GetChangeInValuePeriods(assessmentSchema) - 1).LastDayOfMonth() : DateTime.MaxValue;
        }

        public abstract DateTime GetChangeInValueFirstPeriodEnd(Assessment assessmentSchema);

        public virtual decimal GetChangeInValueAmountStart(Assessment assessmentSchema)
        {
            return HasChangeInValueBase(assessmentSchema) ? ChangeInValueBase[assessmentSchema].Amount : decimal.Zero;
        }

        public virtual DateTime GetChangeInValueBegin(Assessment assessmentSchema)
        {
            return HasChangeInValueBase(assessmentSchema) ? ChangeInValueBase[assessmentSchema].Begin : DateTime.MaxValue;
        }


        public virtual bool HasChangeInValueBase(Assessment assessmentSchema)
        {
            // A base counts only if it exists, has data and is not marked deleted; all the
            // change-in-value getters rely on this test.
            return ChangeInValueBase.ContainsKey(assessmentSchema)
                && ChangeInValueBase[assessmentSchema].HasData
                && !ChangeInValueBase[assessmentSchema].IsDeleted;
        }

        public virtual bool HasAnyChangeInValueBase()
        {
            // Looking up pair.Key again yields pair.Value, so this is the HasChangeInValueBase
            // test applied to every stored schema.
            return ChangeInValueBase.Any(pair => ChangeInValueBase[pair.Key].HasData && !ChangeInValueBase[pair.Key].IsDeleted);
        }

        public virtual int GetChangeInValuePeriodsToEnd(DateTime date, Assessment assessmentSchema)
        {
            var changeInValueLastPeriodEnd = GetChangeInValueLastPeriodEnd(assessmentSchema);
            // Returns 0 once the date is past the last period end. Without a usable base the end
            // is DateTime.MaxValue, so NumberOfMonth is then called with that value.
            return date > changeInValueLastPeriodEnd ? 0 : date.NumberOfMonth(changeInValueLastPeriodEnd);
        }

        public void Add(IChangeInValueBase changeInValueBase)
        {
            Condition.ArgumentIsNotNull(changeInValueBase, nameof(changeInValueBase));
            // Only bases that point back at this item are accepted; the schema taken from the base
            // itself becomes the key.
            Condition.ArgumentIs(changeInValueBase, data => data.AssessmentItem == this, nameof(changeInValueBase), "");
            ChangeInValueBase[changeInValueBase.AssessmentSchema] = changeInValueBase;
        }

        public void Add(FullBalance[] balances)
        {
            Condition.ArgumentIsNotNull(balances, nameof(balances));
            foreach (var balance in balances)
            {
                // Each balance is checked and stored on its own, so an invalid balance throws
                // after the earlier ones are already stored.
                Add(balance);
            }
        }

        public void Add(FullBalance balance)
        {
            Condition.ArgumentIsNotNull(balance, nameof(balance));
            // A balance must contain this item's main account and exactly one internal account,
            // and that account's type must match the proceeding's AccountTypeDegreeInternal.
            Condition.ArgumentIs(balance, b => b.Accounts.Contains(MainAccount), "balance.Accounts MainAccount", "");
            Condition.ArgumentIs(balance, b => b.Accounts.OfType<IInternalAccount>().IsSingle(), "balance.Accounts InternalAccount", "");
            Condition.ArgumentIs(balance, b => b.Accounts.OfType<IInternalAccount>().Single().Type == Proceeding.AccountTypeDegreeInternal, "balance.Accounts Proceeding.AccountTypeDegreeInternal", "");
            var internalAccount = balance.Accounts.First(a => a is IInternalAccount);
            // The key is the assessment Id, '#', and the internal account Id, so a second balance
            // for the same pair replaces the first.
            _balances[balance.Assessment.Id + "#" + internalAccount.Id] = balance;
        }

        public void Add(ITemplateAccountingDegreeInternalItem templateItem)
        {
            Condition.ArgumentIsNotNull(templateItem, nameof(templateItem));
            Condition.ArgumentIs(templateItem, t => t.AssessmentItem == this, "templateItem.AssessmentItem", "");
            // The type is cast with "as", and the matching template is found by comparing
            // InternalAccountType.
            var internalAccountType = templateItem.Account.Type as InternalAccountType;
            if (!HasTemplateAccountingDegreeInternal(internalAccountType))
            {
                // Creating the template before adding keeps one template per type, and
                // GetTemplateAccountingDegreeInternal below then finds it.
                _templatesDegreeInternal.Add(new TemplateAccountingDegreeInternal(internalAccountType));
            }
            GetTemplateAccountingDegreeInternal(internalAccountType).Add(templateItem);
        }

        public IEnumerable<ITemplateAccountingDegreeInternal> GetAllTemplatesAccountingDegreeInternal()
        {
            // Templates that have no items yet are left out.
            return _templatesDegreeInternal.Where(t => t.GetTemplateItems().Any());
        }

        public IEnumerable<FullBalance> GetBalances(Assessment assessmentSchema)
        {
            // Selects balances by the key part before the first '#', compared with the schema Id
            // as a string.
            return _balances.Where(pair => pair.Key.Split('#')[0] == assessmentSchema.Id.ToString()).Select(pair => pair.Value);
        }

        public DateTime GetBalancesLastChange(Assessment assessmentSchema)
        {
            return GetBalances(assessmentSchema).Max(b => b.LastChange);
        }

        public IInternalAccount GetChangeInValueAccount(Assessment assessmentSchema)
        {
            // Follows the base's FunctionConfiguration to its AccountConfiguration and returns
            // AccountDegreeInternal; returns null without a usable base.
            return HasChangeInValueBase(assessmentSchema) ? ChangeInValueBase[assessmentSchema].FunctionConfiguration.AccountConfiguration.AccountDegreeInternal : null;
        }

        public DateTime GetChangeInValueBeginNextDateBegin(Assessment assessmentSchema)
        {
            if (!HasChangeInValueBase(assessmentSchema))
            {
                throw new InvalidOperationException("!AssessmentItemBase.HasChangeInValueBase(assessmentSchema)");
            }

            // Without a recorded date the value is DateTime.MinValue, which selects the subclass's
            // first period end.
            var min = GetChangeInValueLastDate(assessmentSchema);

            if (min == DateTime.MinValue)
            {
                return GetChangeInValueFirstPeriodEnd(assessmentSchema);
            }

            // A month-end date moves to the end of the next month, any other date to the end of
            // its own month. Example: 31 January gives the end of February, while 15 January gives
            // 31 January.
            return min.IsLastDayOfMonth() ? min.LastDayOfNextMonth() : min.LastDayOfMonth();
        }

        /// <summary>
        /// Get the last change in value date.
        /// </summary>
        /// <param name="assessmentSchema">Assessment in which inventory item is defined.</param>
        /// <returns>The last change in value date.</returns>
        public DateTime GetChangeInValueLastDate(Assessment assessmentSchema)
        {
            return ChangeInValueLastDate.ContainsKey(assessmentSchema) ? ChangeInValueLastDate[assessmentSchema] : DateTime.MinValue;
        }

        public ITemplateAccountingDegreeInternal GetTemplateAccountingDegreeInternal(IInternalAccountType accountType)
        {
            // Returns null when no template has this type.
            return _templatesDegreeInternal.FirstOrDefault(template => template.InternalAccountType == accountType);
        }

        public IEnumerable<ITemplateAccountingDegreeInternalItem> GetTemplateAccountingDegreeInternalItems(IInternalAccount account)
        {
            var accountType = account.Type as IInternalAccountType;
            if (!HasTemplateAccountingDegreeInternal(accountType))
            {
                // Returns a new empty list instead of null when no template exists for the
                // account's type.
                return new List<ITemplateAccountingDegreeInternalItem>();
            }
            return GetTemplateAccountingDegreeInternal(accountType).GetTemplateItems(account);
        }

        /// <summary>
        /// Indicate if there is at least one balance in a given Assessment.
        /// </summary>
        /// <returns>True if there is a balance, false otherwise.</returns>
        public bool HasAnyBalance(Assessment assessmentSchema)
        {
            // Uses the same key-prefix match as GetBalances.
            return _balances.Any(pair => pair.Key.Split('#')[0] == assessmentSchema.Id.ToString());
        }

        /// <summary>
        /// Indicate if there is a change in value base in one of the given Assessments.
        /// </summary>
        /// <param name="assessmentSchemes">Assessments to check.</param>
        /// <returns>True if one of the Assessments has a change in value base, false otherwise.</returns>
        public bool HasAnyChangeInValueBase(IEnumerable<Assessment> assessmentSchemes)
        {
            // Stops at the first schema with a usable base; an empty sequence yields false.
            var any = false;
            foreach (var assessment in assessmentSchemes)
            {
                any = HasChangeInValueBase(assessment);
                if (any)
                {
                    break;
                }
            }
            return any;
        }

        /// <summary>
        /// Indicate if the inventory item has a change in value last date.
        /// </summary>
        /// <param name="assessment">Assessment in which inventory item is defined.</param>
        /// <returns>True if the change in value last date exists and is defined, false otherwise.</returns>
        public bool HasChangeInValueLastDate(Assessment assessment)
        {
            // Setting DateTime.MinValue through Set makes this false again.
            return GetChangeInValueLastDate(assessment) > DateTime.MinValue;
        }

        private bool HasTemplateAccountingDegreeInternal(IInternalAccountType accountType)
        {
            return _templatesDegreeInternal.Any(template => template.InternalAccountType == accountType);
        }

        public bool HasTemplateAccountingDegreeInternalItem(IInternalAccount account)
        {
            // The account is required because its Type selects the template.
            Condition.ArgumentIsNotNull(account, nameof(account));
            var accountType = account.Type as IInternalAccountType;
            if (!HasTemplateAccountingDegreeInternal(accountType))
            {
                return false;
            }
            // Returns false both when no template exists for the type and when the template has no
            // item for this account.
            return GetTemplateAccountingDegreeInternal(accountType).HasTemplateItem(account);
        }

        public bool IsCompleteTemplateAccountingDegreeInternal(IInternalAccountType accountType)
        {
            // Returns false when no template exists for the type.
            return HasTemplateAccountingDegreeInternal(accountType) && GetTemplateAccountingDegreeInternal(accountType).IsComplete;
        }

        public void Set(DateTime changeInValueLastDate, Assessment assessmentSchema)
        {
            Condition.ArgumentIsNotNull(assessmentSchema, nameof(assessmentSchema));
            // Overwrites any earlier date for the schema; no ordering against the stored value is
            // enforced.
            ChangeInValueLastDate[assessmentSchema] = changeInValueLastDate;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Exclusive items get the resource shortcut and a space in front of the base text.
            return (IsExclusiveAssessmentItem ? Properties.Resources.ShortcutAssessmentItemExclusive + " " : "") + base.ToString();
        }
    }

    public class AssessmentItemData : NumberNameDescriptionData, IAssessmentItemData
    {
        public AssessmentItemData(IAssessmentItemBase assessmentItem, [MaxLengthNumberName(AllowNull = true)] string number, [MaxLengthNumberName(AllowNull = false)] string name,
            string description, string additionalMigrationData = null, bool allowTags = true, bool createTags = true)
            : base(number, name, description, allowTags, createTags)
        {
            Condition.ArgumentIsNotNull(assessmentItem, nameof(assessmentItem));
            AssessmentItem = assessmentItem;
            // A null value is stored as an empty string, so AdditionalMigrationData never returns
            // null.
            AdditionalMigrationData = additionalMigrationData ?? string.Empty;
        }

        public IAssessmentItemBase AssessmentItem { get; }

        public string AdditionalMigrationData { get; }
    }
}
