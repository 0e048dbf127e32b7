/*
 * Builds a protocol report from DATEV book-stack rows. A caller fills a ReportParameter and passes
 * it to ReportCreator.Set. The overridden hooks RegisterData and SetParameter then read that
 * stored copy. RegisterData filters the rows through IsRowToProcess and turns each kept row into a
 * flat record of display values registered as the "Fehler" data source. SetParameter writes the
 * client, file, preview flag and user details as named parameters. Set must run first, because
 * both hooks dereference members of the stored parameter.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace BellaZo.IO.Datev.PresentationImport
{
    /// <summary>
    /// Input for one report run; Header and ReportFileName are recomputed from resources and
    /// IsPreview on every read.
    /// </summary>
    public struct ReportParameter
    {
        public Consolidation Consolidation { get; set; }
        public IMandatoryClient MandatoryClient { get; set; }
        public string ImportFile { get; set; }
        public IEnumerable<IIORowDatevBookStack> ImportData { get; set; }
        public User User { get; set; }
        public IAccountingUnit DefaultAccountingUnit { get; set; }
        public bool IsPreview { get; set; }
        /// <summary>
        /// Appends the preview caption only when IsPreview is true, so preview and final protocols
        /// get distinct titles.
        /// </summary>
        public string Header => Properties.Resources.CaptionProtocol + " " + Lib.Properties.Resources.CaptionDatev + "-" + Lib.Properties.Resources.CaptionImport + " " + (IsPreview==true ? Properties.Resources.CaptionPreview: string.Empty);
        /// <summary>
        /// Uses DateTime.Today in the current culture's short date format, so the name differs per
        /// day and locale; the preview caption follows the date with no separator.
        /// </summary>
        public string ReportFileName => Properties.Resources.CaptionProtocol + " " + Lib.Properties.Resources.CaptionDatev + "-" + Lib.Properties.Resources.CaptionImport + "-" + DateTime.Today.ToShortDateString() + (IsPreview == true ? Properties.Resources.CaptionPreview : string.Empty);
        public bool InformationCostCenterNotProcessed { get; set; }
        public bool InformationCostObjectNotProcessed { get; set; }
    }

    public class ReportCreator : Base.Lib.ReportCreator
    {
        private ReportParameter _reportParameter;

        protected override void RegisterData()
        {
            // Keeps only rows IsRowToProcess selects; each optional field falls back to
            // TextNotTransfered when its Has flag is false. RowNumber is shifted by two, so row 0
            // shows as 2.
            var importRowsWithErrors=_reportParameter.ImportData.Where(row => IsRowToProcess(row)).Select(rd => new
                        {
                        RowNumber = rd.RowNumber + 2,
                        rd.Amount,
                        Currency = rd.TagCurrencyToAbbreviation(_reportParameter.DefaultAccountingUnit),
                        AccountingSide = rd.AccountingSideToStringLong(),
                        Account = rd.Account.Number,
                        AccountContra = rd.AccountContra.Number,
                        AccountingKey = rd.AccountingKeyTransmitted,
                        DocumentNumber = rd.HasDocumentNumber == true ? rd.DocumentNumber : Properties.Resources.TextNotTransfered,
                        OpenItemNumber = rd.HasOpenItemNumber == true ? rd.OpenItemNumber : Properties.Resources.TextNotTransfered,
                        AccountingDate = rd.AccountingDate.ToShortDateString(),
                        rd.BookingText,
                        Identity = rd.HasBellaZoIdentity == true ? rd.BellaZoIdentity.ToString() : Properties.Resources.TextNotTransfered,
                        CostCenter = rd.HasCostCenter == true ? rd.AccountCostCenter.Number : Properties.Resources.TextNotTransfered,
                        CostObject = rd.HasCostObject == true ? rd.AccountCostObject.Number : Properties.Resources.TextNotTransfered,
                        MandateReferenceId = rd.HasMandateReferenceId == true ? rd.MandateReferenceId : Properties.Resources.TextNotTransfered,
                        Errors = rd.FullImportInformation.Errors.ToString()
                        });

            // ToList runs the deferred query once here, so the filter uses the parameter as stored
            // at this moment.
            base.RegisterData(importRowsWithErrors.ToList(), "Fehler");
        }

        /// <summary>
        /// MandatoryClient and User are dereferenced without null checks, so both must be set.
        /// </summary>
        protected override void SetParameter()
        {
            SetParameter("Protokoll.BellaZoMandant", _reportParameter.MandatoryClient.ToString());
            SetParameter("Protokoll.Importdatei", _reportParameter.ImportFile);
            SetParameter("Protokoll.Vorschau", _reportParameter.IsPreview);
            SetParameter("Benutzer.Name", _reportParameter.User.Name);
            SetParameter("Benutzer.Vorname", _reportParameter.User.ForeName);
            SetParameter("Benutzer.Login", _reportParameter.User.Login);
        }

        /// <summary>
        /// ReportParameter is a struct, so this stores a copy; call Set again after changing the
        /// caller's value.
        /// </summary>
        public void Set(ReportParameter parameter)
        {
            _reportParameter = parameter;
        }

        /// <summary>
        /// Prüft, ob der Buchungssatz im Protokoll erscheint, weil er nicht verarbeitet werden kann bzw. nicht importiert wurde
        /// </summary>
        private bool IsRowToProcess(IIORowDatevBookStack importData)
        {
            // In a final run, a row is listed exactly when it was not imported.
            if (_reportParameter.IsPreview == false)
                return !importData.WasImported;

            // In preview, a row is listed when it cannot be imported or its accounting circle
            // failed validation; for example, CanImport true with validation false is still
            // listed.
            return !importData.CanImport || !importData.IsAccountingCircleSuccessfullyValidated;
        }
    }
}
