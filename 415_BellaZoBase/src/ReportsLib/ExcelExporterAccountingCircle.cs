/*
 * Renders accounting-circle rows into an Excel workbook, with one worksheet for each tuple of
 * account, full balance and row accounts. WriteToExcel creates the workbook, walks the tuples,
 * calls AddWorksheet for each and saves at the end. AddWorksheet settles the columns and page fit,
 * then writes the header, the column headings, an optional opening balance block, the rows grouped
 * by accounting circle (plain or compressed, with alternating shading), and either a simple sum
 * row or a closing balance block, before it aligns and hides columns. Every write step places
 * cells at CurrentRowIndex and then moves it down, so the order of these calls sets the sheet
 * layout. Progress is reported per worksheet in multi-account mode and per accounting circle
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportsLib {
    /// <summary>
    /// Stellt Buchungsstapel in einem Excel-Dokument darstellen.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "LocalVariableHidesMember")]
    public class ExcelExporterAccountingCircle : ExcelExporterAccountingRowAccount {
        /// <summary>
        /// Position der ersten AccountingCircle-Spalten
        /// </summary>
        private const int _FIRST_DATA_COLUMN = 2;
        /// <summary>
        /// Position des Bilanzto-Feed-Exports
        /// </summary>
        private const int _REPORT_INDEX_REPORT_FOR_AUDITING = 4;
        /// <summary>
        /// Ab dieser Anzahl Buchungsstapel wird der Fortschritt angezeigt.
        /// </summary>
        private const int _MAX_ACCOUNTING_CIRCLE_WITHOUT_PROGRESS = 100;
        /// <summary>
        /// Indiziert ob auf mehreren Worksheets gleichzeitgig berichtet wird.
        /// </summary>
        private bool _reportMultipleAccounts;
        /// <summary>
        /// Zu erstellnder Bericht, Default: einzelnen Bericht vorsehen
        /// </summary>
        private Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>>[] _tuplesAccountFullBalanceAccountingRowAccounts = new Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>>[0];

        /// <summary>
        /// Initialisiert eine neue Instanz für das Export-Objekt des Reports Buchungsstapel.
        /// </summary>
        /// <param name="defaultAccountingUnit">Zu verwendende Rechnungseinheit.</param>
        /// <param name="parameter">Report-Parameter für den Bericht Buchungsstapel.</param>
        public ExcelExporterAccountingCircle(IAccountingUnit defaultAccountingUnit, ReportParameterAccountingCircle parameter)
            : base(defaultAccountingUnit, parameter.Columns, parameter.HiddenColumns, parameter.DynamicColumns) {
            Condition.ArgumentIsNotNull(parameter, "parameter");

            ReportParameter = parameter;

            // These display flags are read once here, so the exporter uses the values the
            // parameter holds at construction time.
            StrikeoutCancelation = ReportParameter.StrikeoutCancelation;
            ShowColumnBalance = ReportParameter.ShowColumnBalance;
            ShowCompressed = ReportParameter.ShowCompressed;

            // All data cells are placed at FirstDataColumn plus the column index, so column index
            // 0 lands in sheet column 2 and column 1 stays free for the sum indicator column,
            // which HideNotVisibleColumns hides.
            FirstDataColumn = _FIRST_DATA_COLUMN;
        }

        /// <summary>
        /// Show der Fortschritt an, in Abhängigkeit der 
        /// Anzahl der aufrufenden AccountingCircles
        /// </summary>
        protected override bool EnforceWithProgress {
            get {
                // Only the first tuple is checked; an empty tuple array never forces progress.
                if (TuplesAccountFullBalanceAccountingRowAccounts.Length > 0) {
                    // Counts the distinct accounting circles among rows that are
                    // AccountingCircleRow and drops all other rows; 101 circles forces progress,
                    // while exactly 100 does not.
                    return TuplesAccountFullBalanceAccountingRowAccounts[0].Item3.Select(ra => ra.AccountingRow).OfType<AccountingCircleRow>().Select(r => r.AccountingCircle).Distinct().Count() > _MAX_ACCOUNTING_CIRCLE_WITHOUT_PROGRESS;
                }
                return false;
            }
        }

        /// <summary>
        /// Erste Datenspalte, wird wegen der Spalte für das Summenzeichen von LinkCompress verwendet.
        /// </summary>
        protected int FirstDataColumn { get; set; }

        /// <summary>
        /// Erhält die Berichtsparameter des Reports Buchungsstapel.
        /// </summary>
        /// <value>Berichtsparameter des Reports Buchungsstapel</value>
        public ReportParameterAccountingCircle ReportParameter { get; private set; }

        /// <summary>
        /// Tuple Konten, Saldo, Umbuchungen, für welche ein Report erzeugt werden soll.
        /// </summary>
        ///<value>
        ///Ein Tuple Konto is IsNull, wenn normale Erstellung eines Buchungsstaples erfolgen soll.
        ///Ist Konto aber Not Null, dann ist der Saldo auch Not Null und es kann ein Rechnungssaldo-Buchungsstapel erstellt werden.
        ///</value>
        public Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>>[] TuplesAccountFullBalanceAccountingRowAccounts {
            get
            {
                return this._tuplesAccountFullBalanceAccountingRowAccounts;
            }

            set
            {
                this._tuplesAccountFullBalanceAccountingRowAccounts = value;
                // Assigning the array is what switches multi-account mode, because the flag is
                // recomputed on every assignment and read by WriteToExcel and WriteRows.
                this._reportMultipleAccounts = value.AreMultiple();
            }
        }

        /// <summary>
        /// Schreibt diesen Report als Workbook in die Datei <paramref name="file"/>.
        /// </summary>
        /// <param name="file">File File which gets written.</param>
        public override void WriteToExcel(string file) {
            Condition.ArgumentIsNotNull(file, "file");

            // Export index 4 marks the auditing export, which later selects single-row column
            // headings, allows document export and changes the column width setup.
            IsReportForAuditing = SelectedExport == _REPORT_INDEX_REPORT_FOR_AUDITING;

            // A non-blank file name from the additional setup takes precedence over the file
            // argument.
            CreateWorkBook(!string.IsNullOrWhiteSpace(this.FileNameFromAdditionalSetup) ? this.FileNameFromAdditionalSetup : file);

            // The limit stays -1 in single-account mode, where ReportProgress is not called from
            // this loop.
            var progressionLimit = -1;
            if (this._reportMultipleAccounts) {
                progressionLimit = TuplesAccountFullBalanceAccountingRowAccounts.Length;
            }
            var count = 0;
            foreach (var tuple in TuplesAccountFullBalanceAccountingRowAccounts) {
                if (this._reportMultipleAccounts) {
                    // The counter is pre-incremented, so the first worksheet reports 1 of N.
                    ReportProgress(progressionLimit, ++count, GetTextProgressReportMultipleAccounts(tuple));
                }
                // Cancellation is only checked in multi-account mode and returns without calling
                // Save.
                if (this._reportMultipleAccounts && IsCancellationPending()) {
                    return;
                }
                AddWorksheet(tuple);
                if (this._reportMultipleAccounts) {
                    // The page layout view is switched on only when several worksheets are
                    // written.
                    SetPagelayoutView();
                }
            }

            Save();
        }

        /// <summary>
        /// Gibt die Anzahl Zeilen für einen ColumnHeading unter Berücksichtigung des Inhaltes
        /// dieser Zeile zurück.
        /// </summary>
        /// <param name="column">Name of Column</param>
        /// <param name="defaultLengthMergedHeading">Number of characters, a heading should use.</param>
        /// <returns>Number of rows this ColumnHeading need</returns>
        protected override int GetLengthColumnHeading(string column, int defaultLengthMergedHeading) {
            // The result is the Length of the heading entry at the column's index plus one; the
            // defaultLengthMergedHeading argument is not used.
            return ColumnHeadings.ElementAt(GetColumnIndex(column)).Length + 1;
        }

        /// <summary>
        /// Passt die Anzahl Seiten an, auf der dieses Dokument gedruckt wird.
        /// </summary>
        protected virtual void FitToPages() {
            // The default export scales the first argument with the visible column count in bands
            // of eight: fewer than 9 columns gives 1, 9 to 16 gives 2, 17 to 24 gives 3, 25 to 32
            // gives 4 and 33 or more gives 5, so 20 columns pass 3. The second argument is 9999 in
            // every branch. AddWorksheet calls this after UpdateVisibleColumns, so the count
            // reflects the selected export's column set.
            if (IsDefaultExport) {
                const int _NUMBER_OF_PAGES_EXTENDED = 1;
                const int _NUMBER_OF_PAGES_DISPLAY_LIMIT_EXTENDED = 9999;
                var countColumns = VisibleColumns.Length;

                if (countColumns < 9) {
                    base.FitToPages(_NUMBER_OF_PAGES_EXTENDED, _NUMBER_OF_PAGES_DISPLAY_LIMIT_EXTENDED);
                }
                else if (countColumns < 17) {
                    base.FitToPages(2, _NUMBER_OF_PAGES_DISPLAY_LIMIT_EXTENDED);                    
                }
                else if (countColumns < 25) {
                    base.FitToPages(3, _NUMBER_OF_PAGES_DISPLAY_LIMIT_EXTENDED);
                }
                else if (countColumns < 33) {
                    base.FitToPages(4, _NUMBER_OF_PAGES_DISPLAY_LIMIT_EXTENDED);
                }
                else {
                    base.FitToPages(5, _NUMBER_OF_PAGES_DISPLAY_LIMIT_EXTENDED);
                }
            }
            else {
                // Any non-default export always passes 1 and 9999, whatever the column count.
                const int _FIRST_NUMBER_OF_PAGES_EXTENDED = 1;
                const int _FIRST_NUMBER_OF_PAGES_DISPLAY_LIMIT_EXTENDED = 9999;
                base.FitToPages(_FIRST_NUMBER_OF_PAGES_EXTENDED, _FIRST_NUMBER_OF_PAGES_DISPLAY_LIMIT_EXTENDED);
            }
        }

        /// <summary>
        /// Gets additional information about the report.
        /// </summary>
        protected virtual IEnumerable<Tuple<string, string>> GetHeaderDetails() {
            // The order is assessment, then the accounting unit if one is set, then transaction
            // data, report period and, if needed, the view.
            return GetHeaderDetailsFirstPart().Concat(GetHeaderDetailsSecondPart());
        }
        /// <summary>
        /// Erzeugt die erste Hälfte der ErgänzungInformationen im ExcelReport
        /// </summary>
        /// <returns></returns>
        protected IEnumerable<Tuple<string, string>> GetHeaderDetailsFirstPart() {
            // The accounting unit line appears only when an explicit unit is set in the
            // parameters.
            if (ReportParameter.ExplicitAccountingUnit == null) {
                return new Tuple<string, string>[] { GetHeaderDetailAssessment(ReportParameter.Assessment) };
            }
            return new Tuple<string, string>[] {
                GetHeaderDetailAssessment(ReportParameter.Assessment),
                GetHeaderDetailAccountingUnit(ReportParameter.ExplicitAccountingUnit, ReportParameter.Quantified)
            };
        }
        /// <summary>
        /// Erzeugt die zweite Hälfte der ErgänzungInformationen im ExcelReport
        /// </summary>
        /// <returns></returns>
        protected IEnumerable<Tuple<string, string>> GetHeaderDetailsSecondPart() {
            var listForSecondPart = new List<Tuple<string, string>>() {
                GetHeaderDetailTransactionData(ReportParameter.TransactionData),
                GetHeaderDetailReportPeriod(ReportParameter.Begin, ReportParameter.End)
            };
            // The view line is added only when a compressed or consolidated view is active, so
            // GetHeaderDetailsView always has a non-empty answer when it is called from here.
            if (ReportParameter.ShowCompressed || ReportParameter.ShowConsolidated) {
                listForSecondPart.Add(new Tuple<string, string>(Resources.DisplayNameView, GetHeaderDetailsView()));
            }
            return listForSecondPart;
        }
        /// <summary>
        /// Bestimmt den Text für Ergänzungsinformationen zu den Ansichten wiefolgt:
        /// - kompakt und konsolidiert
        /// - kompakt
        /// - konsolidiert
        /// - normaler Bericht
        /// </summary>
        /// <returns></returns>
        private string GetHeaderDetailsView() {
            // Both flags together give the two view names joined by the localized word for "and".
            if (ReportParameter.ShowCompressed && ReportParameter.ShowConsolidated) {
                return Resources.DisplayNameCompressedView + " " + Resources.DisplayNameEnumBooleanTermAnd + " " + Resources.DisplayNameConsolidatedView;
            }
            if (ReportParameter.ShowCompressed) {
                return Resources.DisplayNameCompressedView;
            }
            if (ReportParameter.ShowConsolidated) {
                return Resources.DisplayNameConsolidatedView;
            }
            return string.Empty;
        }

        /// <summary>
        /// Ein Text, der angibt, welcher Bericht bzw. Worksheet gerade bearbeitet wird.
        /// </summary>
        /// <param name="tuple"></param>
        /// <returns></returns>
        [SuppressMessage("ReSharper", "UnusedParameter.Global")]
        protected virtual String GetTextProgressReportMultipleAccounts(Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>> tuple) {
            // Returns empty text by default; a derived class can override this to label each
            // worksheet in the progress display.
            return string.Empty;
        }

        /// <summary>
        /// Erhält die Bezeichnung des Arbeitsblattes.
        /// </summary>
        /// <param name="data">Objektdaten für das Worksheet.</param>
        protected virtual string GetWorksheetCaption(Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>> data) {
            // By default every worksheet gets the report header as its caption, whichever tuple it
            // shows.
            return ReportParameter.Header;
        }

        /// <summary>
        /// Aktualisiert die sichtbaren Spalten, abhängig vom selektierten Export-Format.
        /// </summary>
        protected virtual void UpdateVisibleColumns() {
            // The default export keeps its current visible columns. Export 2 and export 3 each
            // replace them with a fixed list of eleven columns: export 2 adds creation user and
            // time, and export 3 adds account and contra-account names instead. Any other
            // non-default index, such as the auditing export, keeps its columns but still has the
            // first and second visible indexes recomputed.
            if (!IsDefaultExport) {
                if (SelectedExport == 2) {
                    VisibleColumns = new[] { "ColumnCreationUserLogin", "ColumnCreationTime", "ColumnJournal", "ColumnAccountingDate", "ColumnDocumentDate", "ColumnDocumentNumber", "ColumnAccountingCircleText", "ColumnAccountNumber", "ColumnContraAccountNumber", "ColumnDebit", "ColumnCredit" };
                }
                else if (SelectedExport == 3) {
                    VisibleColumns = new[] { "ColumnJournal", "ColumnAccountingDate", "ColumnDocumentDate", "ColumnDocumentNumber", "ColumnAccountingCircleText", "ColumnAccountNumber", "ColumnAccountName", "ColumnContraAccountNumber", "ColumnContraAccountName", "ColumnDebit", "ColumnCredit" };
                }

                AssignIndexFirstAndSecondVisibleColumns();
            }
        }

        /// <summary>
        /// Schreibt in den Report Kopf.
        /// </summary>
        /// <param name="data">Objekt Daten</param>
        /// <param name="lastVisibleColumn">Last Visible Column.</param>
        protected virtual void WriteHeader(Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>> data, int lastVisibleColumn) {
            // The header spans from the column derived from the first visible column index to
            // lastVisibleColumn; WriteHeaderDetails uses the same start column so both blocks line
            // up.
            WriteShapeHeader(FirstDataColumn + IndexFirstVisibleColumn - 1, lastVisibleColumn, ReportParameter.Header, ReportParameter.HeaderAddOn);
        }

        /// <summary>
        /// Writes the report details into the header block.
        /// </summary>
        /// <param name="lastVisibleColumn">Index of last visible column of rectangle.</param>
        protected virtual void WriteHeaderDetails(int lastVisibleColumn) {
            var headerDetails = GetHeaderDetails();
            // The details block starts at the current row, directly below the header that
            // WriteHeader wrote.
            WriteShapeHeaderDetails(headerDetails.ToArray(), CurrentRowIndex, FirstDataColumn + IndexFirstVisibleColumn - 1, lastVisibleColumn);
        }

        private void AddWorksheet(Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>> data) {
            var excelExportDocumentExporterUtil = new ExcelExportDocumentExporterUtil(DynamicColumns, VisibleColumns.ToArray());
            // Documents are exported only when no print preview is running, the columns request a
            // document export, and the export is the default or the auditing one.
            if (!IsPrintPreview && excelExportDocumentExporterUtil.IsDocumentExportRequested()) {
                if (IsDefaultExport || IsReportForAuditing) {
                    // Each distinct accounting circle of this tuple's rows is handed over once for
                    // the document export.
                    DocumentExportResult = excelExportDocumentExporterUtil.ExportDocuemnts(GetAccountingCircles(data.Item3).ToArray(), (ExportDirectory), ReportParameter.ParentForm);
                }
                else {
                    // The result is reset for each worksheet, so a sheet that exports nothing
                    // never keeps the previous sheet's result.
                    DocumentExportResult = null;
                }
            }
            else {
                DocumentExportResult = null;
            }

            // The worksheet must exist before columns and page fit are set, and FitToPages reads
            // the visible columns that UpdateVisibleColumns has just chosen.
            CreateWorksheet(GetWorksheetCaption(data));
            UpdateVisibleColumns();
            FitToPages();
            Worksheet.Workbook.CalcMode = ExcelCalcMode.Automatic;
            // The last visible column is the right edge for the header and details blocks.
            var lastVisibleColumn = this.GetIndexLastVisibleColumn(Columns, HiddenColumns);

            WriteHeader(data, lastVisibleColumn);
            if (ReportParameter.ReportDetails) {
                WriteHeaderDetails(lastVisibleColumn);
            }
            else {
                // Without a details block, one row is skipped instead, which keeps a gap between
                // header and column headings.
                CurrentRowIndex++;
            }
            // The second argument is false only for the auditing export.
            SetDefaultColumnWidth(FirstDataColumn, !IsReportForAuditing);
            // The first heading row is taken before the headings are written, so AlignColumnHeader
            // can later cover exactly the heading block.
            var firstHeaderLine = CurrentRow;
            var columnHeadingLines = WriteColumnHeadings();
            // The current row index right after the headings is passed as the limit of the rows
            // that repeat on each printed page.
            RepeatRowsUntil(CurrentRowIndex);

            // The columns up to the first data column repeat only when the journal column is
            // visible.
            if (IsVisibleColumn("ColumnJournal")) {
                RepeatColumnsUntil(FirstDataColumn);
            }

            var subtotal = data.Item2;
            // A non-null balance turns the sheet into a balance report: the running balance starts
            // at the forward amount and opening rows are written before the data rows.
            if (subtotal.IsNotNull()) {
                RunningBalance = subtotal.Forward;
                WriteLeadingSummary(subtotal);
            }
            WriteRows(data.Item3.ToArray());
            // Without a balance, only one SUMIF total row follows the data; otherwise the closing
            // balance block is written.
            if (subtotal.IsNull()) {
                WriteSimpelSumRow();
            }
            else {
                WriteTrailingSummary(subtotal, data.Item3);
            }
            // ReSharper disable once PossibleNullReferenceException
            AlignColumnHeader(firstHeaderLine.Row, columnHeadingLines);
            // Hiding comes last, after every column has been written.
            HideNotVisibleColumns();
        }

        private void AlignColumnHeader(int firstHeaderLine, int headerLines) {
            foreach (var column in Columns) {
                var columnIndex = GetColumnIndex(column);
                switch (column) {
                    case "ColumnCreationTime":
                    case "ColumnAccountingDate":
                    case "ColumnDocumentDate":
                    case "ColumnDebit":
                    case "ColumnCredit":
                        SetHorizontalAlignement(firstHeaderLine, FirstDataColumn + columnIndex, firstHeaderLine + headerLines - 1, FirstDataColumn + columnIndex, ExcelHorizontalAlignment.Right);
                        break;

                    case "ColumnBalance":
                        if (ShowColumnBalance) {
                            SetHorizontalAlignement(firstHeaderLine, FirstDataColumn + columnIndex, firstHeaderLine + headerLines - 1, FirstDataColumn + columnIndex, ExcelHorizontalAlignment.Right);
                        }
                        break;
                }
            }
        }

        private IEnumerable<AccountingCircle> GetAccountingCircles(IEnumerable<AccountingRowAccount> accountingRowAccounts) {
            // Rows that are not AccountingCircleRow are skipped, and each circle appears once
            // however many rows it has.
            return accountingRowAccounts.Select(ra => ra.AccountingRow).OfType<AccountingCircleRow>().Select(r => r.AccountingCircle).Distinct();
        }

        private void HideNotVisibleColumns() {
            // The sum indicator column is always hidden; each other hidden column index is mapped
            // to its sheet column through FirstDataColumn.
            HideColumns(ColumnSumIndicator);
            for (var index = 0; index < Columns.Length; index++) {
                if (IsHidden(index)) { 
                    HideColumns(FirstDataColumn + index);
                }
            }
        }

        private void SetStyleBalanceDetailRow() {
            SetStyleBold(CurrentRowIndex);
        }
        private void SetStyleSumRow() {
            SetStyleBold(CurrentRowIndex);
        }

        private int WriteColumnHeadings() {
            // The auditing export writes one plain heading row and reports one line; the other
            // exports merge headings and report the number of lines that
            // WriteAndMergeColumnHeadings used.
            if (!IsReportForAuditing) {
                return WriteAndMergeColumnHeadings(FirstDataColumn);
            }
            return WriteColumnHeadingsSingleRow(); // Export ist Bilanzto FeedExport
        }

        private int WriteColumnHeadingsSingleRow() {
            WriteHeaderRowColumns(FirstDataColumn, ColumnHeadings.Select(h=>h).ToArray());
            return 1;
        }
        private void WriteLeadingSummary(FullBalance subtotal) {
            // The opening balance row is always written. When there is a post balance, four more
            // rows follow: the post balance period, its equalization, its Σ row and the opening of
            // the progression.
            var textOpeningBalanceTo = String.Format(Resources.TextOpeningBalanceTo, subtotal.BeginPostBalance.ToShortDateString());
            WriteSummary(textOpeningBalanceTo, subtotal.DebitOpeningPostBalance, subtotal.CreditOpeningPostBalance);
            if (subtotal.HasPostBalance) {
                var textPostBalancePeriod = String.Format(Resources.TextPostBalancePeriod, subtotal.BeginPostBalance.ToShortDateString(), subtotal.EndPostBalance.ToShortDateString());
                var textBeginProgressionTo = String.Format(Resources.TextBeginProgressionTo, subtotal.BeginProgression.ToShortDateString());
                WriteSummary(textPostBalancePeriod, subtotal.DebitPostBalance, subtotal.CreditPostBalance);
                WriteSummary(Resources.CaptionSubtotalPostBalance, subtotal.DebitEqualizationPostBalance, subtotal.CreditEqualizationPostBalance);
                WriteSummary(subtotal.SummaryPostBalance);
                WriteSummary(textBeginProgressionTo, subtotal.DebitOpeningProgression, subtotal.CreditOpeningProgression);
            }
        }

        private void WriteRows(AccountingRowAccount[] accountingRowAccounts) {
            var alternate = false;
            // Every row's AccountingRow must be an AccountingCircleRow or the cast throws; the
            // groups keep the order in which each circle first appears.
            var accountingCircleGroupes = accountingRowAccounts.GroupBy(r => ((AccountingCircleRow)r.AccountingRow).AccountingCircle).ToList();
            var progressLimit = -1;
            // Progress per accounting circle is reported only in single-account mode with
            // ShowProgress, because multi-account mode already reports per worksheet.
            if (!this._reportMultipleAccounts && ShowProgress) {
                progressLimit = accountingCircleGroupes.Count;
            }
            var count = 0;
            foreach (var circleGroup in accountingCircleGroupes) {
                if (!this._reportMultipleAccounts && ShowProgress) {
                    ReportProgress(progressLimit, ++count, Resources.TextProgressReportAccountingCircles + " " + circleGroup.Key.Journal);
                }
                // Cancellation only stops writing further groups; AddWorksheet still writes the
                // sum or closing block, and WriteToExcel still saves.
                if (!this._reportMultipleAccounts && ShowProgress && IsCancellationPending()) {
                    return;
                }
                // Shading alternates between circle groups. In compressed mode a group that yields
                // no rows does not flip it, so with groups A (rows), B (empty) and C, A is plain
                // and C is shaded.
                if (ShowCompressed) {
                    if (WriteRowsCompressed(circleGroup, accountingRowAccounts, alternate)) {
                        alternate = !alternate;
                    }
                }
                else {
                    WriteRows(circleGroup, alternate);
                    alternate = !alternate;
                }
            }
        }

        private void WriteRows(IGrouping<AccountingCircle, AccountingRowAccount> circleGroup, bool alternate) {
            foreach (var ra in circleGroup) {
                // Each row account becomes its own output row, carrying its own amount and
                // quantity.
                var rowOutputAccountingRowAccount = (new RowOutputAccountingRowAccount {
                    AccountingCircle = circleGroup.Key, Account = ra.Account, AccountingSide = ra.Side, RowAccounts = new[] { ra }, Amount = ra.AccountingRow.Amount, Quantity = ra.AccountingRow.Quantity, Alternate = alternate, Quantified = ReportParameter.Quantified
                });
                WriteRow(rowOutputAccountingRowAccount, FirstDataColumn);
            }
        }

        private bool WriteRowsCompressed(IGrouping<AccountingCircle, AccountingRowAccount> circleGroup, IEnumerable<AccountingRowAccount> accountingRowAccounts, bool alternate) {
            // The group is intersected with the full row list before compression, which also drops
            // duplicate entries.
            var compressedRowAccounts = new AccountingCircleCompressor(circleGroup.ToList().Intersect(accountingRowAccounts).ToList()).GetCompressed();
            foreach (var cra in compressedRowAccounts) {
                var rowOutputAccountingRowAccount = (new RowOutputAccountingRowAccount {
                    AccountingCircle = circleGroup.Key, Account = cra.Account, AccountingSide = cra.AccountingSide, RowAccounts = cra.ToArray(), Amount = cra.Amount, Quantity = cra.Sum(ra=>ra.AccountingRow.Quantity), Alternate = alternate, Quantified = ReportParameter.Quantified
                });
                WriteRow(rowOutputAccountingRowAccount, FirstDataColumn);
            }
            // The return value tells WriteRows whether any compressed row was written, and so
            // whether shading should flip.
            return compressedRowAccounts.Any();
        }

        private void WriteSimpelSumRow() {
            // The sum row has a label in the text column and SUMIF formulas for debit and credit;
            // the quantified report uses the explicit unit, the other reports use the default
            // unit.
            WriteStrings(FirstDataColumn + GetColumnIndex("ColumnAccountingCircleText"), new[] { Resources.TextSumTotalMainAccounts });
            SetSumIfFormula(GetColumnIndex("ColumnDebit"), FirstDataColumn, 1, ReportParameter.Quantified ? ReportParameter.ExplicitAccountingUnit : this.DefaultAccountingUnit);
            SetSumIfFormula(GetColumnIndex("ColumnCredit"), FirstDataColumn, 1, ReportParameter.Quantified ? ReportParameter.ExplicitAccountingUnit : this.DefaultAccountingUnit);
            SetStyleSumRow();
        }

        /// <summary>
        /// The same value goes into both the debit and credit columns under a Σ label, and no
        /// accounting unit is passed, unlike the other overload.
        /// </summary>
        private void WriteSummary(decimal value) {
            // The style is set first because it targets CurrentRowIndex, which moves down only
            // after the row is written.
            SetStyleSumRow();
            WriteStrings(FirstDataColumn + GetColumnIndex("ColumnAccountingCircleText"), new[] { "Σ" });
            WriteCurrencies(FirstDataColumn + GetColumnIndex("ColumnDebit"), new[] { value });
            WriteCurrencies(FirstDataColumn + GetColumnIndex("ColumnCredit"), new[] { value });
            CurrentRowIndex++;
        }
        private void WriteSummary(string text, decimal debit, decimal credit) {
            // An explicit accounting unit from the parameters overrides the default unit.
            IAccountingUnit accountingUnit = ReportParameter.ExplicitAccountingUnit ?? DefaultAccountingUnit;
            SetStyleBalanceDetailRow();
            WriteStrings(FirstDataColumn + GetColumnIndex("ColumnAccountingCircleText"), new[] { text });
            WriteCurrencies(FirstDataColumn + GetColumnIndex("ColumnDebit"), accountingUnit, new[] { debit });
            WriteCurrencies(FirstDataColumn + GetColumnIndex("ColumnCredit"), accountingUnit, new[] { credit });
            CurrentRowIndex++;
        }

        private void WriteTrailingSummary(FullBalance subtotal, IEnumerable<AccountingRowAccount> accountingRowAccounts) {
            var progressionPeriodText = String.Format(Resources.TextProgressionPeriod, subtotal.BeginProgression.ToShortDateString(), subtotal.EndProgression.ToShortDateString());
            if (ShowCompressed) {
                // The compressor is built from all row accounts of the tuple, and its compressed
                // debit and credit totals are subtracted from the progression figures.
                var compressor = new AccountingCircleCompressor(accountingRowAccounts);
                WriteSummary(progressionPeriodText, subtotal.DebitProgression - compressor.GetCompressedDebit(), subtotal.CreditProgression - compressor.GetCompressedCredit());
            }
            else {
                WriteSummary(progressionPeriodText, subtotal.DebitProgression, subtotal.CreditProgression);
            }

            // The equalization row and the Σ row of the progression close the balance block.
            WriteSummary(Resources.CaptionSubtotalProgression, subtotal.DebitEqualizationProgression, subtotal.CreditEqualizationProgression);
            WriteSummary(subtotal.SummaryProgression);
        }
    }
}
