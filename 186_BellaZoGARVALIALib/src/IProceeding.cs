using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Bestandsnachweis eines Sachzeitraumes.
	/// </summary>
	public interface IProceeding : IVersionedDataObject<IProceedingData>, IChild, INumberNameDescriptionObject, IUserDeletableObject
	{
		/// Gets the accounting unit.
		IAccountingUnit AccountingUnit { get; }

		/// Gets the document type of the proceeding.
		IDocumentType DocumentType { get; }

		/// Kontenart von Hauptkonten vom Typ DegreeDouble.
		IMainAccountType AccountTypeDegreeDouble { get; }

		/// Kontenart von Hauptkonten vom Typ AccountsMonitoring.
		IMainAccountType AccountTypeAccountsMonitoring { get; }

		/// Kontenart von internen Konten vom Typ DegreeInternal.
		IInternalAccountType AccountTypeDegreeInternal { get; }

        /// Gibt an, ob der Abschlussbereich vorhanden ist.
        bool HasContainerBreakCondition { get; }

        /// Gibt an, ob der Vorerfassungsbereich vorhanden ist.
        bool HasContainerPreliminary { get; }

		/// Gibt an, ob der gekoppelte Nachtrag vorhanden ist.
		bool HasContainerParallelClosing { get; }

		/// <summary>
		/// Client to which this proceeding belongs.
		/// </summary>
		IMandatoryClient MandatoryClient { get; }



        /// Name des Abschlussbereichs.
        string NameContainerBreakCondition { get; }

		/// Name des Vorerfassungsbereichs.
		string NameContainerPreliminary { get; }

		/// Name des gekoppelten Nachtrags.
		string NameContainerParallelClosing { get; }



        /// Bestände, die bei der Erstellung des Bestandsnachweises verwendet werden.
        IEnumerable<IMainAccount> GetAccountsAvailableAssessmentItems();

		/// <summary>
		/// Every account configuration defined in this proceeding.
		/// </summary>
		IEnumerable<IAccountConfiguration> GetAvailableAccountConfigurations();

		/// <summary>
		/// Main accounts that are referenced by account configurations.
		/// </summary>
		IEnumerable<IMainAccount> GetMainAccountsAvailableAccountConfigurations();

		/// <summary>
		/// Internal accounts filtered by configuration type.
		/// </summary>
		IEnumerable<IInternalAccount> GetAvailableAccounts(AccountConfigurationType configurationType);

		/// Konfigurationen für Zinstilgungspläne.
		IEnumerable<IAccountConfiguration> GetAccountConfigurationsPeriodicalCommitment(ContainerClass containerClass = ContainerClass.All);

		/// <summary>
		/// Configurations usable for the given monitored main account.
		/// </summary>
		IEnumerable<IAccountConfiguration> GetAvailableAccountConfigurationsWithAccountMonitoring(IMainAccount account);

		/// <summary>
		/// Internal accounts that have account monitoring attached.
		/// </summary>
		IEnumerable<IInternalAccount> GetInternalAccountsWithAccountMonitoring();

		/// <summary>
		/// Main accounts that can still be taken for monitoring.
		/// </summary>
		IEnumerable<IMainAccount> GetAvailableAccountsMonitoring();

		/// <summary>
		/// Internal accounts used as templates for internal degree postings.
		/// </summary>
		IEnumerable<IInternalAccount> GetAccountsTemplateDegreeInternal();

		/// <summary>
		/// Main accounts explicitly set as contra accounts.
		/// </summary>
		IEnumerable<IMainAccount> GetExplicitAccountsContra();

		/// <summary>
		/// Every internal account available in this proceeding.
		/// </summary>
		IEnumerable<IInternalAccount> GetAvailableInternalAccounts();

		/// Alle internen Konten, die beim Zinstilgungsplan verfügbar sind.
		IEnumerable<IInternalAccount> GetInternalAccountsPeriodicalCommitment();

		/// Konfigurationen für Wertänderungsfunktion.
		IEnumerable<IFunctionConfiguration> GetFunctionConfigurationsPeriodicalCommitment(ContainerClass containerClass = ContainerClass.All);

		/// Bestandsnachweise-Objekte.
		IEnumerable<IAssessmentItem> GetAssessmentItems();

		/// <summary>
		/// All items, including every kind of supplement.
		/// </summary>
		IEnumerable<IAssessmentItemBase> GetAssessmentItemsComplete();

		/// Bestandsnachweis-Objekte und gekoppelte Nachträge.
		IEnumerable<IAssessmentItemBase> GetAssessmentItemsSubordinateIncluded();

        /// Bestandsnachweis-Objekte von Bestandskonten
        IEnumerable<IAssessmentItem> GetAvailableAssessmentItems();

        /// Bestandsnachweis-Objekte, die Nachträge sind.
        IEnumerable<IAssessmentItemSubordinate> GetAvailableAssessmentItemsSubordinate();

		/// <summary>
		/// Items and supplements restricted to the given main accounts.
		/// </summary>
		IEnumerable<IAssessmentItemBase> GetAvailableAssessmentItemsSubordinateIncluded(
			IEnumerable<IMainAccount> accounts);

		/// Ruft ein Bestandsnachweis-Objekt mit dem Hauptkonto ab.
		IAssessmentItemBase GetAssessmentItem(IMainAccount account);

		/// Gibt an, ob ein Bestandsnachweis-Objekt mit diesem Hauptkonto vorhanden ist.
		bool HasAssessmentItem(IMainAccount account);

        /// wenn true, dann am übergebenen Konto noch kein Anlagennachweis oder Abschreibungsplan gebildet wurde.
        bool IsUniqueAccountMonitoring(IMainAccount account);

        /// Bestandsnachweis-Objekte und verfügbare Nachträge.
        IEnumerable<IAssessmentItemBase> GetAvailableAssessmentItemsComplete();

		/// Bestandsnachweis-Objekte und gekoppelte Nachträge.
		IEnumerable<IAssessmentItemBase> GetAvailableAssessmentItemsSubordinateIncluded();

		/// Exklusive Bestandkarteien oder Laufzeitdokumentationen im Bestand.
		IEnumerable<IAssessmentItem> GetExclusiveInventoryCards();

        /// Verfügbare Bestandkarteien oder Laufzeitdokumentationen.
        IEnumerable<IAssessmentItem> GetAvailableExclusiveInventoryCards();

        /// <summary>
        /// Adds an account configuration to this proceeding.
        /// </summary>
        void Add(IAccountConfiguration accountConfiguration);
		
		/// <summary>
		/// Adds an item or a supplement to this proceeding.
		/// </summary>
		void Add(IAssessmentItemBase assessmentItem);

        /// <summary>
        /// Function configurations for which predicate returns true.
        /// </summary>
        IEnumerable<IFunctionConfiguration> GetFunctionConfigurations(Predicate<IFunctionConfiguration> predicate);
    }
}
