using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Shared contract of assessment items and their supplements; most values are read per
	/// assessment schema.
	/// </summary>
	public interface IAssessmentItemBase : IVersionedDataObject<IAssessmentItemData>, INumberNameDescriptionObject, IChild, IUserDeletableObject, ITagHolderObject, IIdObject
	{
		/// <summary>
		/// False while the item may not be deleted (it is deleted or has data that stays).
		/// </summary>
		bool IsDeletable { get; }

		/// <summary>
		/// Extra data carried over by migration; check HasAdditionalMigrationData before reading
		/// it.
		/// </summary>
		string AdditionalMigrationData { get; }

		IAccountingUnit AccountingUnit { get; }

		/// <summary>
		/// Container type, which places the item in a break-condition, preliminary or
		/// parallel-closing area.
		/// </summary>
		ContainerType ContainerType { get; }
		
		bool HasAdditionalMigrationData { get; }
		
		/// <summary>
		/// IsAssessmentItem and IsSubordinate tell main items apart from supplements.
		/// </summary>
		bool IsAssessmentItem { get; }

		bool IsExclusiveInventoryCard { get; }

		bool IsExclusiveAssessmentItem { get; }
		
		bool IsSubordinate { get; }

		/// <summary>
		/// Main account that this item monitors.
		/// </summary>
		IMainAccount MainAccount { get; }

		IMandatoryClient MandatoryClient { get; }

		/// <summary>
		/// Konzession, die als Container fungiert.
		/// </summary>
		IProceeding Proceeding { get; }

		/// <summary>
		/// Bestandsnachweis-Objekt, bei dem ggf. ein zugehöriger Nachtrag angehängt ist.
		/// </summary>
		IAssessmentItem ParentAssessmentItem { get; }
		
		/// <summary> 
		/// Prüft ob eine <see cref="IChangeInValueBase"/> vorhanden ist.
		/// </summary>
		bool HasAnyChangeInValueBase();

        /// <summary>
        /// Prüft ob eine <see cref="IChangeInValueBase"/> vorhanden ist.
        /// </summary>
        /// <param name="assessmentSchemes">Schemata</param>
        bool HasAnyChangeInValueBase(IEnumerable<Assessment> assessmentSchemes);

        /// <summary> 
        /// Prüft ob eine <see cref="IChangeInValueBase"/> vorhanden ist.
        /// </summary>
        bool HasChangeInValueBase(Assessment assessmentSchema);

        /// Umgehungsmethode zur Ermittlung per Referenzübergabe # RDP-1948.
        bool HasChangeInValueLastDate(Assessment assessment);

        /// <summary>
        /// Bases under every schema, unlike the overload that takes one schema.
        /// </summary>
        IEnumerable<IChangeInValueBase> GetChangeInValueBase();

        /// <summary> 
        /// Ruft die <see cref="IChangeInValueBase"/> ab.
        /// Bezieht sich dabei immer auf den jeweiligen Vorgang aus dem die Methode über das Handle aufgerufen wird.
        /// Bsp.1: IAssessmentItem Vorgang, holt IChangeInValueBase von diesem Vorgang
        /// Bsp.2: IAssessmentItemSubordinate Vorgang, holt IChangeInValueBase von diesem Vorgang, (Bei Nachtragsberechnung wird ein zusätzliches IChangeInValueBase erstellt)
        /// Bsp.3: IAssessmentItem ruft Handle auf, das auf IAssessmentItemSubordinate zeingt, holt auch die IChangeInValueBase von diesem Vorgang
        /// </summary>
        IChangeInValueBase GetChangeInValueBase(Assessment assessmentSchema);

        /// Gibt die Anzahl der Perioden zurück.
		short GetChangeInValuePeriods(Assessment assessmentSchema);

		/// Gibt den Steuersatz zurück.
		short GetChangeInValueRatePercentage(Assessment assessmentSchema);

		/// <summary>
		/// Gibt die Periodengrenze der ersten Periode zurück. Der Wert entspricht dem der Property "Begin" von
		/// interface IChangeInValueData.
		/// </summary>
		DateTime GetChangeInValueFirstPeriodEnd(Assessment assessmentSchema);

		/// <summary>
		/// Gibt die Konfiguration zurück.
		/// </summary>
		IFunctionConfiguration GetChangeInValueFunctionConfiguration(Assessment assessmentSchema);

		/// <summary>
		/// Periodengrenze der letzten Periode. Zeit von interne Konto <see cref="GetChangeInValueAccount"/>.
		/// </summary>
		DateTime GetChangeInValueLastPeriodEnd(Assessment assessmentSchema);

		/// <summary>
		/// Start der Anzahl der Perioden im Belastungsbetrag der ersten Periode.
		/// </summary>
		decimal GetChangeInValueAmountStart(Assessment assessmentSchema);

        /// <summary>
        /// Gibt die Periodengrenze der letzten Position des Zinstilgungsplans zurück. Entspricht der GetChangeInValueBegin
        /// zuzüglich der Anzahl der Perioden mit der Datumsfunktion Jahr Addition #(Periode.Ende+RIA_PeriodenEnde).
        /// RIA_PeriodenEnde = GetChangeInValuePeriods(assessment)-1;
        /// </summary> 
        DateTime GetChangeInValueLastDate(Assessment assessmentSchema);

        /// Gibt den Beginn des Wertänderung für den Anfangsbestand #(Periode.Beginn+RIA_PeriodenEnde) zurück.
        DateTime GetChangeInValueBegin(Assessment assessmentSchema);

        /// Gibt den Beginn der neuen Periode des Wertänderungsbetrags (Beginn des darauf folgenden Geschäftsjahres) zurück.
        DateTime GetChangeInValueBeginNextDateBegin(Assessment assessmentSchema);

        /// Gibt an, ob Salden vorhanden sind.
        bool HasAnyBalance(Assessment assessmentSchema);

		/// Ruft das interne Konto der Wertänderungsfunktion ab.
		IInternalAccount GetChangeInValueAccount(Assessment assessmentSchema);
		
		/// <summary>
		/// Stored balances of this item for the schema.
		/// </summary>
		IEnumerable<FullBalance> GetBalances(Assessment assessmentSchema);

        /// <summary>
        /// Anhand vom Schema des Bestands wird das Datum der letzten Änderung der Salden angegeben.
        /// </summary>
        DateTime GetBalancesLastChange(Assessment assessmentSchema);


        /// <summary>
        /// Only those templates whose percentages are complete.
        /// </summary>
        IEnumerable<ITemplateAccountingDegreeInternal> GetCompleteTemplatesAccountingDegreeInternal();

		/// <summary>
		/// Adds several balances in one call; the overload below adds a single one.
		/// </summary>
		void Add(FullBalance[] balances);

        void Add(FullBalance balance);

		/// <summary>
		/// Attaches a value-change basis; one is expected per schema.
		/// </summary>
		void Add(IChangeInValueBase changeInValueBase);

        /// <summary>
        /// Stores the last value-change date for the schema.
        /// </summary>
        void Set(DateTime changeInValueLastDate, Assessment assessmentSchema);

        /// <summary>
        /// Anzahl der verbleibenden Perioden bis zum Enddatum der Wertbewegung anhand der Anzahl der vollen Tage. Es wird
        /// ignoriert, ob das Datum vor dem Ende der aktuellen Periode liegt.
        /// </summary>
        int GetChangeInValuePeriodsToEnd(DateTime date, Assessment assessmentSchema);

        /// <summary>
        /// Adds one template line to this item.
        /// </summary>
        void Add(ITemplateAccountingDegreeInternalItem templateItem);

		/// <summary>
		/// Ruft alle Templates für den Zinstilgungsplan ab.
		/// </summary>
		IEnumerable<ITemplateAccountingDegreeInternalItem> GetTemplateAccountingDegreeInternalItems(IInternalAccount account);

		/// <summary>
		/// Tells whether any template line posts to the account.
		/// </summary>
		bool HasTemplateAccountingDegreeInternalItem(IInternalAccount account);

		/// <summary>
		/// Tells whether the template for the account type is complete.
		/// </summary>
		bool IsCompleteTemplateAccountingDegreeInternal(IInternalAccountType accountType);

		/// <summary>
		/// Templates whether complete or not.
		/// </summary>
		IEnumerable<ITemplateAccountingDegreeInternal> GetAllTemplatesAccountingDegreeInternal();

		/// <summary>
		/// Template for one internal account type.
		/// </summary>
		ITemplateAccountingDegreeInternal GetTemplateAccountingDegreeInternal(IInternalAccountType accountType);
	}
}
