using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Import settings on top of IOParameter; the constructor sets defaults for the options that
    /// need a defined starting value.
    /// </summary>
    public class ImportParameter : IOParameter
    {
        public ImportParameter(
            IMandatoryClient mandatoryClient,
            IDatevFormat format,
            FileInfo fileInfo)
            : base(mandatoryClient,
                  format,
                  fileInfo)
        {
            // DateTime.MinValue stands for no accounting date set.
            AccountingDate = DateTime.MinValue;
            CreateMissingSplitRules = false;
            ReplaceAccountingKey40_80 = false;
            TagCurrencyHeader = string.Empty;
            // An empty array rather than null lets callers search it without a null check.
            GuidsAlreadyImported = new Guid[] { };
            Consolidation = Consolidation.Standard;
        }

        /// <summary>
        /// Alle Daten im Rohformat pro Zeile.
        /// </summary>
        public IEnumerable<string> RawImportData { get; set; }

        /// <summary>
        /// Die Daten im Rohformat als String.
        /// </summary>
        public string RawImportDataAsString
        {
            // Throws if RawImportData was never set, because it has no default.
            get
            {
                return RawImportData.Concat(Environment.NewLine);
            }
        }

        /// <summary>
        /// Der Importbuchungsstapel soll konsolidiert werden. Die zu konsolidierenden Dateien werden in FilesToConsolidate abgelegt.
        /// </summary>
        public IEnumerable<string> FilesToConsolidate { get; set; }

        /// <summary>
        /// Beinhaltet alle GUIDs der schon importierten BS oder wird zur Validierung benutzt (z.B. Konsolidierung).
        /// </summary>
        public Guid[] GuidsAlreadyImported { get; set; }

        public Consolidation Consolidation { get; set; }

        public IAccountingUnit AccountingUnit { get; set; }

        public Assessment AssessmentSchema { get; set; }

        public bool ProcessCostCenter { get; set; }

        public bool ProcessCostObject { get; set; }

        public bool CreateMissingBranchRulesForKost1 { get; set; }

        public bool CreateMissingBranchRulesForKost2 { get; set; }

        /// <summary>
        /// Erstellt fehlende Aufteilungsregeln. Falls dieser Parameter abgelehnt wird, wird auch keine Aufteilungsregel erstellt bzw. wird nicht ins Datenmodell geschrieben.
        /// </summary>
        public bool CreateMissingSplitRules { get; set; }

        public DateTime AccountingDate { get; set; }

        public IDocumentType DocumentType { get; set; }

        /// <summary>
        /// Datenimport aus einem DATEV-SAF CSV-Format.
        /// </summary>
        public bool IsImportFromDatev { get; set; }

        /// <summary>
        /// Lässt Buchungsschlüssel 40 die Buchungszeile Soll 0 Haben 0 zu und ersetzt Sie durch Buchungsschlüssel 80.
        /// </summary>
        public bool ReplaceAccountingKey40_80 { get; set; }

        /// <summary>
        /// Default-Kostenstelle, welche den Satzarten 0310,0910 zugeordnet wird, damit eine Zuordnung zu Finanzbuchhaltung entstehen kann.
        /// </summary>
        public IDatevAccountMapping MappingDefaultCostCenter { get; set; }

        /// <summary>
        /// Default-Kostenträger, welche den Satzarten 0310,0910 zugeordnet wird, damit eine Zuordnung zu Finanzbuchhaltung entstehen kann.
        /// </summary>
        public IDatevAccountMapping MappingDefaultCostObject { get; set; }

        public string TagCurrencyHeader { get; set; }

        public bool TryCreateMissingMappingByAccountNumber { get; set; }

        public bool TryCreateMissingPersonalAccounts { get; set; }

        public bool UpdateAddressData { get; set; }

        public bool UpdateBankAccountData { get; set; }

        public bool UpdateCommunicationData { get; set; }

        public bool UpdateContactNames { get; set; }

        public bool UpdateImpersonalAccountsAccountName { get; set; }

        public bool UpdatePersonalAccountsAccountName { get; set; }

        public bool UseCareDataSupporter { get; set; }
    }
}
