using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib.Properties;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// An accounting procedure holding its account configurations and assessment items. Lists keep
    /// deleted entries, and most queries filter them out through IsDeleted. The container flags and
    /// names come from the last data version, or false and empty while no data exists.
    /// </summary>
    public class Proceeding
        : NumberNameDescriptionObject<IProceedingData>, IProceeding
    {
        /// <summary>
        /// Holds each configuration once, compared by Contains, and also keeps deleted ones so they
        /// still count for duplicate checks.
        /// </summary>
        private readonly List<IAccountConfiguration> _accountConfigurations = new List<IAccountConfiguration>();
        /// <summary>
        /// Holds main and subordinate items together, and ContainerType or IsSubordinate tells them
        /// apart. Deleted items stay here too.
        /// </summary>
        private readonly List<IAssessmentItemBase> _assessmentItems = new List<IAssessmentItemBase>();

        /// <summary>
        /// All four arguments are required. The internal account type must belong to the given main
        /// account type, and the constructor checks this before any property is set.
        /// </summary>
        public Proceeding(
            IAccountingUnit accountingUnit,
            IDocumentType documentType,
            IMainAccountType accountTypeDegreeDouble,
            IInternalAccountType accountTypeDegreeInternal)
        {
            if (accountingUnit == null)
            {
                throw new System.ArgumentNullException("accountingUnit", $"{Resources.CaptionProceeding}:{Resources.MessageAccountingUnitIsNull}");
            }
            if (documentType == null)
            {
                throw new System.ArgumentNullException("documentType", $"{Resources.CaptionProceeding}:{Resources.MessageDocumentTypeIsNull}");
            }
            if (accountTypeDegreeDouble == null)
            {
                throw new System.ArgumentNullException("accountTypeDegreeDouble", $"{Resources.CaptionProceeding}:{Resources.MessageMainAccountTypeIsNull}");
            }
            if (accountTypeDegreeInternal == null)
            {
                throw new System.ArgumentNullException("accountTypeDegreeInternal", $"{Resources.CaptionProceeding}:{Resources.MessageInternalAccountTypelIsNull}");
            }
            // This is a reference comparison, so an equal but separate instance of the main type
            // fails the check.
            if (accountTypeDegreeInternal.Main != accountTypeDegreeDouble)
            {
                throw new System.ArgumentException($"{Resources.CaptionProceeding}:{Resources.MESSAGE_ACCOUNT_DEGREE_INTERNAL_INVALID_MAIN_ACCOUNT_TYPE}");
            }
            AccountingUnit = accountingUnit;
            DocumentType = documentType;
            AccountTypeDegreeDouble = accountTypeDegreeDouble;
            AccountTypeDegreeInternal = accountTypeDegreeInternal;
        }

        /// <summary>
        /// Configuration constructor.
        /// </summary>
        public Proceeding() => Id = int.MaxValue;

        /// <summary>
        /// Enthält Kontentyp.
        /// </summary>
        public IMainAccountType AccountTypeAccountsMonitoring => GetAvailableAccountConfigurationsWithAccountMonitoring()
                    .Select(ac => (IMainAccountType)ac.AccountMonitoring.Type)
                    .Distinct()
                    .Single();

        /// <summary>
        /// Soll-Haben-Kontentyp.
        /// </summary>
        public IMainAccountType AccountTypeDegreeDouble { get; private set; }

        /// <summary>
        /// Enhält die Konfiguration, ob Verfahren über Vorläufige verfügt.
        /// </summary>
        public bool HasContainerPreliminary => HasData && GetLast().HasContainerPreliminary;

        /// <summary>
        /// Enhält die Konfiguration, ob Verfahren über Abschlussbedingung verfügt.
        /// </summary>
        public bool HasContainerBreakCondition => HasData && GetLast().HasContainerBreakCondition;

        /// <summary>
        /// Enthält die Konfiguration, ob Verfahren über Parallelabschluss verfügt.
        /// </summary>
        public bool HasContainerParallelClosing => HasData && GetLast().HasContainerParallelClosing;

        /// <summary>
        /// Enthält die Konfiguration, ob Verfahren über Karteikarten des Erfassungsmerkmals verfügt.
        /// </summary>
        private bool HasAnyAssessmentItem => GetAssessmentItems()
                    .Any();

        /// <summary>
        /// A procedure that still has a main assessment item cannot be deleted, even a deleted one,
        /// because HasAnyAssessmentItem uses the unfiltered GetAssessmentItems.
        /// </summary>
        public override bool IsDeletable => base.IsDeletable && !HasAnyAssessmentItem;

        /// <summary>
        /// Enthält Soll-Haben-Kontentyp.
        /// </summary>
        public IInternalAccountType AccountTypeDegreeInternal { get; private set; }

        /// <summary>
        /// Gibt die Arbeitsumgebung zurück, für die dieses Verfahren
        /// gilt.
        /// </summary>
        public IAccountingUnit AccountingUnit { get; private set; }
        public IDocumentType DocumentType { get; private set; }
        /// <summary>
        /// Returns empty while no data version exists. Otherwise it returns the last version's
        /// value, which ProceedingData sets to empty when the matching flag is off.
        /// </summary>
        public string NameContainerPreliminary => !HasData ? string.Empty : GetLast().NameContainerPreliminary;
        public string NameContainerBreakCondition => !HasData ? string.Empty : GetLast().NameContainerBreakCondition;
        public string NameContainerParallelClosing => !HasData ? string.Empty : GetLast().NameContainerParallelClosing;
        /// <summary>
        /// AccountTypeDegreeDouble is set only by the full constructor. After the configuration
        /// constructor, this property dereferences null.
        /// </summary>
        public IMandatoryClient MandatoryClient => AccountTypeDegreeDouble.MandatoryClient;

        /// <summary>
        /// A configuration is accepted only if it already points to this procedure. Adding the same
        /// instance twice is ignored.
        /// </summary>
        public void Add(IAccountConfiguration accountConfiguration)
        {
            Condition.ArgumentIsNotNull(accountConfiguration, nameof(accountConfiguration), $"{Resources.CaptionProceeding}:{string.Format(Resources.MessageValueToAddIsNull, Resources.CaptionAccountConfiguration)}");
            // The owner is compared by reference, so a configuration built for another Proceeding
            // instance is rejected.
            Condition.ArgumentIs(accountConfiguration, (IAccountConfiguration ac) => ac.Proceeding == this, nameof(accountConfiguration), $"{Resources.CaptionProceeding}:{Resources.MessageAccountConfigurationProceedingInvalid}");
            if (!_accountConfigurations.Contains(accountConfiguration))
            {
                _accountConfigurations.Add(accountConfiguration);
            }
        }

        /// <summary>
        /// Same rules as for configurations: the item must point to this procedure, and duplicates
        /// are ignored. The rejection message here is empty.
        /// </summary>
        public void Add(IAssessmentItemBase assessmentItem)
        {
            Condition.ArgumentIsNotNull(assessmentItem, nameof(assessmentItem), $"{Resources.CaptionProceeding}:{string.Format(Resources.MessageValueToAddIsNull, Resources.CaptionAssessmentItem)}");
            Condition.ArgumentIs(assessmentItem, (IAssessmentItemBase ai) => ai.Proceeding == this, nameof(assessmentItem), "");
            if (!_assessmentItems.Contains(assessmentItem))
            {
                _assessmentItems.Add(assessmentItem);
            }
        }

        /// <summary>
        /// Gibt die Kontenkonfigurationen zurück, für die eine regelmäßige
        /// Freigabe erforderlich ist.
        /// </summary>
        /// <param name="containerClass">Die gewünschte Container-Ordnungsklasse. Optional.</param>
        /// <returns>Eine Auflistung mit Kontenkonfigurationen, für die eine regelmäßige Freigabe erforderlich ist.</returns>
        public IEnumerable<IAccountConfiguration> GetAccountConfigurationsPeriodicalCommitment(ContainerClass containerClass = ContainerClass.All)
        {
            // With ContainerClass.All, the filter ignores each configuration's class. With a
            // specific class, it keeps configurations of that class plus those marked All. For
            // example, Subordinate yields the Subordinate and All configurations, but never Main.
            System.Func<IAccountConfiguration, bool> pr;
            if (containerClass == ContainerClass.All)
            {
                pr = (ac) => ac.HasPeriodicalCommitment;
            }
            else
            {
                pr = (ac) => ac.HasPeriodicalCommitment && (ac.ContainerClass == containerClass || ac.ContainerClass == ContainerClass.All);
            }
            return GetAvailableAccountConfigurations()
                .Where(pr);
        }

        /// <summary>
        /// Gibt eine Auflistung zurück, die die definierten
        /// Erfassungsmerkmalkarteikarten enthält.
        /// </summary>
        /// <returns>Eine Auflistung der definierten Erfassungsmerkmalkarteikarten</returns>
        public IEnumerable<IMainAccount> GetAccountsAvailableAssessmentItems() => GetAvailableAssessmentItems()
                .Select(ai => ai.MainAccount)
                .ToList();

        /// <summary>
        /// Gibt eine Auflistung zurück, die die verwendeten Ergebniskonten im Vorlagensystem enthält.
        /// </summary>
        /// <returns>Eine Auflistung der verwendeten Ergebniskonten im Vorlagensystem</returns>
        public IEnumerable<IInternalAccount> GetAccountsTemplateDegreeInternal() => GetAvailableAssessmentItemsSubordinateIncluded()
                .SelectMany(ai => ai.GetCompleteTemplatesAccountingDegreeInternal())
                .SelectMany(t => t.GetTemplateItems())
                .Select(ti => ti.Account)
                .Distinct();

        /// <summary>
        /// Gibt eine Karteikarte des Erfassungsmerkmals zurück.
        /// </summary>
        /// <param name="account">Ein Kontenobjekt, nachdem der Karteikarte gesucht wird.</param>
        /// <returns>Eine Karteikarte des Erfassungsmerkmals zurück</returns>
        public IAssessmentItemBase GetAssessmentItem(IMainAccount account)
        {
            // First throws when no item matches. The search covers only non-main items and
            // includes deleted ones.
            if (account is null)
            {
                throw new System.ArgumentNullException(nameof(account));
            }
            return GetAssessmentItemsSubordinateIncluded()
                .First(ai => ai.MainAccount.Equals(account));
        }

        /// <summary>
        /// Gibt eine Auflistung zurück, die die definierten
        /// Erfassungsmerkmalkarteikarten enthält.
        /// </summary>
        /// <returns>Eine Auflistung der definierten Erfassungsmerkmalkarteikarten</returns>
        public IEnumerable<IAssessmentItem> GetAssessmentItems() => _assessmentItems
                .Where(ai => ai.ContainerType == ContainerType.Main)
                .Cast<IAssessmentItem>()
                .OrderBy(ai => ai.Number);

        /// <summary>
        /// Holt alle hinterlegten Karteikarten im Verfahren.
        /// </summary>
        /// <returns>Eine Auflistung der definierten Erfassungsmerkmalkarteikarten</returns>
        public IEnumerable<IAssessmentItemBase> GetAssessmentItemsComplete() => _assessmentItems.OrderBy(ai => ai.Number);

        /// <summary>
        /// Gibt eine Auflistung zurück, die die definierten
        /// Erfassungsmerkmalkarteikarten enthält.
        /// </summary>
        /// <returns>Eine Auflistung der definierten Erfassungsmerkmalkarteikarten</returns>
        public IEnumerable<IAssessmentItemBase> GetAssessmentItemsSubordinateIncluded() => _assessmentItems
                .OrderBy(ai => ai.Number);

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren Kontenkonfigurationen zurück.
        /// </summary>
        /// <returns>Eine Auflistung der verfügbaren Kontenkonfigurationen</returns>
        public IEnumerable<IAccountConfiguration> GetAvailableAccountConfigurations() => _accountConfigurations.Where(ac => !ac.IsDeleted);

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren Kontenkonfigurationen mit
        /// hinterlegter Zinsbindung zurück.
        /// </summary>
        /// <param name="account">Ein Kontenobjekt, nach dem gesucht werden soll.</param>
        /// <returns>Eine Auflistung der verfügbaren Kontenkonfigurationen mit hinterlegter Zinsbindung</returns>
        public IEnumerable<IAccountConfiguration> GetAvailableAccountConfigurationsWithAccountMonitoring(IMainAccount account)
        {
            // Configurations are matched to the account by reference.
            Condition.ArgumentIsNotNull(account, nameof(account));
            return GetAvailableAccountConfigurationsWithAccountMonitoring()
                .Where(ac => ac.AccountMonitoring == account);
        }

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren Unterkonten zurück,
        /// für die die angegebene Kontenkonfigurationsart zutrifft.
        /// </summary>
        /// <param name="configurationType">Die gewünschte Kontenkonfigurationsart.</param>
        /// <returns>Eine Auflistung der verfügbaren Unterkonten, für die die angegebene Kontenkonfigurationsart zutrifft</returns>
        public IEnumerable<IInternalAccount> GetAvailableAccounts(AccountConfigurationType configurationType) => GetAvailableAccountConfigurations()
                .Where(ac => ac.ConfigurationType == configurationType)
                .Select(ac => ac.AccountDegreeInternal)
                .ToList();

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren Kontenwerte zurück,
        /// für die eine Zinsbindung hinterlegt wurde.
        /// </summary>
        /// <returns>Eine Auflistung der verfügbaren Kontenwerte, für die eine Zinsbindung hinterlegt ist</returns>
        public IEnumerable<IMainAccount> GetAvailableAccountsMonitoring() => GetAvailableAccountConfigurations()
            .Where(ac => ac.HasAccountMonitoring)
            .Select(ac => ac.AccountMonitoring)
            .Distinct();

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren Karteikarten des
        /// Erfassungsmerkmals zurück.
        /// </summary>
        /// <returns>Eine Auflistung der verfügbaren Karteikarten des Erfassungsmerkmals</returns>
        public IEnumerable<IAssessmentItem> GetAvailableAssessmentItems() => GetAssessmentItems()
                .Where(ai => !ai.IsDeleted);

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren Karteikarten des Erfassungsmerkmals zurück,
        /// die für versionierte Daten hinterlegt wurden.
        /// </summary>
        /// <returns>Eine Auflistung der verfügbaren Karteikarten des Erfassungsmerkmals, die für versionierte Daten hinterlegt wurden</returns>
        public IEnumerable<IAssessmentItemBase> GetAvailableAssessmentItemsComplete() => GetAssessmentItemsComplete()
                .Where(ai => !ai.IsDeleted);

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren untergeordneten
        /// Karteikarten des Erfassungsmerkmals zurück.
        /// </summary>
        /// <returns>Eine Auflistung der verfügbaren untergeordneten Karteikarten des Erfassungsmerkmals</returns>
        public IEnumerable<IAssessmentItemSubordinate> GetAvailableAssessmentItemsSubordinate() => _assessmentItems.Where(ai => ai.IsSubordinate && !ai.IsDeleted)
            .Cast<IAssessmentItemSubordinate>();

        /// <summary>
        /// When accounts is empty, the result is empty. Each item is tested with Contains, so a
        /// large list costs a linear search for every item.
        /// </summary>
        public IEnumerable<IAssessmentItemBase> GetAvailableAssessmentItemsSubordinateIncluded(IEnumerable<IMainAccount> accounts) => GetAvailableAssessmentItemsSubordinateIncluded()
                .Where(ai => accounts.Contains(ai.MainAccount));

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren untergeordneten
        /// Karteikarten des Erfassungsmerkmals zurück.
        /// </summary>
        /// <returns>Eine Auflistung der verfügbaren untergeordneten Karteikarten des Erfassungsmerkmals</returns>
        public IEnumerable<IAssessmentItemBase> GetAvailableAssessmentItemsSubordinateIncluded() => GetAssessmentItemsSubordinateIncluded()
                .Where(ai => !ai.IsDeleted);

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren, exklusiven
        /// Karteikarten des Erfassungsmerkmals zurück.
        /// </summary>
        /// <returns>Eine Auflistung der verfügbaren, exklusiven Karteikarten des Erfassungsmerkmals</returns>
        public IEnumerable<IAssessmentItem> GetAvailableExclusiveInventoryCards() => GetExclusiveInventoryCards()
                .Where(ic => !ic.IsDeleted);

        /// <summary>
        /// Gibt eine Auflistung zurück, die die verfügbaren Konten
        /// im Verfahren zurück.
        /// </summary>
        /// <returns>
        /// Eine Auflistung derverfügbaren Konten im
        /// Verfahren.
        /// </returns>
        public IEnumerable<IInternalAccount> GetAvailableInternalAccounts() => GetAvailableAccountConfigurations()
                .Select(ac => ac.AccountDegreeInternal);

        /// <summary>
        /// Gibt eine Auflistung zurück, die die exklusiven
        /// Karteikarten des Erfassungsmerkmals zurück.
        /// </summary>
        /// <returns>Eine Auflistung der exklusiven Karteikarten des Erfassungsmerkmals zurück</returns>
        public IEnumerable<IAssessmentItem> GetExclusiveInventoryCards() => _assessmentItems.Where(ai => ai.IsExclusiveInventoryCard)
        .Cast<IAssessmentItem>();

        /// <summary>
        /// Gibt eine Auflistung zurück, die die die Gegenkonten mit
        /// explizit angegebenem Kantenkontenwert enthält.
        /// </summary>
        /// <returns>Eine Auflistung der Gegenkonten mit explizit angegebenem Kontenwert</returns>
        public IEnumerable<IMainAccount> GetExplicitAccountsContra() => GetAvailableAccountConfigurations()
                .Where(ac => ac.HasExplicitAccountContra)
                .Select(ac => ac.AccountContra).Distinct();

        /// <summary>
        /// Gibt eine Auflistung zurück, die die Funktionskonfigurationen
        /// des Verfahrens entsprechend des Prädikats enthält.
        /// </summary>
        /// <param name="predicate">Das Prädikat, das von den zurückgegebenen Funktionskonfigurationen befriedigt werden muss.</param>
        /// <returns>Eine Auflistung der Funktionskonfiguration des Verfahrens entsprechend des Prädikats</returns>
        public IEnumerable<IFunctionConfiguration> GetFunctionConfigurations(System.Predicate<IFunctionConfiguration> predicate) => GetAvailableAccountConfigurations()
                .SelectMany(ac => ac.GetFunctionConfigurations(predicate));

        /// <summary>
        /// Gibt eine Auflistung zurück, die die Funktionskonfigurationen
        /// des Verfahrens enthält, bei denen eine regelmäßige Freigabe
        /// erforderlich ist.
        /// </summary>
        /// <param name="containerClass">Die gewünschte Container-Ordnungsklasse. Optional.</param>
        /// <returns>Eine Auflistung der Funktionskonfiguration des Verfahrens, bei denen eine regelmäßige Freigabe erforderlich ist</returns>
        public IEnumerable<IFunctionConfiguration> GetFunctionConfigurationsPeriodicalCommitment(ContainerClass containerClass = ContainerClass.All) => GetAccountConfigurationsPeriodicalCommitment(containerClass)
                .SelectMany(ac => ac.GetAvailableFunctionConfigurations());

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren Kontenkonfigurationen mit
        /// hinterlegter Zinsbindung zurück.
        /// </summary>
        /// <returns>Eine Auflistung der verfügbaren Kontenkonfigurationen mit hinterlegter Zinsbindung</returns>
        private IEnumerable<IAccountConfiguration> GetAvailableAccountConfigurationsWithAccountMonitoring() => GetAvailableAccountConfigurations()
                .Where(ac => ac.HasAccountMonitoring);

        /// <summary>
        /// Gibt eine Auflistung der Unterkonten zurück,
        /// bei denen eine regelmäßige Freigabe erforderlich ist.
        /// </summary>
        /// <returns>Eine Auflistung der Unterkonten, bei denen eine regelmäßige Freigabe erforderlich ist</returns>
        public IEnumerable<IInternalAccount> GetInternalAccountsPeriodicalCommitment() => GetAccountConfigurationsPeriodicalCommitment()
                .Select(ac => ac.AccountDegreeInternal);

        /// <summary>
        /// Gibt eine Auflistung der Unterkonten zurück,
        /// für die eine Zinsbindung erforderlich ist.
        /// </summary>
        /// <returns>Eine Auflistung der Unterkonten, für die eine Zinsbindung erforderlich ist</returns>
        public IEnumerable<IInternalAccount> GetInternalAccountsWithAccountMonitoring() => GetAvailableAccountConfigurations()
                .Where(ac => ac.HasAccountMonitoring)
                .Select(ac => ac.AccountDegreeInternal);

        /// <summary>
        /// Gibt eine Auflistung der verfügbaren Kontenwerte der
        /// Kontenkonfigurationen zurück.
        /// </summary>
        /// <returns>Eine Auflistung der verfügbaren Kontenwerte der Kontenkonfigurationen</returns>
        public IEnumerable<IMainAccount> GetMainAccountsAvailableAccountConfigurations() => GetAvailableAccountConfigurations()
                .Select(ac => ac.AccountContra)
                .Concat(GetAvailableAccountConfigurations()
                .Where(ac => ac.HasAccountContraDifference)
                .Select(ac => ac.AccountContraDifference));

        /// <summary>
        /// Prüft, ob Erfassungsmerkmalkarteikarten zum angegebenen Kontenwert vorhanden sind.
        /// </summary>
        /// <param name="account">Kontenobjekt, nach dem gesucht wird.</param>
        /// <returns>  <c>true</c> falls Erfassungsmerkmalkarteikarten zum angegebenen Kontenwert vorhanden sind, andernfalls <c>false</c>.</returns>
        public bool HasAssessmentItem(IMainAccount account) => GetAssessmentItemsComplete()
                .Any(ai => ai.MainAccount == account);

        /// <summary>
        /// Prüft, ob die Zinsbindung für den angegebenen Kontenwert nur in einem Kontenkonfiguration zutrifft.
        /// </summary>
        /// <param name="account">Kontenobjekt, nach dem gesucht wird.</param>
        /// <returns><c>true</c>, wenn Kontenkonfiguration eindeutig ist, andernfalls <c>false</c>.</returns>
        public bool IsUniqueAccountMonitoring(IMainAccount account)
        {
            // The result is true when all matching configurations share one class, Main or
            // Subordinate. It is also true when none match, because All on an empty array returns
            // true. Configurations whose class is All make it false.
            Condition.ArgumentIsNotNull(account, nameof(account));
            var availableAccountConfigurationsWithAccountMonitoring = GetAvailableAccountConfigurationsWithAccountMonitoring(account).ToArray();
            return availableAccountConfigurationsWithAccountMonitoring.All(ac => ac.ContainerClass == ContainerClass.Main)
                || availableAccountConfigurationsWithAccountMonitoring.All(ac => ac.ContainerClass == ContainerClass.Subordinate);
        }
    }
}
