using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.ProceedingCreator.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.GARVALIA.ProceedingCreator
{
    /// <summary>
    /// Plugin zur Erstellung eines Verfahrens der Anlagenbuchhaltung.
    /// </summary>
    public sealed class PluginProceedingCreator : Plugin, IPluginProceedingCreator
    {
        /// <summary>
        /// Nummer zum Erwerb von Vermögen.
        /// </summary>
        private const string _ACCOUNT_NUMBER_ACQUISITION = "100";

        /// <summary>
        /// Nummer zur Wertsteigerung.
        /// </summary>
        private const string _ACCOUNT_NUMBER_APPRECIATIONS = "400";

        /// <summary>
        /// Nummer des Gegenbuchungskontos.
        /// </summary>
        private const string _ACCOUNT_NUMBER_CONTRA_DIFFERENCE = "800";

        /// <summary>
        /// Nummer zur Wertminderung.
        /// </summary>
        private const string _ACCOUNT_NUMBER_DEPRECIATION = "500";

        /// <summary>
        /// Nummer zum Verkauf von Vermögen.
        /// </summary>
        private const string _ACCOUNT_NUMBER_RETIREMENT = "200";

        /// <summary>
        /// Erstellung des Verfahrens.
        /// </summary>
        private IProceeding _created;

        /// <summary>
        /// Standardmustervorlage für Belegarten.
        /// </summary>
        private readonly string _defaultDocumentTypePattern = Resources.CaptionAssetsAccountingAbbreviation + "-{YYYY}";

        /// <summary>
        /// Initialisiert die <see cref="PluginProceedingCreator"/> Klasse.
        /// </summary>
        public PluginProceedingCreator()
            : base()
        {
            // Properties start as empty strings rather than null, so the IsNullOrEmpty fallbacks
            // in CreateProceeeding apply unless a caller sets values.
            DocumentTypePattern = _defaultDocumentTypePattern;
            ProceedingNumber = string.Empty;
            ProceedingName = string.Empty;
            ProceedingDescription = string.Empty;
        }

        /// <summary>
        /// Gibt die Geschäftseinheit zurück, der das Verfahren zugehörig ist.
        /// </summary>
        public IAccountingUnit AccountingUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Wenn der Wert "wahr" ist, darf das Verfahren auf mehrere Auftraggeber erstellt werden, wenn "falsch" muss das Verfahren auf einen Auftraggeber erstellt werden.
        /// </summary>
        public bool AreMultipleMandatoryClients
        {
            get;
            set;
        }

        /// <summary>
        /// Wenn der Wert "wahr" ist, werden Arbeitsfunktionen aus dem Verfahren im Containerprozess "Vorbereitung" ausgeführt und es können Anfangsbuchungen im Container gepflegt werden.
        /// </summary>
        public bool ConfigCotainerPreliminary
        {
            private get;
            set;
        }

        /// <summary>
        /// Wenn der Wert "wahr" ist, werden Arbeitsfunktionen bis zur Abschlussbuchung im Containerprozess ausgeführt und es können keine Buchungen auf Bestandskonten des jeweiligen Abbildungsbereichs nach der Abschlussbuchung erstellt werden.
        /// </summary>
        public bool ConfigureContainerBreakCondition
        {
            private get;
            set;
        }

        /// <summary>
        /// Wenn der Wert "wahr" ist, werden im Container die Nachlaufbuchungen in der Nebenbuchhaltung ausführt und in den Abbildungsbereichen vorgetragen.
        /// </summary>
        public bool ConfigureContainerParallelClosing
        {
            private get;
            set;
        }

        /// <summary>
        /// Gibt die Belegart zurück, die zur Erstellung des Verfahrens herangezogen werden soll.
        /// </summary>
        public IDocumentType DocumentType
        {
            get;
            set;
        }

        /// <summary>
        /// Gibt die Musterbezeichnung für die neuen Belegarten an.
        /// </summary>
        public string DocumentTypePattern
        {
            private get;
            set;
        }

        /// <summary>
        /// Gibt das Lokdierungsobjekt, welches das Erstellen von Verfahren ermöglicht, zurück oder legt dieses fest.
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade
        {
            get;
            set;
        }

        /// <summary>
        /// Gibt das Wiederholungsobjekt zurück oder legt dieses fest.
        /// </summary>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater
        {
            get;
            set;
        }

        /// <summary>
        /// Gibt die Verfahrensbeschreibung zurück, die zugewiesen werden soll, falls eine vorhanden ist.
        /// </summary>
        public string ProceedingDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Gibt die Verfahrensbezeichnung zurück, die zugewiesen werden soll, falls eine vorhanden ist.
        /// </summary>
        public string ProceedingName
        {
            get;
            set;
        }

        /// <summary>
        /// Gibt die Verfahrensnummer zurück, die zugewiesen werden soll, falls eine vorhanden ist.
        /// </summary>
        public string ProceedingNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Erstellt ein Anlagenverfahren mithilfe eines Abschreibungskontos.
        /// </summary>
        /// <param name="accountDepreciation">Ein Abschreibungskonto zum Auftraggeber, auf den das Verfahren erstellt werden soll.</param>
        public IProceeding Create(IMainAccount accountDepreciation)
        {
            // Prüfen der Parameter der Methode.
            accountDepreciation.ArgumentIsNotNull("accountDepreciation");

            // Nummer des Anlageverzeichnisses bestimmen.
            var accountTypeNumberAssessmentItems = GetAccountTypeNumberAssessmentItems(accountDepreciation.MandatoryClient, 100);

            // Prüfung, ob ein Verfahren auf den Auftraggeber angelegt werden darf.
            var mandatoryClient = accountDepreciation.MandatoryClient;
            // Rejects the client when any of the three type numbers derived from the chosen base
            // is taken. The search only checked the base itself, so with base 100 the numbers
            // base-101 and base-102 may still already exist for the client, and creating them
            // would produce duplicate type numbers.
            if (mandatoryClient.HasAvailableAccountTypeWithNumber(Resources.CaptionAssetsAccountingAbbreviation + "-" +
                    accountTypeNumberAssessmentItems)
             || mandatoryClient.HasAvailableAccountTypeWithNumber(Resources.CaptionAssetsAccountingAbbreviation + "-" +
                    (accountTypeNumberAssessmentItems + 1))
             || mandatoryClient.HasAvailableAccountTypeWithNumber(Resources.CaptionAssetsAccountingAbbreviation + "-" +
                    (accountTypeNumberAssessmentItems + 2)))
            {
                // Null means nothing was created, because the client already holds one of the
                // three type numbers. Callers must handle null as well as a created proceeding.
                return null;
            }

            // Aktion ausführen.
            if (PluginTransactionRepeater.Clone(Resources.QuestionTextSaveErrorRetry).Start(() => Create(accountDepreciation, accountTypeNumberAssessmentItems)))
            {
                // The field is set only on the last line of the private Create, so a run that
                // throws before the end leaves it unset for that attempt. Only when the repeater
                // reports success is it returned.
                return _created;
            }

            // Reached when the repeater gives up or reports failure. The caller gets null rather
            // than an exception.
            return null;
        }

        /// <summary>
        /// Erstellt ein Anlagevermögenshistorienblatt.
        /// </summary>
        /// <param name="number">Die Kontonummer.</param>
        /// <param name="name">Die Kontobezeichnung.</param>
        /// <param name="proceeding">Das Verfahren der Anlagebuchhaltung.</param>
        public IInternalAccount CreateAccountAssetHistorySheet(string number, string name, IProceeding proceeding)
        {
            // Prüfen der Parameter der Methodes.
            number.ArgumentIsNotNull("number");
            name.ArgumentIsNotNull("name");
            proceeding.ArgumentIsNotNull("proceeding");
            // The check runs after the null check, so a null number fails with the null message,
            // and blank or whitespace text fails here.
            number.ArgumentIs(n => !string.IsNullOrWhiteSpace(number), "string.IsNullOrWhiteSpace(number)");

            // The history sheet is created in the proceeding's internal degree type, which is the
            // history-sheet type set when the proceeding was built.
            return CreateAccountAssetHistorySheet(number, name, proceeding.AccountTypeDegreeInternal);
        }

        /// <summary>
        /// Erstellt ein Erfassungskonto zum Verfahrens.
        /// </summary>
        /// <param name="number">Die Kontonummer.</param>
        /// <param name="name">Die Kontobezeichnung.</param>
        /// <param name="proceeding">Das Verfahren der Anlagebuchhaltung.</param>
        public IMainAccount CreateAccountMonitoring(string number, string name, IProceeding proceeding)
        {
            // Prüfen der Parameter der Methodes.
            number.ArgumentIsNotNull("number");
            name.ArgumentIsNotNull("name");
            proceeding.ArgumentIsNotNull("proceeding");
            // Same rule as for the history sheet: a null number fails first, then a blank number
            // is rejected.
            number.ArgumentIs(n => !string.IsNullOrWhiteSpace(n), "string.IsNullOrWhiteSpace(n)");

            // The account is created in the proceeding's monitoring type, so it lands in that
            // type's first available class.
            return CreateAccountMonitoring(number, name, proceeding.AccountTypeAccountsMonitoring);
        }

        /// <summary>
        /// Erstellt ein Anlagenverfahren mithilfe eines Abschreibungskontos.
        /// </summary>
        /// <param name="accountDepreciation">Ein Abschreibungskonto zum Auftraggeber, auf den das Verfahren erstellt werden soll.</param>
        /// <param name="accountTypeNumberAssessmentItems">Die Kontenartnummer des Anlagenkataloges und des Anlagevermögenshistorienblattes.</param>
        private void Create(IMainAccount accountDepreciation, int accountTypeNumberAssessmentItems)
        {
            // Kontenarten des Anlagenkatalogs, der Erfassung und des Anlagevermögens erstellen.
            var accountTypeAssessmentItems = CreateAccountTypeAssessmentItems(accountDepreciation.MandatoryClient, accountTypeNumberAssessmentItems);
            // Each account type gets its own class right after the type is created, because the
            // account constructors later take the first available class of their type.
            CreateAccountClassFor(accountTypeAssessmentItems);

            var accountTypeAccountsMonitoring = CreateAccountTypeAccountsMonitoring(
                accountDepreciation.MandatoryClient, accountTypeNumberAssessmentItems + 1);
            CreateAccountClassFor(accountTypeAccountsMonitoring);

            // The history-sheet type is built on top of the catalogue type, so the catalogue type
            // has to exist first.
            var accountTypeAssetHistorySheet = CreateAccountTypeAssetHistorySheet(accountTypeAssessmentItems, accountTypeNumberAssessmentItems + 2);
            CreateAccountClassFor(accountTypeAssetHistorySheet);

            // Verfahren erstellen.
            var proceeding = CreateProceeeding(accountTypeAccountsMonitoring, accountTypeAssetHistorySheet);

            // Verfahrenskonfigurationen anlegen.
            CreateAccountConfigurations(proceeding, accountDepreciation, accountTypeAccountsMonitoring);

            // Assigned last so that a field holding a proceeding means every type, class, account
            // and configuration before it was saved without throwing.
            _created = proceeding;
        }

        /// <summary>
        /// Erstellt ein Anlagenverhistorienblatt mithilfe einer vorhanden Kontenart.
        /// </summary>
        /// <param name="number">Die Kontonummer.</param>
        /// <param name="name">Die Kontobezeichnung.</param>
        /// <param name="accountType">Die Kontenart für das Anlagevermögenshistorienblatt.</param>
        private IInternalAccount CreateAccountAssetHistorySheet(string number, string name, IInternalAccountType accountType)
        {
            // Anlagevermögenshistorienblatt erstellen.
            var accountAssetHistorySheet = new InternalAccount(accountType.GetAvailableAccountClasses().First());

            // Persistieren.
            PluginModelFacade.Save(accountAssetHistorySheet);

            CreateAccountData(number, name, accountAssetHistorySheet);

            return accountAssetHistorySheet;
        }

        /// <summary>
        /// Erstellt eine Kontenklasse mit dem jeweiligen Kontenart.
        /// </summary>
        /// <param name="accountType">Die Kontenart zur Erstellung der Kontenklasse.</param>
        private void CreateAccountClassFor(IAccountType accountType)
        {
            // Anlegen der Kontenklasse.
            var accountClass = new AccountClass(accountType);
            // The class is saved before its data object, which refers to it.
            PluginModelFacade.Save(accountClass);
            PluginModelFacade.Save(new AccountClassData(accountClass, "10", accountType.Name, string.Empty));
            // Registering the class on its type makes it visible to GetAvailableAccountClasses,
            // which the account creation relies on.
            accountClass.Type.Add(accountClass);
        }

        /// <summary>
        /// Erstellt die Kontenkonfigurationen im Verfahren für den Zugang.
        /// </summary>
        /// <param name="proceeding">Das zu erstellende Verfahren.</param>
        /// <param name="accountTypeAccountsMonitoring">Die Kontenklasse mit einem Erfassungskonto.</param>
        private void CreateAccountConfigurationAcquisition(IProceeding proceeding, IMainAccountType accountTypeAccountsMonitoring)
        {
            var accountConfiguration = new AccountConfiguration(
                proceeding, CreateAccountAssetHistorySheet(_ACCOUNT_NUMBER_ACQUISITION,
                AccountConfigurationTypeExtension.ToAccountName(AccountConfigurationType.Acquisition),
                proceeding.AccountTypeDegreeInternal), ContainerClass.All,
                false, AccountConfigurationType.Acquisition);
            var accountConfigurationData = new AccountConfigurationData(
                accountConfiguration, CreateAccountMonitoring(_ACCOUNT_NUMBER_ACQUISITION,
                    GetCaptionAccountMonitoring(AccountConfigurationType.Acquisition),
                    accountTypeAccountsMonitoring), GetAccountContraDifference(accountTypeAccountsMonitoring), true,
                    AccountConfigurationType.Acquisition.ToDisplayName(), AccountingSide.Debit);

            // Persistieren.
            PluginModelFacade.Save(accountConfiguration);
            PluginModelFacade.Save(accountConfigurationData);

            CreateFunctionConfigurations(accountConfiguration, GetPluginsWorkingFunctionsBasicAddition());
        }

        /// <summary>
        /// Erstellt die Kontenkonfigurationen im Verfahren für die Wertsteigerung.
        /// </summary>
        /// <param name="proceeding">Das zu erstellende Verfahren.</param>
        /// <param name="accountTypeAccountsMonitoring">Die Kontenklasse mit einem Erfassungskonto.</param>
        private void CreateAccountConfigurationAppreciation(IProceeding proceeding, IMainAccountType accountTypeAccountsMonitoring)
        {
            var accountConfiguration = new AccountConfiguration(
                proceeding, CreateAccountAssetHistorySheet(_ACCOUNT_NUMBER_APPRECIATIONS,
                AccountConfigurationTypeExtension.ToAccountName(AccountConfigurationType.Appreciation),
                proceeding.AccountTypeDegreeInternal), ContainerClass.All,
                false, AccountConfigurationType.Appreciation);
            var accountConfigurationData = new AccountConfigurationData(
                accountConfiguration, CreateAccountMonitoring(_ACCOUNT_NUMBER_APPRECIATIONS,
                    GetCaptionAccountMonitoring(AccountConfigurationType.Appreciation),
                    accountTypeAccountsMonitoring), GetAccountContraDifference(accountTypeAccountsMonitoring), true,
                    AccountConfigurationType.Appreciation.ToDisplayName(), AccountingSide.Debit);

            // Persistieren.
            PluginModelFacade.Save(accountConfiguration);
            PluginModelFacade.Save(accountConfigurationData);

            CreateFunctionConfigurations(accountConfiguration, GetPluginsWorkingFunctionsBasicAddition());
        }

        /// <summary>
        /// Erstellt die Kontenkonfigurationen im Verfahren für die Wertminderung.
        /// </summary>
        /// <param name="proceeding">Das zu erstellende Verfahren.</param>
        /// <param name="accountDepreciation">Das auf den Auftraggeber bezogene Abschreibungskonto.</param>
        private void CreateAccountConfigurationDepreciation(IProceeding proceeding, IMainAccount accountDepreciation)
        {
            // Only the depreciation configuration passes true for this flag. The other three pass
            // false.
            var accountConfiguration = new AccountConfiguration(
                proceeding, CreateAccountAssetHistorySheet(_ACCOUNT_NUMBER_DEPRECIATION,
                    AccountConfigurationTypeExtension.ToAccountName(AccountConfigurationType.Depreciation),
                    proceeding.AccountTypeDegreeInternal), ContainerClass.All,
                true, AccountConfigurationType.Depreciation);
            // No contra account is given here and the side is Undefined, unlike acquisition and
            // appreciation, which book on the debit side.
            var accountConfigurationData = new AccountConfigurationData(
                accountConfiguration, accountDepreciation, null, false,
                AccountConfigurationType.Depreciation.ToDisplayName(), AccountingSide.Undefined);

            // Persistieren.
            PluginModelFacade.Save(accountConfiguration);
            PluginModelFacade.Save(accountConfigurationData);

            // Depreciation gets the periodical work functions, while the other configurations get
            // the basic-addition functions.
            CreateFunctionConfigurations(accountConfiguration, GetDefaultPluginsWorkFunctionsPeriodical());
        }

        /// <summary>
        /// Erstellt die Kontenkonfigurationen im Verfahren für den Abgang.
        /// </summary>
        /// <param name="proceeding">Das zu erstellende Verfahren.</param>
        /// <param name="accountTypeAccountsMonitoring">Die Kontenklasse mit einem Erfassungskonto.</param>
        private void CreateAccountConfigurationRetirement(IProceeding proceeding, IMainAccountType accountTypeAccountsMonitoring)
        {
            var accountConfiguration = new AccountConfiguration(
                proceeding, CreateAccountAssetHistorySheet(_ACCOUNT_NUMBER_RETIREMENT, AccountConfigurationTypeExtension.ToAccountName(AccountConfigurationType.Retirement),
                proceeding.AccountTypeDegreeInternal), ContainerClass.All,
                false, AccountConfigurationType.Retirement);
            var accountConfigurationData = new AccountConfigurationData(
                accountConfiguration, CreateAccountMonitoring(_ACCOUNT_NUMBER_RETIREMENT,
                    GetCaptionAccountMonitoring(AccountConfigurationType.Retirement),
                    accountTypeAccountsMonitoring), GetAccountContraDifference(accountTypeAccountsMonitoring), true,
                    AccountConfigurationType.Retirement.ToDisplayName(), AccountingSide.Credit);

            // Persistieren.
            PluginModelFacade.Save(accountConfiguration);
            PluginModelFacade.Save(accountConfigurationData);

            CreateFunctionConfigurations(accountConfiguration, GetPluginsWorkingFunctionsBasicAddition());
        }

        /// <summary>
        /// Erstellt die Kontenkonfigurationen im Verfahren.
        /// </summary>
        /// <param name="proceeding">Das zu erstellende Verfahren.</param>
        /// <param name="accountDepreciation">Das auf den Auftraggeber bezogene Abschreibungskonto.</param>
        /// <param name="accountTypeAccountsMonitoring">Die Kontenklasse mit einem Erfassungskonto.</param>
        private void CreateAccountConfigurations(IProceeding proceeding, IMainAccount accountDepreciation, IMainAccountType accountTypeAccountsMonitoring)
        {
            // The order decides which configuration creates the shared contra account "800".
            // Acquisition comes first and creates it.
            CreateAccountConfigurationAcquisition(proceeding, accountTypeAccountsMonitoring);
            CreateAccountConfigurationRetirement(proceeding, accountTypeAccountsMonitoring);
            CreateAccountConfigurationAppreciation(proceeding, accountTypeAccountsMonitoring);
            // Depreciation uses the client's depreciation account passed in, not a new monitoring
            // account, and it has no contra account.
            CreateAccountConfigurationDepreciation(proceeding, accountDepreciation);
        }

        /// <summary>
        /// Erstellt die Kontenstammdaten des Kontos.
        /// </summary>
        /// <param name="account">Das Konto.</param>
        /// <param name="name">Die Kontobezeichnung.</param>
        /// <param name="number">Die Kontonummer.</param>
        private void CreateAccountData(string number, string name, IAccount account)
        {
            // Kontenstammdaten zum Haupbdkonto erstellen.
            var accountData = new AccountData(account, number, name, string.Empty, DateTime.Today.Date,
                AccountCategory.Asset, SubtotalCondition.Normal, false, true, true);

            PluginModelFacade.Save(accountData);

            // The account only knows its master data after this Add, even though the data object
            // has already been saved.
            account.Add(accountData);
        }

        /// <summary>
        /// Erstellt ein Konto.
        /// </summary>
        /// <param name="number">Die Kontonummer.</param>
        /// <param name="name">Die Kontobezeichnung.</param>
        /// <param name="accountType">Die Kontenart des Kontos.</param>
        private IMainAccount CreateAccountMonitoring(string number, string name, IMainAccountType accountType)
        {
            // Anteiliges Konto erstellen.
            var mainAccount = new MainAccount(accountType.GetAvailableAccountClasses().First());

            // Persistieren.
            PluginModelFacade.Save(mainAccount);

            CreateAccountData(number, name, mainAccount);

            // Registers the account with its class so that later lookups can find it by number,
            // such as the contra account search for "800".
            mainAccount.Class.Add(mainAccount);

            return mainAccount;
        }

        /// <summary>
        /// Erstellt eine Kontenart zum Erfassungskonto.
        /// </summary>
        /// <param name="mandatoryClient">Auftraggeber, dem die Kontenart zugeschrieben werden soll.</param>
        /// <param name="accountTypeNumber">Die Nummer der Kontenart.</param>
        private IMainAccountType CreateAccountTypeAccountsMonitoring(IMandatoryClient mandatoryClient, int accountTypeNumber)
        {
            // Kontenart des Erfassungskontos erstellen.
            var accountTypeAccountsMonitoring = new MainAccountType(mandatoryClient, true);
            // The type number is built the same way as in GetAccountTypeNumberAssessmentItems, so
            // the checks in Create and the numbers created here match.
            var accountTypeDataAccountsMonitoring = new AccountTypeData(accountTypeAccountsMonitoring,
                Resources.CaptionAssetsAccountingAbbreviation + "-" + accountTypeNumber,
                Resources.CaptionAccountTypeAccountsMonitoring, string.Empty, true);

            // Persistieren.
            PluginModelFacade.Save(accountTypeAccountsMonitoring);
            PluginModelFacade.Save(accountTypeDataAccountsMonitoring);

            // An open-item type is hung under the monitoring type, and the rule below links the
            // two. The open-item type's data has empty number and name.
            var individualAccountType = new OpenItemAccountType(accountTypeAccountsMonitoring);

            var individualAccountTypeData = new AccountTypeData(individualAccountType, string.Empty, string.Empty, string.Empty, true);

            PluginModelFacade.Save(individualAccountType);
            PluginModelFacade.Save(individualAccountTypeData);

            // The rule is saved only after both types and their data, since it refers to both.
            var accountTypeRuleAccountMonitoring = new AccountTypeRule(accountTypeAccountsMonitoring, individualAccountType);

            PluginModelFacade.Save(accountTypeRuleAccountMonitoring);

            return accountTypeAccountsMonitoring;
        }

        /// <summary>
        /// Erstellt eine Kontenart zum Anlagenkatalog.
        /// </summary>
        /// <param name="mandatoryClient">Auftraggeber, dem die Kontenart zugeschrieben werden soll.</param>
        /// <param name="accountTypeNumber">Die Nummer der Kontenart.</param>
        private IMainAccountType CreateAccountTypeAssessmentItems(IMandatoryClient mandatoryClient, int accountTypeNumber)
        {
            // Kontenart des Anlagenkataloges erstellen.
            var accountTypeAccountItems = new MainAccountType(mandatoryClient, true);
            var accountTypeDataAccountItems = new AccountTypeData(accountTypeAccountItems, Resources.CaptionAssetsAccountingAbbreviation + "-" + accountTypeNumber,
                Resources.CaptionAccountTypeAssessmentItems, string.Empty, true);

            // Persistieren.
            PluginModelFacade.Save(accountTypeAccountItems);
            PluginModelFacade.Save(accountTypeDataAccountItems);

            return accountTypeAccountItems;
        }

        /// <summary>
        /// Erstellt eine Kontenart zum Anlagevermögenshistorienblatt.
        /// </summary>
        /// <param name="accountTypeNumber">Die Nummer der Kontenart.</param>
        /// <param name="accountTypeAssessmentItems">Die Kontenart zum Anlagenkatalog.</param>
        private IInternalAccountType CreateAccountTypeAssetHistorySheet(IMainAccountType accountTypeAssessmentItems, int accountTypeNumber)
        {
            // Kontenart des Anlagevermögenshistorenblatts erstellen.
            var accountTypeAssetHistorySheet = new InternalAccountType(accountTypeAssessmentItems, true);
            var accountTypeDataAccountItems = new
                InternalAccountTypeData(accountTypeAssetHistorySheet, Resources.CaptionAssetsAccountingAbbreviation + "-" + accountTypeNumber,
                Resources.CaptionAccountTypeAssetHistorySheet, string.Empty, accountTypeAssessmentItems, true);

            // Persistieren.
            PluginModelFacade.Save(accountTypeAssetHistorySheet);
            PluginModelFacade.Save(accountTypeDataAccountItems);

            return accountTypeAssetHistorySheet;
        }

        /// <summary>
        /// Erstellt die Belegart im Fall, dass es diese im System nicht existiert.
        /// </summary>
        /// <param name="mandatoryClient">Der Auftraggeber, der die Belegart zugeschrieben werden soll.</param>
        private IDocumentType CreateDocumentType(IMandatoryClient mandatoryClient)
        {
            // Belegart erstellen.
            var documentType = new DocumentType();
            // The pattern defaults to the abbreviation followed by "-{YYYY}". A caller can
            // override it before Create runs.
            var documentTypeData = new DocumentTypeData(documentType, "10", GetDocumentTypeName(mandatoryClient), string.Empty,
                DocumentTypePattern, true, true);

            // Persistieren
            PluginModelFacade.Save(documentType);
            PluginModelFacade.Save(documentTypeData);

            return documentType;
        }

        /// <summary>
        /// Erstellt die Arbeitsfunktionskonfigurationen zum Verfahrenskonfigurationskonto.
        /// </summary>
        /// <param name="accountConfiguration">Verfahrenskonfigurationskonto.</param>
        /// <param name="workingFunctions">Arbeitsfunktionen.</param>
        private void CreateFunctionConfigurations(IAccountConfiguration accountConfiguration,
                                                  IEnumerable<IPluginWorkingFunction> workingFunctions)
        {
            // An empty sequence saves nothing. This is not treated as an error.
            foreach (var workingFunction in workingFunctions)
            {
                var functionConfiguration = new FunctionConfiguration(accountConfiguration, workingFunction);
                var functionConfigurationData = new FunctionConfigurationData(functionConfiguration, workingFunction.Name);

                PluginModelFacade.Save(functionConfiguration);
                PluginModelFacade.Save(functionConfigurationData);
            }
        }

        /// <summary>
        /// Erstellt das Verfahren.
        /// </summary>
        /// <param name="accountTypeAccountsMonitoring">Die Kontenart zum Anteilskonto.</param>
        /// <param name="accountTypeAssetHistorySheet">Die Kontenart zum Anlagehistorienblatt.</param>
        private IProceeding CreateProceeeding(IMainAccountType accountTypeAccountsMonitoring, IInternalAccountType accountTypeAssetHistorySheet)
        {
            // Anlagenverfahren erstellen.
            var proceeding = new Proceeding(GetAccountingUnit(), GetDocumentType(accountTypeAccountsMonitoring.MandatoryClient),
                                            accountTypeAssetHistorySheet.Main, accountTypeAssetHistorySheet);
            // An empty or null proceeding number falls back to "01", and an empty or null name
            // falls back to the generated name. The description is taken as given.
            var proceedingData = new ProceedingData(proceeding, string.IsNullOrEmpty(ProceedingNumber) ? "01" : ProceedingNumber,
                                                    string.IsNullOrEmpty(ProceedingName) ? GetProceedingName(accountTypeAccountsMonitoring.MandatoryClient) : ProceedingName,
                                                    ProceedingDescription, ConfigCotainerPreliminary, string.Empty,
                                                    ConfigureContainerBreakCondition, string.Empty, ConfigureContainerParallelClosing, string.Empty);

            // Persistieren.
            PluginModelFacade.Save(proceeding);
            PluginModelFacade.Save(proceedingData);

            return proceeding;
        }

        /// <summary>
        /// Gibt das Gegenbuchungskonto zurück.
        /// </summary>
        /// <param name="accountType">Die Kontenart zum Kontensaldo.</param>
        private IMainAccount GetAccountContraDifference(IMainAccountType accountType)
        {
            // Reuses an existing contra account "800" of the monitoring type. Only when none is
            // found is one created. Acquisition, retirement and appreciation all call this, so the
            // first call creates the account and later ones share it.
            return accountType.GetAvailableAccountByNumber(_ACCOUNT_NUMBER_CONTRA_DIFFERENCE)
                        as IMainAccount ?? CreateAccountMonitoring(_ACCOUNT_NUMBER_CONTRA_DIFFERENCE, Resources.CaptionAccountContraDifference, accountType);
        }

        /// <summary>
        /// Gibt die zum Verfahren gehörende Geschäftseinheit zurück.
        /// </summary>
        private IAccountingUnit GetAccountingUnit()
        {
            // Falls back to the facade default when no accounting unit was set.
            return AccountingUnit ?? PluginModelFacade.Default<IAccountingUnit>();
        }

        /// <summary>
        /// Gibt die zur Verfügung stehende Nummer für die Kontenart des Anlagenkataloges.
        /// </summary>
        /// <param name="mandatoryClient">Der Auftraggeber, in dem die Kontenart des Anlagenkataloges zugeschrieben werden soll.</param>
        /// <param name="partNumber">Der zugeschrieben Anteil der Nummer.</param>
        private int GetAccountTypeNumberAssessmentItems(IMandatoryClient mandatoryClient, int partNumber)
        {
            // Steps through hundreds until the client has no account type with the abbreviation
            // and that number. Example: with base 100 taken and 200 free, the result is 200. The
            // loop ends only when a free number is found.
            while (true)
            {
                var accountTypeNumberAssessmentItems = Resources.CaptionAssetsAccountingAbbreviation + "-" + partNumber;
                if (!mandatoryClient.HasAvailableAccountTypeWithNumber(accountTypeNumberAssessmentItems))
                {
                    return partNumber;
                }
                // Steps of 100 leave room for the +1 and +2 numbers used by the monitoring and
                // history-sheet types of the same proceeding.
                partNumber += 100;
            }
        }

        /// <summary>
        /// Gibt die Kontobezeichnung des Erfassungskontos zurück.
        /// </summary>
        /// <param name="accountConfigurationType">Der Verfahrenstyp des Kontos.</param>
        private string GetCaptionAccountMonitoring(AccountConfigurationType accountConfigurationType)
        {
            // Example: abbreviation, a space, the configuration's account name, then the
            // monitoring caption in parentheses with no space before "(".
            return Resources.CaptionAssetsAccountingAbbreviation + " " +
                    AccountConfigurationTypeExtension.ToAccountName(accountConfigurationType) + "(" +
                        Resources.CaptionAccountMonitoring + ")";
        }

        /// <summary>
        /// Gibt die Standard Arbeitsfunktionen zum Typ "Periodisch" zurück.
        /// </summary>
        private IEnumerable<IPluginWorkingFunction> GetDefaultPluginsWorkFunctionsPeriodical()
        {
            // Picks work functions by a fixed plugin id. When no loaded plugin has that id, the
            // depreciation configuration simply gets no function configurations.
            return Kernel.GetPlugins<IPluginWorkingFunction>().Where(wf => wf.PluginId == "74a3bc53-570f-48fb-b5c6-d64eb39da76f");
        }

        /// <summary>
        /// Gibt die vorhandene Belegart nach Bezeichnung zurück, ansonsten wird eine neue mit der gegeben Bezeichnung erstellt.
        /// </summary>
        /// <param name="mandatoryClient">Der Auftraggeber, auf den die Belegart bezogen ist.</param>
        private IDocumentType GetDocumentType(IMandatoryClient mandatoryClient)
        {
            // A preset document type is reused. Otherwise a new one is created with the same name
            // as the proceeding and with DocumentTypePattern.
            return DocumentType ?? CreateDocumentType(mandatoryClient);
        }

        /// <summary>
        /// Gibt die Name der Belegart zurück.
        /// </summary>
        private string GetDocumentTypeName(IMandatoryClient mandatoryClient)
        {
            return GetProceedingName(mandatoryClient);
        }

        /// <summary>
        /// Gibt die Grundhinzurechnungs Arbeitsfunktionen zurück.
        /// </summary>
        private IEnumerable<IPluginWorkingFunction> GetPluginsWorkingFunctionsBasicAddition()
        {
            // Returns every loaded plugin of type PluginWorkingFunctionBasicAddition. An empty
            // result leaves the configuration without function configurations.
            return Kernel.GetPlugins<IPluginWorkingFunction>().OfType<PluginWorkingFunctionBasicAddition>();
        }

        /// <summary>
        /// Gibt die Verfahrensbezeichnung zurück.
        /// </summary>
        /// <param name="mandatoryClient">Der Auftraggeber, für den das Verfahren erstellt wird.</param>
        private string GetProceedingName(IMandatoryClient mandatoryClient)
        {
            // Example: with multiple clients allowed, the name is the caption followed by the
            // client caption, ": " and the client number. Otherwise it is only the caption, so
            // proceedings of different clients get the same name.
            return Resources.CaptionAssetsAccounting +
                        (AreMultipleMandatoryClients ? Resources.CaptionMandatoryClient + ": " + mandatoryClient.Number
                            : string.Empty);
        }
    }
}
