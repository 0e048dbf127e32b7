/*
 * Builds an Excel worksheet of open items. It writes a header block, then column headings, then
 * one collapsible group per main account with balance rows and their term-of-payment rows beneath.
 * It ends with a two-row-headed summary of the client bank accounts and a Σ total row.
 * WriteToExcel drives the whole sequence; every write lands on CurrentRowIndex, which each row
 * writer advances by one, so the order of calls fixes the row layout. A column is addressed as
 * _FIRST_DATA_COLUMN plus an index into Columns, found either by name through Column or by
 * stepping through the visible columns, while sheet column 1 only carries outline levels and is
 * hidden at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Payment.Management {
    /// <summary>
    /// Stellt Excel-Verrechnungsvorschlagsliste dar. Exportfunktion
    /// </summary>
    public class ExcelExporterOpenItem: ExcelExporterBase {
        /// <summary>
        /// Sheet column that carries the outline levels 0, 1 and 2 for main-account, balance and
        /// term rows; SetVisibleColumns hides it.
        /// </summary>
        private const int _COLUMN_OUTLINE = 1; //eine Spalte für die Outline
        private const int _COLUMN_WIDTH_ALLOCATED_ACCEPTED = 12;
        /// <summary>
        /// Sheet column number of Columns[0]; every index into Columns is added to this, so index 3
        /// lands in sheet column 5.
        /// </summary>
        private const int _FIRST_DATA_COLUMN = 2;
        private readonly string[] _columnHeadersBankAccountsSummary;
        /// <summary>
        /// Treated as hidden in addition to every column missing from VisibleColumns.
        /// </summary>
        private readonly string[] _defaultHiddenColumns = {"ColTree"};
        private readonly int _firstVisibleColumn;
        private readonly string[] _hiddenColumns;
        private readonly OpenItemViewSupporter _viewSupporter;
        /// <summary>
        /// Maps a sheet column number to its width and is filled by SetColumnWidths; Dictionary.Add
        /// throws on a repeated key, so widths can be recorded only once per exporter instance.
        /// </summary>
        private readonly Dictionary<int, int> _columnWidthes = new Dictionary<int, int>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="defaultAccountingUnit">Defaultmandant.</param>
        /// <param name="reportParameter">Report Parameter.</param>
        public ExcelExporterOpenItem(IAccountingUnit defaultAccountingUnit, ReportParameterOpenItem reportParameter)
            : base(defaultAccountingUnit) {
            Condition.ArgumentIsNotNull(reportParameter, "reportParameter");
            _viewSupporter = reportParameter.ViewSupporter;
            Columns = reportParameter.Columns.ToArray();
            VisibleColumns = reportParameter.VisibleColumns.ToArray();
            // Hidden columns are ColTree plus every column not listed as visible; the
            // visible-column stepping used for the summary headers and rows skips these.
            _hiddenColumns = _defaultHiddenColumns.Concat(Columns.Except(VisibleColumns)).ToArray();
            ColumnHeadings = reportParameter.ColumnHeaders.ToArray();
            _columnHeadersBankAccountsSummary = reportParameter.ColumnHeadersBankAccountsSummary.ToArray();
            // Sheet column for the title, creation date and captions, so they start above the
            // first visible data column rather than above a hidden one.
            _firstVisibleColumn = _FIRST_DATA_COLUMN + this.GetIndexFirstVisibleColumn(Columns, _hiddenColumns);
        }

        /// <summary>
        /// Ermittelt den Mandanten aus dem ersten Hauptkonto
        /// </summary>
        private IMandatoryClient MandatoryClient {
            get {
                // First throws on an empty sequence, so the export needs at least one main-account
                // group; the client comes from the key of that first group only.
                return _viewSupporter.GetOpenItemBalancesGroupedByMainAccountAndSorted()
                    .First()
                    .Key.MandatoryClient;
            }
        }

        /// <summary>
        /// Schreibt die Excel-Datei
        /// </summary>
        /// <param name="file">Pfad zur Datei</param>
        public override void WriteToExcel(string file) {
            CreateWorkBook(file);
            CreateWorksheet(Properties.Resources.AccessCaption);

            WriteHeaderRow(_firstVisibleColumn, Properties.Resources.AccessCaption, MandatoryClient.ToString());
            // The creation date is today's date in the current culture's short date pattern.
            WriteStrings(_firstVisibleColumn, string.Format(Properties.Resources.TextCreated, DateTime.Today.ToShortDateString()));

            SetStyleDetailRow();
            // Moves past the row just written and styled.
            CurrentRowIndex++;
            // One caption row is added for each side, credits and debits, that the view shows.
            if (_viewSupporter.CreditOpenItemVisible) {
                WriteStrings(_firstVisibleColumn, Properties.Resources.CaptionCredits);
                SetStyleDetailRow();
                CurrentRowIndex++;
            }
            if (_viewSupporter.DebitOpenItemVisible) {
                WriteStrings(_firstVisibleColumn, Properties.Resources.CaptionDebits);
                SetStyleDetailRow();
                CurrentRowIndex++;
            }
            // Leaves one empty row between the captions and the column headings.
            CurrentRowIndex++;

            // Must run before WriteData, because the bank summary widens columns using the widths
            // recorded here.
            SetColumnWidths();
            WriteAndMergeColumnHeadings(_FIRST_DATA_COLUMN);
            // CurrentRowIndex - 1 is the last row written before the data begins, so the
            // repetition covers the heading block.
            RepeatRowsUntil(CurrentRowIndex - 1); //Wiederholung der Überschriftenzeile
            WriteData();

            // Visibility is applied after all data is written, so hidden columns still hold their
            // values.
            SetVisibleColumns();
            Save();
        }

        /// <summary>
        /// Zero-based position of a name in Columns, by linear search; the loop relies on the name
        /// being present, since an absent name would run index past the array end. Example: for
        /// Columns {"ColTree", "ColAccountTypeNumber"} it returns 1 for ColAccountTypeNumber, which
        /// callers turn into sheet column 3.
        /// </summary>
        private int Column(string columnName) {
            Condition.ArgumentIs(columnName, n => Columns.Contains(n), "columnName", "");
            int index = 0;
            while (Columns[index] != columnName) {
                index++;
            }
            return index;
        }
        /// <summary>
        /// Takes the row-th part (1-based) of each header split at " - ", falling back to the last
        /// part when a header has fewer parts. Example: "Saldo - S/H" gives "Saldo" for row 1 and
        /// "S/H" for row 2, while "Konto" gives "Konto" for both. Split returns at least one part,
        /// so Last has a value even for an empty header.
        /// </summary>
        private IEnumerable<string> GetColumnHeaders(IEnumerable<string> source, int row) {
            return source
                .Select(header => header.Split(new[] {" - "}, StringSplitOptions.None))
                .Select(parts => parts.Count() < row ? parts.Last() : parts[row - 1]);
        }

        /// <summary>
        /// Zero counts as debit; only a negative subtotal yields the credit abbreviation.
        /// </summary>
        private string GetTextColumnDebitCredit(decimal subtotal) {
            return subtotal >= 0 ? Payment.Lib.Properties.Resources.AbbrDebit : Payment.Lib.Properties.Resources.AbbrCredit;
        }

        /// <summary>
        /// Merges the two summary heading rows vertically at visible positions 0, 1, 3, 5 and 7,
        /// counted through the visible columns from the first one. Positions 2, 4 and 6 and
        /// everything from 8 on keep two separate heading cells.
        /// </summary>
        private void MergeColumnHeadersBankAccountsSummary(int firstRow, int lastRow) {
            int index = this.GetIndexFirstVisibleColumn(Columns, _hiddenColumns);
            MergeV(firstRow, lastRow, _FIRST_DATA_COLUMN + index);
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            MergeV(firstRow, lastRow, _FIRST_DATA_COLUMN + index);
            index = MergeVerticalSkipNextColumn(firstRow, lastRow, index);
            index = MergeVerticalSkipNextColumn(firstRow, lastRow, index);
            MergeVerticalSkipNextColumn(firstRow, lastRow, index);
        }

        /// <summary>
        /// Advances two visible columns from columnIndex, merges the heading rows there and returns
        /// that index, so chained calls merge every second visible column.
        /// </summary>
        private int MergeVerticalSkipNextColumn(int firstRow, int lastRow, int columnIndex) {
            columnIndex = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, columnIndex);
            columnIndex = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, columnIndex);
            MergeV(firstRow, lastRow, _FIRST_DATA_COLUMN + columnIndex);
            return columnIndex;
        }

        /// <summary>
        /// Sets the sheet width for one known column and records it for later widening. Names
        /// without a case here, such as ColTree or ColAccountTypeName, keep the default width and
        /// get no entry in _columnWidthes.
        /// </summary>
        private void SetColumnWidth(string column) {
            switch (column) {
                case "ColAccountTypeNumber":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), 10);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), 10);
                    break;
                case "ColAccountNumber":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), 26);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), 26);
                    break;
                case "ColAccountName":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), 30);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), 30);
                    break;
                case "ColMandateNumber":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), 26);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), 26);
                    break;
                case "ColMandateName":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), 10);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), 10);
                    break;
                case "ColPaymentAmount":
                case "ColSubtotal":
                case "ColClearing":
                case "ColRemain":
                case "ColDiscountAmount":
                case "ColDiscountPercent":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), 15);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), 15);
                    break;
                case "ColSide":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), 5);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), 5);
                    break;
                case "ColPaymentDate":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), _COLUMN_WIDTH_ALLOCATED_ACCEPTED);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), _COLUMN_WIDTH_ALLOCATED_ACCEPTED);
                    break;
                case "ColBankAccount":
                case "ColBankMandatoryClient":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), 30);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), 30);
                    break;
                case "ColAllocated":
                case "ColAccepted":
                    SetColumnWidth(_FIRST_DATA_COLUMN + Column(column), _COLUMN_WIDTH_ALLOCATED_ACCEPTED);
                    _columnWidthes.Add(_FIRST_DATA_COLUMN + Column(column), _COLUMN_WIDTH_ALLOCATED_ACCEPTED);
                    break;
            }
        }

        /// <summary>
        /// Widens a summary column to at least guaranteedWitdth without going below its detail
        /// width, and acts only on columns that SetColumnWidths recorded. Example: a recorded 10
        /// with a guarantee of 30 becomes 30; a recorded 26 with a guarantee of 15 stays 26.
        /// </summary>
        private void SetColumnWidthSummaryBankingAccount(int columnIndex, int guaranteedWitdth) {
            int columnNumber = _FIRST_DATA_COLUMN + columnIndex;
            if (_columnWidthes.ContainsKey(columnNumber)) SetColumnWidth(_FIRST_DATA_COLUMN + columnIndex, Math.Max(guaranteedWitdth, _columnWidthes[columnNumber]));
        }

        /// <summary>
        /// Follows the summary layout: the first visible column gets at least 30 for the account
        /// text. Then seven steps of two widen visible positions 1, 3, 5 up to 15 to at least 15,
        /// which covers every amount column of WriteRowBankAccountValues (1 to 11) and two
        /// positions beyond.
        /// </summary>
        private void SetColumnWidthesSummaryBankingAccount() {
            int index = this.GetIndexFirstVisibleColumn(Columns, _hiddenColumns);
            SetColumnWidthSummaryBankingAccount(index, 30);
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            SetColumnWidthSummaryBankingAccount(index, 15);
            for (int i = 1; i <= 7; i++) {
                index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
                index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
                SetColumnWidthSummaryBankingAccount(index, 15);
            }
        }

        /// <summary>
        /// Visits every column, visible or hidden, so hidden columns also get their widths
        /// recorded.
        /// </summary>
        private void SetColumnWidths() {
            foreach (string column in Columns) {
                SetColumnWidth(column);
            }
        }

        private void SetVisibleColumns() {
            // Hides the outline helper column, then passes the first data column to the base
            // overload that applies visibility.
            HideColumns(_COLUMN_OUTLINE);
            SetVisibleColumns(_FIRST_DATA_COLUMN);
        }

        private void WriteData() {
            // Groups arrive in the view supporter's sorted order; a group may write nothing if
            // WriteRowsMainAccount filters it out.
            foreach (IGrouping<IMainAccount, SimpleBalance> group in _viewSupporter.GetOpenItemBalancesGroupedByMainAccountAndSorted()) {
                WriteRowsMainAccount(group.Key, group.ToArray());
            }
            // After the last data row the index already points at an empty row, so these two
            // advances leave two empty rows before the bank summary.
            CurrentRowIndex++;
            CurrentRowIndex++;
            WriteSummaryBankingAccounts();
        }

        /// <summary>
        /// Writes the headers into successive visible columns starting at the first and styles the
        /// row. The post-increment returns the row just written and advances CurrentRowIndex, so
        /// two calls in a row yield consecutive rows.
        /// </summary>
        private int WriteHeaderRowConsiderHiddenColumns(IEnumerable<string> columnHeaders) {
            int index = this.GetIndexFirstVisibleColumn(Columns, _hiddenColumns);
            foreach (string item in columnHeaders) {
                WriteStrings(_FIRST_DATA_COLUMN + index, item);
                index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            }
            SetStyleColumnHeader();

            return CurrentRowIndex++;
        }

        private void WriteRowBalance(SimpleBalance balance) {
            IOpenItemAccount openItem = OpenItemViewSupporter.GetOpenItem(balance);
            IInternalAccount mandate = _viewSupporter.GetMandate(balance);
            // Outline level 1 nests the balance under its main-account row (level 0) and above its
            // term rows (level 2).
            SetOutlineLevel(_COLUMN_OUTLINE, 1, false, false);

            //Debitor oder Kreditor
            WriteStrings(_FIRST_DATA_COLUMN + Column("ColAccountTypeNumber"), openItem.Type.Number);
            //Debitor oder Kreditor
            WriteStrings(_FIRST_DATA_COLUMN + Column("ColAccountTypeName"), openItem.Type.Name);
            //Debitornummer
            WriteStrings(_FIRST_DATA_COLUMN + Column("ColAccountNumber"), openItem.Number);
            //Debitorname
            WriteStringsWrapText(_FIRST_DATA_COLUMN + Column("ColAccountName"), openItem.Name.Replace(Environment.NewLine, " "));
            // The mandate cells stay empty when the view supporter finds no mandate for this
            // balance.
            if (mandate != null) {
                //Mandantennummer
                WriteStrings(_FIRST_DATA_COLUMN + Column("ColMandateNumber"), mandate.Number);
                //Mandantenname
                WriteStrings(_FIRST_DATA_COLUMN + Column("ColMandateName"), mandate.Name);
            }
            // The bank and status cells are written only when the balance has reference data; a
            // missing Source or Target is written as an empty string.
            RowArgsBalance reference = _viewSupporter.GetReferenceToBalanceData(balance);
            if (reference != null) {
                //Bankverbindung; Mandantenbankkonto
                if (IsPrintPreview) {
                    // In print preview the bank text wraps within its cell; otherwise it is
                    // written plainly.
                    WriteStringsWrapText(_FIRST_DATA_COLUMN + Column("ColBankMandatoryClient"),
                        reference.Source != null ? reference.Source.ToString() : string.Empty,
                        reference.Target != null ? reference.Target.ToString() : string.Empty);
                } else {
                    WriteStrings(_FIRST_DATA_COLUMN + Column("ColBankMandatoryClient"),
                        reference.Source != null ? reference.Source.ToString() : string.Empty,
                        reference.Target != null ? reference.Target.ToString() : string.Empty);
                }
                //Erledigt-, und In-Umlauf-Status
                WriteBooleansAsString(_FIRST_DATA_COLUMN + Column("ColAllocated"), reference.Allocated, reference.Accepted);
            }

            CurrentRowIndex++;
        }

        /// <summary>
        /// Writes one summary row across 13 successive visible columns: the text, then six
        /// amount/side pairs for overall, allocated, accepted, bank subtotal and two derived
        /// balances. Each amount is written as its absolute value, with the sign carried by the
        /// side cell next to it.
        /// </summary>
        private void WriteRowBankAccountValues(string text, decimal overall, decimal allocated, decimal accepted, decimal bankSubtotal) {
            int index = this.GetIndexFirstVisibleColumn(Columns, _hiddenColumns);

            WriteStringsWrapText(_FIRST_DATA_COLUMN + index, text);
            //Verrechnungsart
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteCurrencies(_FIRST_DATA_COLUMN + index, Math.Abs(overall));
            //Saldojeweilige Verr.Art
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteStrings(_FIRST_DATA_COLUMN + index, overall.ToAccountingSideShortDebitIsPositive());
            //Bisher verwendet
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteCurrencies(_FIRST_DATA_COLUMN + index, Math.Abs(allocated));
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteStrings(_FIRST_DATA_COLUMN + index, allocated.ToAccountingSideShortDebitIsPositive());
            //Soll/Haben Saldo im Umlauf
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteCurrencies(_FIRST_DATA_COLUMN + index, Math.Abs(accepted));
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteStrings(_FIRST_DATA_COLUMN + index, accepted.ToAccountingSideShortDebitIsPositive());
            //Bankverbindung Saldo - unabhängig vom Status
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteCurrencies(_FIRST_DATA_COLUMN + index, Math.Abs(bankSubtotal));
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteStrings(_FIRST_DATA_COLUMN + index, bankSubtotal.ToAccountingSideShortDebitIsPositive());
            // Bank subtotal plus the allocated amount. Example: a bankSubtotal of -500 and an
            // allocated amount of 200 give -300, written as 300 with the side text for a negative
            // value.
            decimal allocatedBalance = bankSubtotal + allocated;
            //Saldo - unabhängig vom Status
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteCurrencies(_FIRST_DATA_COLUMN + index, Math.Abs(allocatedBalance));
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteStrings(_FIRST_DATA_COLUMN + index, allocatedBalance.ToAccountingSideShortDebitIsPositive());
            // Same sum, using the accepted amount instead of the allocated one.
            decimal acceptedBalance = bankSubtotal + accepted;
            //Saldo - unabhängig vom Status
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteCurrencies(_FIRST_DATA_COLUMN + index, Math.Abs(acceptedBalance));
            index = this.GetIndexNextVisibleColumn(Columns, _hiddenColumns, index);
            WriteStrings(_FIRST_DATA_COLUMN + index, acceptedBalance.ToAccountingSideShortDebitIsPositive());
            CurrentRowIndex++;
        }

        private void WriteRowMainAccount(IMainAccount mainAccount, IEnumerable<SimpleBalance> balances) {
            // This level 0 row starts collapsed unless the view reports the main account as
            // expanded. Unlike the other rows, it writes to fixed sheet columns 3–6, 9 and 10,
            // which are Columns indexes 1–4, 7 and 8, instead of looking columns up by name.
            SetOutlineLevel(_COLUMN_OUTLINE, 0, !_viewSupporter.IsExpanded(mainAccount), false);
            //Debitor oder Kreditor
            WriteStrings(3, mainAccount.Type.Number);
            //Debitor oder Kreditor
            WriteStrings(4, mainAccount.Type.Name);
            //Debitornummer
            WriteStrings(5, mainAccount.Number);
            //Debitorname
            WriteStrings(6, mainAccount.Name);
            // Sums every balance of the group, including those GetVisibleBalances drops from the
            // detail rows. Example: amounts 100 and -250 give -150, written as 150 with the credit
            // abbreviation.
            decimal subtotal = balances.Sum(b => b.Amount);
            //Summe
            WriteCurrencies(9, Math.Abs(subtotal));
            //S/H-Summe
            WriteStrings(10, GetTextColumnDebitCredit(subtotal));

            CurrentRowIndex++;
        }

        private void WriteRowTermOfPayment(RowArgs termOfPayment) {
            // Level 2 row below its balance. The subtotal is written as an absolute value plus a
            // side cell, while Clearing, Remain, Paying and Discount are written as given.
            SetOutlineLevel(_COLUMN_OUTLINE, 2, false, true);
            //Posten-Betrag
            WriteCurrencies(_FIRST_DATA_COLUMN + Column("ColSubtotal"), Math.Abs(termOfPayment.Subtotal));
            //posten-s/h
            WriteStrings(_FIRST_DATA_COLUMN + Column("ColSide"), GetTextColumnDebitCredit(termOfPayment.Subtotal));
            //verwendet
            WriteCurrencies(_FIRST_DATA_COLUMN + Column("ColClearing"), termOfPayment.Clearing);
            //Restbetrag
            WriteCurrencies(_FIRST_DATA_COLUMN + Column("ColRemain"), termOfPayment.Remain);
            //Buchungsdatum
            WriteDates(_FIRST_DATA_COLUMN + Column("ColPaymentDate"), termOfPayment.Date);
            //Zahlbetrag
            WriteCurrencies(_FIRST_DATA_COLUMN + Column("ColPaymentAmount"), termOfPayment.Paying);
            //Skontobetrag
            WriteCurrencies(_FIRST_DATA_COLUMN + Column("ColDiscountAmount"), termOfPayment.Discount);
            //Skontosatz
            WriteDecimals(_FIRST_DATA_COLUMN + Column("ColDiscountPercent"), termOfPayment.Percent.GetValueOrDefault(0));
            //Erledigt-, und In-Umlauf-Status
            RowArgsBalance reference = _viewSupporter.GetReferenceToBalanceData(termOfPayment);
            // The status cells are written only when reference data exists for this term.
            if (reference != null) WriteBooleansAsString(_FIRST_DATA_COLUMN + Column("ColAllocated"), reference.Allocated, reference.Accepted);

            CurrentRowIndex++;
        }

        /// <summary>
        /// Keeps each balance row directly above its own term rows.
        /// </summary>
        private void WriteRowsBalance(SimpleBalance balance) {
            WriteRowBalance(balance);
            WriteRowsTermsOfPayment(OpenItemViewSupporter.GetOpenItem(balance));
        }

        private void WriteRowsMainAccount(IMainAccount mainAccount, SimpleBalance[] balances) {
            // Skips the whole group when the view hides it because a bank contact is missing.
            if (!_viewSupporter.IsVisibleWhenMissingBankContact(mainAccount)) return;
            SimpleBalance[] visibleBalances = _viewSupporter.GetVisibleBalances(balances).ToArray();
            // No main-account row is written unless at least one visible balance follows it.
            if (visibleBalances.Any()) {
                WriteRowMainAccount(mainAccount, balances);
                foreach (SimpleBalance balance in visibleBalances) {
                    WriteRowsBalance(balance);
                }
            }
        }

        private void WriteRowsTermsOfPayment(IOpenItemAccount openItem) {
            foreach (RowArgs termOfPayment in _viewSupporter.GetTermOfPaymentData(openItem)) {
                WriteRowTermOfPayment(termOfPayment);
            }
        }

        private void WriteSummaryBankingAccounts() {
            //Immer 2 Zeilen
            WriterColumnHeadingsSummaryBankingAccounts();

            // Running totals for the Σ row, summed from the same per-account values written in
            // each row.
            decimal allOverall = 0;
            decimal allAllocated = 0;
            decimal allAccepted = 0;
            decimal allSubtotal = 0;

            // Accounts are written in number order; with no bank accounts, only a Σ row of zeros
            // appears.
            foreach (IMainAccount account in _viewSupporter.BankingAccounts.Select(ba => ba.Account).OrderByNumber()) {
                decimal overall = _viewSupporter.GetPayingOverAllForClientBankAccount(account);
                decimal allocated = _viewSupporter.GetPayingAllocatedForClientBankAccount(account);
                decimal accepted = _viewSupporter.GetPayingAcceptedForClientBankAccount(account);
                decimal bankSubtotal = _viewSupporter.GetBankingAccountSubtotal(account);
                WriteRowBankAccountValues(account.ToString(), overall, allocated, accepted, bankSubtotal);
                allOverall += overall;
                allAllocated += allocated;
                allAccepted += accepted;
                allSubtotal += bankSubtotal;
            }
            //alle Mandant.Bank.Summen
            WriteRowBankAccountValues("Σ", allOverall, allAllocated, allAccepted, allSubtotal);
            // Steps back onto the Σ row just written, so the subtotal format and the width
            // adjustment run with the index on it, then advances again.
            CurrentRowIndex--;
            FormatAsSubtotal();
            SetColumnWidthesSummaryBankingAccount();
            CurrentRowIndex++;
        }

        private void WriterColumnHeadingsSummaryBankingAccounts() {
            // Heading row 1 takes the first part of each header split at " - " and row 2 the
            // second part, or the whole header when it has no separator.
            int firstRow = WriteHeaderRowConsiderHiddenColumns(GetColumnHeaders(_columnHeadersBankAccountsSummary, 1));
            int lastRow = WriteHeaderRowConsiderHiddenColumns(GetColumnHeaders(_columnHeadersBankAccountsSummary, 2));
            // Merging runs only after both heading rows exist.
            MergeColumnHeadersBankAccountsSummary(firstRow, lastRow);
        }
    }
}
