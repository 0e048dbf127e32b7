/*
 * Builds the Excel protocol for a DATEV booking import from a ReportParameter. WriteToExcel
 * creates the workbook and worksheet, writes a header block and labelled detail rows, sets column
 * widths, writes the data rows and saves. All writing shares CurrentRowIndex from the base class.
 * Each writer fills cells on the current row, and the caller advances the index afterwards.
 * ToProcess selects rows by preview versus normal mode, and GetImportDataOrdered sorts rows
 * according to the consolidation.
 */
using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.PresentationImport.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.PresentationImport
{
    public partial class ExcelExporterImportProtocoll : ExcelExporterBase
    {
        /// <summary>
        /// One-based anchor column; every other column position in this class is written as an
        /// offset from it.
        /// </summary>
        private const int _FIRST_COLUMN = 1;

        /// <summary>
        /// Parameter, die für die Erstellung des Berichtes notwendig sind.
        /// </summary>
        private readonly ReportParameter _reportParameter;

        /// <summary>
        /// The default accounting unit goes to the base exporter, while the report parameter is
        /// kept for all later writing and filtering.
        /// </summary>
        public ExcelExporterImportProtocoll(IAccountingUnit defaultAccountingUnit, ReportParameter reportParameter) : base(defaultAccountingUnit)
        {
            _reportParameter = reportParameter;
        }

        /// <summary>
        /// The workbook must exist before the worksheet is created, and Save runs last.
        /// </summary>
        public override void WriteToExcel(string file)
        {
            CreateWorkBook(file);
            CreateWorksheet(Lib.Properties.Resources.CaptionDatev + "-" + Lib.Properties.Resources.CaptionImport);


            WriteHeaderRow(_FIRST_COLUMN, _reportParameter.Header);
            WriteDetailRow(_FIRST_COLUMN, PresentationImport.Properties.Resources.CaptionUser, _reportParameter.User.Name);
            WriteDetailRow(_FIRST_COLUMN, PresentationImport.Properties.Resources.CaptionImportFile, _reportParameter.ImportFile);
            WriteDetailRowMandatoryClient(_FIRST_COLUMN, _reportParameter.MandatoryClient);
            // DateTime.Now is read once so the date part and the time part come from the same
            // instant.
            var now = DateTime.Now;
            WriteDetailRow(_FIRST_COLUMN, PresentationImport.Properties.Resources.CaptionTimestampProcessed, now.ToShortDateString() + " " + now.ToLongTimeString());
            WriteDetailRow(_FIRST_COLUMN, PresentationImport.Properties.Resources.CaptionConsolidation, _reportParameter.Consolidation.ToDisplayName());
            // Skips one row as a blank line after the header block, then passes the index of the
            // row below it to RepeatRowsUntil.
            CurrentRowIndex++; 
            RepeatRowsUntil(CurrentRowIndex);

            SetColumnWidth();
            WriteDataRows();

            Save();
        }

        /// <summary>
        /// Column widths are 60, 26, 20 and 10. The wide first column holds labels and the wrapped
        /// error text.
        /// </summary>
        private void SetColumnWidth()
        {
            SetColumnWidth(_FIRST_COLUMN, 60);
            SetColumnWidth(_FIRST_COLUMN + 1, 26);
            SetColumnWidth(_FIRST_COLUMN + 2, 20);
            SetColumnWidth(_FIRST_COLUMN + 3, 10);
        }

        /// <summary>
        /// Filtert die Zeilen: Im Preview Mode werden nur die fehlerhaften angzeigt,
        /// im normalen Modus nur die, bei denen das Importieren fehlgeschlagen ist.
        /// </summary>
        private bool ToProcess(IIORowDatevBookStack importData)
        {
            // In preview a row is selected when it cannot be imported or its accounting circle
            // failed validation. For example, CanImport true with failed validation is still
            // selected. Outside preview only WasImported matters.
            return _reportParameter.IsPreview
                ? (importData.CanImport == false || importData.IsAccountingCircleSuccessfullyValidated == false)
                : importData.WasImported == false;
        }

        /// <summary>
        /// Liefert eine nach der Konsolidierung sortierte Liste an Buchungssätzen zurück.
        /// </summary>
        private System.Collections.Generic.IEnumerable<IIORowDatevBookStack> GetImportDataOrdered()
        {
            // Rows without a cost center get the key "#" plus their row number. Keys compare as
            // strings, so "#10" sorts before "#9".
            if (_reportParameter.Consolidation == Consolidation.SalaryCost1)
            {
                return _reportParameter.ImportData.OrderBy(id => id.HasCostCenter ? id.AccountCostCenter.Number : "#" + id.RowNumber);
            };

            if (_reportParameter.Consolidation == Consolidation.SalaryCost2)
            {
                return _reportParameter.ImportData.OrderBy(id => id.HasCostObject ? id.AccountCostObject.Number : "#" + id.RowNumber);
            }
            
            // Any other consolidation keeps the input order and returns the sequence unsorted.
            return _reportParameter.ImportData;
        }

        /// <summary>
        /// Schreibt eine Zeile des Berichtes. Es wird ein berechneter Text anstelle eines leeren Attributes geschrieben.
        /// </summary>
        private void WriteRow(IIORowDatevBookStack row)
        {
            // Zeilennummer
            WriteStrings(
                _FIRST_COLUMN,
                string.Format(PresentationImport.Properties.Resources.TextErrorImportRow, row.RowNumber + 2));
            // The heading shows RowNumber plus 2, so RowNumber 0 is printed as 2.
            SetStyleBold(CurrentRowIndex);
            CurrentRowIndex += 1;


            // Buchungssatz
            WriteStrings(_FIRST_COLUMN, Lib.Properties.Resources.CaptionAccountingDate + ": " + row.AccountingDate.ToShortDateString());
            // Cells in the same block share the current row, and the index is advanced only after
            // the block is written.
            WriteStrings(_FIRST_COLUMN + 1, Lib.Properties.Resources.CaptionTagDebitCredit + ": " + row.AccountingSideToStringLong());
            CurrentRowIndex += 1;

            // Betrag
            WriteStrings(_FIRST_COLUMN, PresentationImport.Properties.Resources.CaptionAmountSales + ": " + row.Amount.ToString("N"));
            // The currency abbreviation is resolved against the report's default accounting unit.
            WriteStrings(_FIRST_COLUMN + 1, Lib.Properties.Resources.CaptionTagCurrency + ": " + row.TagCurrencyToAbbreviation(_reportParameter.DefaultAccountingUnit));
            CurrentRowIndex += 1;
            
            // Konto, GegenKonto
            
            WriteStrings(_FIRST_COLUMN, Lib.Properties.Resources.CaptionAccount + ": " + (row.FullImportInformation.MissingOrInvalidAccount == false ? row.Account?.Number ?? PresentationImport.Properties.Resources.TextNotTransfered : PresentationImport.Properties.Resources.TextNotTransfered));
            // The contra account number is shown only when it is not flagged missing or invalid
            // and is not null. Otherwise TextNotTransfered is written.
            WriteStrings(_FIRST_COLUMN + 1, Lib.Properties.Resources.CaptionAccountContra + ": " + (row.FullImportInformation.MissingOrInvalidAccountContra == false ? row.AccountContra?.Number ?? PresentationImport.Properties.Resources.TextNotTransfered : PresentationImport.Properties.Resources.TextNotTransfered));
            // The accounting key goes to the fourth column and is written as transmitted, with no
            // fallback text.
            WriteStrings(_FIRST_COLUMN + 3, Lib.Properties.Resources.CaptionAccountingKey + ": " + row.AccountingKeyTransmitted);
            CurrentRowIndex += 1;

            // Belegnummer, OPostenNummer
            WriteStrings(_FIRST_COLUMN, string.Format(Lib.Properties.Resources.CaptionDocumentField, 1) + ": " + (row.HasDocumentNumber ? row.DocumentNumber : PresentationImport.Properties.Resources.TextNotTransfered));
            // An open item number missing on the row is replaced by TextNotTransfered, as for the
            // document number.
            WriteStrings(_FIRST_COLUMN + 1, PresentationImport.Properties.Resources.CaptionOpenItemNumber + ": " + (row.HasOpenItemNumber ? row.OpenItemNumber : PresentationImport.Properties.Resources.TextNotTransfered));
            CurrentRowIndex += 1;

            // BuchTxt
            WriteStrings(_FIRST_COLUMN, Lib.Properties.Resources.CaptionBookingText + ": " + row.BookingText);
            // The booking text is written unchanged, even when it is empty.
            CurrentRowIndex += 1;

            // Kostenstelle 1, Kostenstelle 2
            WriteStrings(_FIRST_COLUMN, string.Format(Lib.Properties.Resources.CaptionCostAbstract, 1) + ": " 
                + (row.HasCostCenter ? row.AccountCostCenter.Number : _reportParameter.InformationCostCenterNotProcessed ? PresentationImport.Properties.Resources.TextNotProcessed : PresentationImport.Properties.Resources.TextNotTransfered));
            // A missing cost object shows TextNotProcessed when the report flags cost objects as
            // not processed, and TextNotTransfered otherwise. The row index advances on the same
            // line.
            WriteStrings(_FIRST_COLUMN + 1, string.Format(Lib.Properties.Resources.CaptionCostAbstract, 2) + ": " 
                + (row.HasCostObject ? row.AccountCostObject.Number : _reportParameter.InformationCostObjectNotProcessed ? PresentationImport.Properties.Resources.TextNotProcessed : PresentationImport.Properties.Resources.TextNotTransfered)); CurrentRowIndex += 1;

            // Mandatsreferenz
            WriteStrings(_FIRST_COLUMN, Lib.Properties.Resources.CaptionMandateReferenceId + ": " + (row.HasMandateReferenceId ? row.MandateReferenceId : PresentationImport.Properties.Resources.TextNotTransfered))
                ; CurrentRowIndex += 1;

            // Identity
            WriteStrings(_FIRST_COLUMN, Lib.Properties.Resources.CaptionBellaZoIdentity + ": " + (!row.HasBellaZoIdentity ? PresentationImport.Properties.Resources.TextNotTransfered : row.BellaZoIdentity.ToString()));
            // The identity is converted with ToString only when HasBellaZoIdentity is true.
            CurrentRowIndex += 1;

            // Fehlermeldungen
            WriteStrings(_FIRST_COLUMN, PresentationImport.Properties.Resources.TextErrorStatus + ":");
            // The error label is made bold so it stands apart from the field rows.
            SetStyleBold(CurrentRowIndex);
            CurrentRowIndex += 1;

            // The full error text is wrapped inside the first column instead of spreading across
            // neighbouring cells.
            WriteStringsWrapText(_FIRST_COLUMN, row.FullImportInformation.Errors.ToString());
            CurrentRowIndex += 1;

            // This second increment leaves a blank separator row, so each entry takes 12 rows,
            // counting the blank one.
            CurrentRowIndex += 1;
        }
    }
}
