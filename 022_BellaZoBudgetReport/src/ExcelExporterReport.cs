/*
 * Exports a budget plan report to an Excel workbook through the OfficeOpenXml-based base exporter.
 * The main worksheet shows limit, value and difference columns for each period, and optional
 * detail worksheets list the accounting entries behind each position. WriteToExcel runs the two
 * stages in order. The main sheet recurses through groups, rows and positions. The detail sheets
 * loop over periods first and fetch entries through the ReceiveBalances and ReceiveDetails
 * delegates. Both stages share CurrentRowIndex as the write cursor and put each row's outline
 * level into column 1, which is hidden at the end. The sum-formula helpers receive an outline
 * level and a row span for each block they total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.Budget.Report.Properties;
using BellaZo.MelnoFen.Lib;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using BaseResources = BellaZo.Base.Lib.Properties.Resources;
using BudgetLibResources = BellaZo.Budget.Lib.Properties.Resources;
using MelnoFenResources = BellaZo.MelnoFen.Lib.Properties.Resources;

namespace BellaZo.Budget.Report
{
    /// <summary>
    /// Each WriteToExcel call creates one workbook from the single PlanReport given to the
    /// constructor, using the option properties set beforehand.
    /// </summary>
    public sealed class ExcelExporterReport : ExcelExporterBase
    {

        /// <summary>
        /// Main-sheet layout: column 1 holds the outline level, columns 2 and 3 hold number and
        /// name, and each period takes three columns from column 4 on (limit, value, difference).
        /// </summary>
        private const int _COLUMN_NAME = 3;
        private const int _COLUMN_NUMBER = 2;
        private const int _COLUMN_OUTLINE_LEVEL = 1;
        private const int _COLUMN_PERIODS = 4;

        /// <summary>
        /// Support Multi-AU
        /// </summary>
        public Func<IAccountingUnit, IMandatoryClient, TransactionDataEnum, List<IAccount>, List<SimpleBalance>> ReceiveBalances;

        /// <summary>
        /// Support Multi-AU
        /// </summary>
        public Func<List<SimpleBalance>, List<Detail>> ReceiveDetails;

        /// <summary>
        /// Supplies the plan, periods, limits, values and balances for both sheets. It is set once
        /// in the constructor and never replaced.
        /// </summary>
        private readonly PlanReport _report;

        /// <summary>
        /// Holds the groups and GroupRow entries whose main-sheet outline starts collapsed. It is
        /// read without a null check, so SetCollapsed must run before export.
        /// </summary>
        private List<INumberNameDescriptionObject> _collapsed;

        /// <summary>
        /// Stores the first of the two main-sheet header rows so that HideColumns can merge each
        /// period caption across its three columns after both header rows exist.
        /// </summary>
        private int _firtColumnHeaderRowMainReport;

        /// <summary>
        /// Lists the periods whose three main-sheet columns are all hidden, whatever the Show flags
        /// say. It is read without a null check, so SetHiddenPeriods must run first.
        /// </summary>
        private List<IPeriod> _hidden;
        /// <summary>
        /// Chooses the body layout when SelectedGroup is null. With Single, GetHeaderDetails casts
        /// SelectedGroup to PlanAccount, so SelectedGroup must then be a non-null PlanAccount.
        /// </summary>
        public GroupingType GroupingType { get; set; }
        public Group SelectedGroup { get; set; }
        /// <summary>
        /// Together with ShowLimit and ShowValue, this flag hides the matching column of every
        /// period block and moves the last visible column that sizes the header.
        /// </summary>
        public bool ShowDifference { get; set; }
        public bool ShowLimit { get; set; }
        public bool ShowValue { get; set; }
        /// <summary>
        /// RealData gives the value column the actual caption, and any other value gives it the
        /// forecast caption. The setting is also listed in the header details and passed through
        /// each Detail's balance to ReceiveBalances.
        /// </summary>
        public TransactionDataEnum TransactionData { get; set; }

        public ExcelExporterReport(IAccountingUnit defaultAccountingUnit, PlanReport report) : base(defaultAccountingUnit)
        {
            Condition.ArgumentIsNotNull(report, "report");
            _report = report;
        }

        /// <summary>
        /// Keeps the caller's list by reference, so changes the caller makes before export still
        /// take effect.
        /// </summary>
        public void SetCollapsed(List<INumberNameDescriptionObject> collapsed)
        {
            Condition.ArgumentIsNotNull(collapsed, "collapsed");
            _collapsed = collapsed;
        }

        public void SetHiddenPeriods(List<IPeriod> hidden)
        {
            Condition.ArgumentIsNotNull(hidden, "hidden");
            _hidden = hidden;
        }

        /// <summary>
        /// Writes one accounting entry starting at the given column and then advances the row. With
        /// column 2 the cells are: 2–10 journal through memo, 11–12 budget account, 13–16 main and
        /// contra accounts, 17–18 open-item accounts, 19 gross amount, 20 settlement date, and 22
        /// the entry amount. This matches the detail-sheet header columns.
        /// </summary>
        public void WriteDetailRow(int column, Detail detail)
        {
            WriteStrings(column++, detail.AccountingCircle.Journal);
            WriteStrings(column++, detail.AccountingCircle.UserCreation.ToString());
            WriteTimeStamps(column++, detail.AccountingCircle.TimeCreation);
            WriteStrings(column++, detail.AccountingCircle.Source.Caption);
            WriteDates(column++, detail.AccountingCircle.AccountingDate);
            WriteDates(column++, detail.AccountingCircle.DocumentDate);
            WriteStrings(column++, detail.AccountingCircle.DocumentNumber);
            WriteStrings(column++, detail.AccountingCircle.Text);
            WriteStringsWrapText(column++, GetFilteredMemo(detail));
            WriteStrings(column++, detail.Balance.Account.Number);
            WriteStrings(column++, detail.Balance.Account.Name);
            // The accounting rows tied to the detail's account supply both the main accounts and
            // the contra accounts. Each list is deduplicated and written into one wrapped cell as
            // line-separated numbers or names.
            List<AccountingRowAccount> contras = detail.AccountingCircle.GetAccountingRowAccounts(detail.Balance.Account).ToList();
            List<IMainAccount> mains = contras.Select(a => a.MainAccount).Distinct().ToList();
            WriteStringsWrapText(column++, mains.Select(a => a.Number).Concat(Environment.NewLine));
            WriteStringsWrapText(column++, mains.Select(a => a.Name).Concat(Environment.NewLine));
            List<IMainAccount> contraMains = contras.Select(a => a.ContraAccount).Distinct().ToList();
            WriteStringsWrapText(column++, contraMains.Select(a => a.Number).Concat(Environment.NewLine));
            WriteStringsWrapText(column++, contraMains.Select(a => a.Name).Concat(Environment.NewLine));
            // Open-item accounts are found one level deeper, among the contra entries of those
            // accounting rows, keeping only targets that are IOpenItemAccount.
            List<IOpenItemAccount> openItemAccounts = contras.SelectMany(a => a.GetContras()).Select(a => a.Account).OfType<IOpenItemAccount>().Distinct().ToList();
            WriteStringsWrapText(column++, openItemAccounts.Select(a => a.Number).Concat(Environment.NewLine));
            WriteStringsWrapText(column++, openItemAccounts.Select(a => a.Name).Concat(Environment.NewLine));
            // The gross amount adds SideAmount over every contra entry that posts to an open-item
            // account. It counts each entry, not each distinct account.
            WriteCurrencies(column++, contras.SelectMany(a => a.GetContras()).Where(a => a.Account is IOpenItemAccount).Sum(a => a.SideAmount));
            // Returns an empty list when ReceiveBalances is unset or no open-item account was
            // found.
            List<SimpleBalance> balance = GetCurrentBalance(detail.AccountingCircle.DefaultAccountingUnit, detail.AccountingCircle.MandatoryClient, detail.Balance.TransactionData, openItemAccounts);
            // A zero total writes a date into column 20: the latest LastChange, or the entry's
            // accounting date when the list is empty. An empty sum is also zero, so an entry with
            // no open-item contras gets its own accounting date. A non-zero total leaves the cell
            // blank.
            if (balance.Sum(b => b.Amount) == 0)
            {
                WriteDates(column++, balance.Any() ? balance.Max(b => b.LastChange) : detail.AccountingCircle.AccountingDate);
            }
            else
            {
                column++;
            }
            // Skips column 21, the limit column, which only position rows fill. This makes the
            // entry amount land in column 22 under the actual caption.
            column++;
            WriteCurrencies(column, detail.Balance.Amount);
            if (detail.AccountingCircle.IsDynamic)
            {
                FormatAsDynamic();
            }
            CurrentRowIndex++;
        }

        public override void WriteToExcel(string file)
        {
            CreateWorkBook(file);
            AddWorksheetMainReport();
            // A cancellation after the main sheet returns before Save. A cancellation inside
            // AddWorksheetsDetails only leaves that method, so Save still runs.
            if (IsCancellationPending()) return;
            AddWorksheetsDetails();
            Save();
        }

        /// <summary>
        /// Writes the title and header details up to the last visible column, then the two caption
        /// rows and the grouped body. It ends with a Σ row over level-0 rows and formats the
        /// numeric block.
        /// </summary>
        private void AddWorksheetMainReport()
        {
            IPlan plan = _report.Plan;
            CreateWorksheet(plan.Name);
            if (SelectedExport == 3) ConfigurePortrait(100);
            ReportProgress(100, 1, "Budgetreport " + plan.Name + " wird exportiert");
            // For example, two periods with all three Show flags on give 3 + 6 + 3 = 12.
            int indexLastVisibleColumn = GetMainReportIndexLastVisisbleColumn();
            WriteShapeHeader(1, indexLastVisibleColumn, BudgetLibResources.DisplayNameBudgetReport, plan.Name);
            WriteShapeHeaderDetails(GetHeaderDetails().ToArray(), CurrentRowIndex, 1, indexLastVisibleColumn);
            List<IPeriod> periods = _report.GetPeriods();
            // fromRow is taken before the caption rows, so the Σ span and the formatting ranges
            // start at the header.
            _firtColumnHeaderRowMainReport = CurrentRowIndex;
            int fromRow = CurrentRowIndex;
            WriteHeaderRowColumns(2, GetHeader1(periods).ToArray());
            WriteHeaderRowColumns(2, GetHeader2(periods).ToArray());
            // Number and name captions repeat in both header rows and are merged vertically here.
            // Period captions are merged horizontally later in HideColumns.
            Merge(_firtColumnHeaderRowMainReport, 2, _firtColumnHeaderRowMainReport + 1, 2);
            Merge(_firtColumnHeaderRowMainReport, 3, _firtColumnHeaderRowMainReport + 1, 3);
            // Each WriteHeaderRowColumns call advances the cursor, so CurrentRowIndex - 2 and - 1
            // are the two caption rows just written.
            SetHorizontalAlignement(CurrentRowIndex - 2, _COLUMN_PERIODS, CurrentRowIndex - 1, _COLUMN_PERIODS + GetColumnCount() - 1, ExcelHorizontalAlignment.Right);
            SetColumnWidths(new[] { 2, 10, 30 }.Concat(Enumerable.Repeat(15, GetColumnCount())).ToArray());
            HideColumns(periods);
            // There are three body modes: only the selected group, each available group at level
            // 0, or the plan's rows and positions with no group.
            if (SelectedGroup != null) WriteGroup(SelectedGroup, 0, false);
            else if (GroupingType == GroupingType.Separate) WriteGroups(plan.GetAvailableGroups());
            else WriteRootRowsAndPositions(null, 0, false);
            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, 0, false, false, -1);
            WriteStrings(2, "Σ");
            // Totals start at column 4 and span GetColumnCount columns, using the level-0 rows
            // between fromRow and the Σ row.
            WriteSumIfFormulasBottom(CurrentRowIndex, _COLUMN_PERIODS, 0, CurrentRowIndex - fromRow, GetColumnCount());
            CurrentRowIndex++;
            // Column 1 is hidden only after every row has its outline level written, since the
            // formulas above refer to that column.
            HideColumns(_COLUMN_OUTLINE_LEVEL);
            SetCurrencyFormat(fromRow, _COLUMN_PERIODS, CurrentRowIndex, _COLUMN_PERIODS + GetColumnCount());
            SetTextColors(fromRow, _COLUMN_PERIODS, CurrentRowIndex, _COLUMN_PERIODS + GetColumnCount());
            ReportProgress(100, 50, "Budgetreport exportiert");
        }

        /// <summary>
        /// Runs only when details are exported. The progress total is twice periods × positions
        /// (times groups in Separate mode) and starts at half. For example, 3 periods and 10
        /// positions give a total of 60 starting at 30, and each period-level WritePosition call
        /// adds one step.
        /// </summary>
        private void AddWorksheetsDetails()
        {
            if (ExportOptionWithDetails)
            {
                IPlan plan = _report.Plan;
                if (SelectedGroup != null)
                {
                    int count = 2 * plan.GetAvailablePeriods().Count() * plan.GetAvailablePositions().Count();
                    ReportProgress(count, count / 2, "Einzelbeträge zum Budgetreport werden exportiert");
                    if (IsCancellationPending()) return;
                    // The sheet is named after the group's account number, which the main sheet's
                    // group hyperlinks also target.
                    CreateDetailWorksheet(SelectedGroup.Account.Number, SelectedGroup.Account.ToString());
                    int fromRow = CurrentRowIndex;
                    WriteGroup(SelectedGroup);
                    // Writes the totals row for columns 21–23 (limit, actual, difference) from the
                    // level-0 rows of this sheet. The cursor stays on that row, so the formatting
                    // below includes it.
                    WriteSumIfFormulasBottom(CurrentRowIndex, 21, 0, CurrentRowIndex - fromRow, 3);
                    FormatAsSubtotal();
                    FormatBorders(fromRow - 2, CurrentRowIndex);
                    FormatDetailWorkSheet();
                }
                else if (GroupingType == GroupingType.Separate)
                {
                    int count = 2 * plan.GetAvailableGroups().Count() * plan.GetAvailablePeriods().Count() * plan.GetAvailablePositions().Count();
                    ReportProgress(count, count / 2, "Einzelbeträge zum Budgetreport werden exportiert");
                    if (IsCancellationPending()) return;
                    foreach (Group group in plan.GetAvailableGroups())
                    {
                        // A group with no balances gets no sheet. Progress still advances, by the
                        // number of positions.
                        if (_report.GetBalances(group).Any())
                        {
                            // Assumes every available group is a PlanAccount. Any other group type
                            // makes this cast throw.
                            CreateDetailWorksheet(((PlanAccount)group).Account.Number, ((PlanAccount)group).Account.ToString());
                            int fromRow = CurrentRowIndex;
                            WriteGroup(group);
                            WriteSumIfFormulasBottom(CurrentRowIndex, 21, 0, CurrentRowIndex - fromRow, 3);
                            FormatAsSubtotal();
                            // fromRow - 2 reaches back over the two caption rows written by
                            // CreateDetailWorksheet.
                            FormatBorders(fromRow - 2, CurrentRowIndex);
                            FormatDetailWorkSheet();
                        }
                        else
                        {
                            ReportProgress(plan.GetAvailablePositions().Count(), string.Empty);
                        }
                    }
                }
                else
                {
                    int count = 2 * plan.GetAvailablePeriods().Count() * plan.GetAvailablePositions().Count();
                    ReportProgress(count, count / 2, "Einzelbeträge zum Budgetreport werden exportiert");
                    if (IsCancellationPending()) return;
                    // Without groups, a single sheet holds every period in turn.
                    CreateDetailWorksheet(Resources.DisplayNameDetails, string.Empty);
                    int fromRow = CurrentRowIndex;
                    foreach (IPeriod period in plan.GetAvailablePeriods())
                    {
                        // The period row gets level 0 and its contents level 1. The period row
                        // then receives sums of the level-1 rows below it for columns 21–23.
                        int firstRow = WritePeriod(period, 0);
                        WriteRowsAndPositions(null, period, plan.GetAvailableRootRows().ToList(), plan.GetAvailableRootPositions().ToList(), 1, false);
                        WriteSumIfFormulas(firstRow, 21, 1, CurrentRowIndex - firstRow - 1, 3);
                    }
                    WriteSumIfFormulasBottom(CurrentRowIndex, 21, 0, CurrentRowIndex - fromRow, 3);
                    FormatAsSubtotal();
                    FormatBorders(fromRow - 2, CurrentRowIndex);
                    FormatDetailWorkSheet();
                }
            }
        }

        /// <summary>
        /// Starts a detail sheet with a title, a link back to the main sheet and two merged caption
        /// rows for columns 2–23.
        /// </summary>
        private void CreateDetailWorksheet(string caption, string header)
        {
            CreateWorksheet(caption);
            WriteShapeHeader(1, 21, Resources.DisplayNameHeaderDetails, header);
            CurrentRowIndex++;
            // The base overload writes a label and value and then advances the cursor, so
            // CurrentRowIndex - 1 addresses the value cell. The link targets A1 of the main sheet,
            // which is named after the plan, and the quotes allow sheet names with spaces.
            WriteDetailRow(2, Resources.DisplayNameBudgetPlan, _report.Plan.ToString());
            (Worksheet.Cells[CurrentRowIndex - 1, 3]).Hyperlink = new ExcelHyperLink("'" + _report.Plan.Name + "'!A1", _report.Plan.ToString());
            (Worksheet.Cells[CurrentRowIndex - 1, 3]).Style.Font.UnderLine = true;
            CurrentRowIndex++;
            // When all accounts in use share one type, that type's name heads the budget-account
            // columns. Otherwise a fixed caption is used.
            List<IAccountType> types = _report.Plan.GetCurrentlyUsedAccounts().Select(a => a.Type).Distinct().ToList();
            string title = types.IsSingle() ? types.Single().Name : "Budgetkonto";
            // The first caption row carries group captions. The second carries sub-captions such
            // as number and name under them.
            int firstRow = WriteHeaderRowColumns(2, BaseResources.DisplayNameJournal, MelnoFenResources.DisplayNameUserCreation, MelnoFenResources.DisplayNameTimeCreation, BaseResources.DisplayNameSource,
                BaseResources.DisplayNameAccountingDate, BaseResources.DisplayNameDocumentDate, BaseResources.DisplayNameDocumentNumber, BaseResources.DisplayNameAccountingText, BaseResources.DisplayNameAccountingMemo,
                title, title, BaseResources.DisplayNameMainAccount, BaseResources.DisplayNameMainAccount, BaseResources.DisplayNameContraAccount, BaseResources.DisplayNameContraAccount,
                BaseResources.DisplayNameOpenItem, BaseResources.DisplayNameOpenItem, BaseResources.DisplayNameOpenItem, BaseResources.DisplayNameOpenItem,
                "Vorgabe", "Ist", "Differenz");
            int lastRow = WriteHeaderRowColumns(2, BaseResources.DisplayNameJournal, MelnoFenResources.DisplayNameUserCreation, MelnoFenResources.DisplayNameTimeCreation, BaseResources.DisplayNameSource,
                BaseResources.DisplayNameAccountingDate, BaseResources.DisplayNameDocumentDate, BaseResources.DisplayNameDocumentNumber, BaseResources.DisplayNameAccountingText, BaseResources.DisplayNameAccountingMemo,
                MelnoFenResources.DisplayNameNumber, MelnoFenResources.DisplayNameName, MelnoFenResources.DisplayNameNumber, MelnoFenResources.DisplayNameName, MelnoFenResources.DisplayNameNumber, MelnoFenResources.DisplayNameName,
                MelnoFenResources.DisplayNameNumber, MelnoFenResources.DisplayNameName, "Brutto", "Ausgleich", "Vorgabe", "Ist", "Differenz");
            // Single-caption columns merge vertically, and columns 11–12, 13–14, 15–16 and 17–20
            // merge horizontally in the first caption row.
            MergeV(firstRow, lastRow, 2);
            MergeV(firstRow, lastRow, 3);
            MergeV(firstRow, lastRow, 4);
            MergeV(firstRow, lastRow, 5);
            MergeV(firstRow, lastRow, 6);
            MergeV(firstRow, lastRow, 7);
            MergeV(firstRow, lastRow, 8);
            MergeV(firstRow, lastRow, 9);
            MergeV(firstRow, lastRow, 10);
            MergeH(firstRow, 11, 12);
            MergeH(firstRow, 13, 14);
            MergeH(firstRow, 15, 16);
            MergeH(firstRow, 17, 20);
            MergeV(firstRow, lastRow, 21);
            MergeV(firstRow, lastRow, 22);
            MergeV(firstRow, lastRow, 23);
        }

        /// <summary>
        /// Frames the limit, actual and difference block (columns 21–23) three times: over the
        /// whole range, around the two caption rows, and around the totals row.
        /// </summary>
        private void FormatBorders(int fromRow, int toRow)
        {
            FormatWithBorder(fromRow, 21, toRow, 23);
            FormatWithBorder(fromRow, 21, fromRow + 1, 23);
            FormatWithBorder(toRow, 21, toRow, 23);
        }

        /// <summary>
        /// Sets widths for columns 1–23, with column 2 as wide as the budget-plan label it holds.
        /// It hides column 1 and the main and contra account columns 13–16, and formats the gross
        /// column 19 and columns 21–23 as currency.
        /// </summary>
        private void FormatDetailWorkSheet()
        {
            SetColumnWidths(new[] { 2, Resources.DisplayNameBudgetPlan.Length, 15, 18, 18, 15, 15, 15, 30, 30, 12, 30, 12, 30, 15, 30, 12, 30, 15, 15, 15, 15, 15 });
            HideColumns(_COLUMN_OUTLINE_LEVEL, 13, 14, 15, 16);
            SetCurrencyFormat(7, 19, CurrentRowIndex, 19);
            SetCurrencyFormat(7, 21, CurrentRowIndex, 23);
            SetTextColors(7, 19, CurrentRowIndex, 19);
            SetTextColors(7, 21, CurrentRowIndex, 23);
        }

        /// <summary>
        /// One period gives 3 columns, and four periods give 4 × 3 + 3 = 15 because of the extra
        /// sum block. No periods also give 3.
        /// </summary>
        private int GetColumnCount()
        {
            List<IPeriod> periods = _report.GetPeriods();
            if (periods.None()) return 3;
            else return (periods.Count * 3) + (periods.AreMultiple() ? 3 : 0);
        }

        /// <summary>
        /// Avoids calling the delegate when it is unset or has no accounts to query.
        /// </summary>
        private List<SimpleBalance> GetCurrentBalance(IAccountingUnit accountingUnit, IMandatoryClient mandatoryClient, TransactionDataEnum transactionData, List<IOpenItemAccount> openItems)
        {
            if (ReceiveBalances != null && openItems.Any())
            {
                return ReceiveBalances.Invoke(accountingUnit, mandatoryClient, transactionData, openItems.Cast<IAccount>().ToList()).ToList();
            }
            else
            {
                return new List<SimpleBalance>();
            }
        }

        /// <summary>
        /// ReceiveDetails is invoked without a null check, so it must be set whenever details are
        /// exported. Cancelled entries are dropped, and the rest are sorted by accounting date,
        /// then JournalMin.
        /// </summary>
        private IEnumerable<Detail> GetDetails(List<SimpleBalance> balances)
        {
            if (IsCancellationPending()) return Enumerable.Empty<Detail>();
            return ReceiveDetails.Invoke(balances).Where(d => !d.AccountingCircle.IsCancelation).OrderBy(d => d.AccountingCircle.AccountingDate).ThenBy(d => d.AccountingCircle.JournalMin);
        }

        /// <summary>
        /// Blanks memos that start with a fixed prefix and returns all others unchanged. Memo must
        /// not be null.
        /// </summary>
        private static string GetFilteredMemo(Detail detail)
        {
            if (detail.AccountingCircle.Memo.StartsWith("Datev"))
            {
                return string.Empty;
            }
            else
            {
                return detail.AccountingCircle.Memo;
            }
        }

        /// <summary>
        /// For periods P1 and P2 the row reads: Number, Name, P1 three times, P2 three times, then
        /// the sum caption three times.
        /// </summary>
        private List<string> GetHeader1(List<IPeriod> periods)
        {
            List<string> list = new List<string> {MelnoFenResources.DisplayNameNumber, MelnoFenResources.DisplayNameName };
            foreach (IPeriod period in periods) list.AddRange(Enumerable.Repeat(period.ToString(), 3));
            if (periods.AreMultiple()) list.AddRange(Enumerable.Repeat(_report.GetSumPeriod(), 3));
            return list;
        }

        /// <summary>
        /// Repeats the limit, value and difference captions once per period block, plus once for
        /// the sum block when there are several periods.
        /// </summary>
        private List<string> GetHeader2(List<IPeriod> periods)
        {
            List<string> list = new List<string> { MelnoFenResources.DisplayNameNumber, MelnoFenResources.DisplayNameName };
            foreach (IPeriod period in periods)
            {
                list.AddRange(new[] { Resources.CaptionLimit, GetValueCaption(), Resources.CaptionDiff });
            }
            if (periods.AreMultiple())
            {
                list.AddRange(new[] { Resources.CaptionLimit, GetValueCaption(), Resources.CaptionDiff });
            }
            return list;
        }

        /// <summary>
        /// Yields four caption/value pairs: plan, grouping (the selected account in Single mode),
        /// transaction data and adjustment type.
        /// </summary>
        private IEnumerable<Tuple<string, string>> GetHeaderDetails()
        {
            IPlan plan = _report.Plan;
            return new []
            {
                new Tuple<string, string>(BudgetLibResources.DisplayNamePlan, plan.ToString()),
                new Tuple<string, string>(BudgetLibResources.DisplayNameGroupingType, GroupingType == GroupingType.Single ? ((PlanAccount)SelectedGroup).Account.ToString() : GroupingType.ToDisplayName()),
                GetHeaderDetailTransactionData(TransactionData),
                new Tuple<string,string>(BudgetLibResources.DisplayNameAdjustmentType, _report.AdjustmentType.ToDisplayName()),
            };
        }

        /// <summary>
        /// Only the trailing block's flags matter here. Each hidden column at the end moves the
        /// index back one, so with two periods and only ShowValue on the result is 12 - 1 = 11.
        /// </summary>
        private int GetMainReportIndexLastVisisbleColumn()
        {

            List<IPeriod> periods = _report.GetPeriods();
            int index = 3 + periods.Count * 3;
            if (periods.AreMultiple()) index += 3;
            if (ShowDifference) return index;
            index--;
            if (ShowValue) return index;
            index--;
            if (ShowLimit) return index;
            index--;
            return index;
        }

        private string GetValueCaption() => TransactionData == TransactionDataEnum.RealData ? Resources.CaptionActual : Resources.CaptionForecast;

        /// <summary>
        /// Merges each period's caption over its three columns and hides columns by flag, or hides
        /// all three for periods in _hidden.
        /// </summary>
        private void HideColumns(List<IPeriod> periods)
        {
            for (int i = 0; i < periods.Count; i++)
            {
                int column = _COLUMN_PERIODS + i * 3;
                Merge(_firtColumnHeaderRowMainReport, column, _firtColumnHeaderRowMainReport, column + 2);
                HideInvisibleColumns(column, _hidden.Contains(periods[i]));
            }
            if (periods.AreMultiple())
            {
                // The sum block is never hidden as a whole. Only the Show flags apply to it.
                int column = _COLUMN_PERIODS + periods.Count * 3;
                Merge(_firtColumnHeaderRowMainReport, column, _firtColumnHeaderRowMainReport, column + 2);
                HideInvisibleColumns(column, false);
            }
        }

        /// <summary>
        /// A column is hidden when its flag is off or when hideAll is set.
        /// </summary>
        private void HideInvisibleColumns(int column, bool hideAll)
        {
            if (!ShowLimit | hideAll) HideColumns(column);
            if (!ShowValue | hideAll) HideColumns(column + 1);
            if (!ShowDifference | hideAll) HideColumns(column + 2);
        }

        /// <summary>
        /// A collapsed parent forces its children collapsed. Otherwise the group's own entry in
        /// _collapsed decides.
        /// </summary>
        private bool IsCollapsed(bool parent, Group group)
        {
            return parent || _collapsed.Contains(group);
        }

        /// <summary>
        /// A row counts as collapsed only when a GroupRow matches both the same group and the same
        /// row, so a row can be collapsed under one group but open under another.
        /// </summary>
        private bool IsCollapsed(bool parent, Group group, IRow row)
        {
            return parent || _collapsed.OfType<GroupRow>().Any(gr => gr.Group == group && gr.Row == row);
        }

        /// <summary>
        /// Gives each entry row the outline level one below its position, so the position's sum
        /// formula can pick those rows out.
        /// </summary>
        private void WriteDetails(List<SimpleBalance> balances, int outlineLevel)
        {
            foreach (Detail detail in GetDetails(balances))
            {
                SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel, false, true, -1);
                WriteDetailRow(_COLUMN_NUMBER, detail);
            }
        }

        /// <summary>
        /// Skips all-zero groups unless every null value should be shown. It writes the group row,
        /// its children one level deeper, and then sum formulas into the group row. Hyperlinks to a
        /// same-named detail sheet are added only when those sheets will exist.
        /// </summary>
        private void WriteGroup(Group group, int outlineLevel, bool collapsed)
        {
            if (NullValueVisibility != NullValueVisibility.All && _report.AllZero(group)) return;
            int firstRow = CurrentRowIndex;
            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel, collapsed, false, -1);
            WriteStrings(_COLUMN_NUMBER, group.Number, group.Name);
            if (ExportOptionWithDetails)
            {
                (Worksheet.Cells[CurrentRowIndex, _COLUMN_NUMBER]).Hyperlink = new ExcelHyperLink(group.Number + "!A1", group.Number);
                (Worksheet.Cells[CurrentRowIndex, _COLUMN_NUMBER]).Style.Font.UnderLine = true;
            }
            CurrentRowIndex++;
            WriteRootRowsAndPositions(group, outlineLevel + 1, IsCollapsed(collapsed, group));
            // For example, a group row at 10 with children in rows 11–14 leaves the cursor at 15,
            // so 15 - 1 - 10 = 4 rows are summed.
            WriteSumIfFormulas(firstRow, _COLUMN_PERIODS, outlineLevel + 1, CurrentRowIndex - 1 - firstRow, GetColumnCount());
        }

        /// <summary>
        /// A plan whose only period is the overall one gets no period header, and its positions go
        /// straight in at level 0. Otherwise each period gets a bold level-0 row with its contents
        /// at level 1.
        /// </summary>
        private void WriteGroup(Group group)
        {
            if (_report.Plan.GetAvailablePeriods().IsSingle() && _report.Plan.GetAvailablePeriods().Single().IsOverall)
            {
                WriteRootRowsAndPositions(group, _report.Plan.GetAvailablePeriods().Single(), 0);
            }
            else
            {
                foreach (var period in _report.Plan.GetAvailablePeriods())
                {
                    var firstRow = WritePeriod(period, 0);
                    WriteRootRowsAndPositions(group, period, 1);
                    WriteSumIfFormulas(firstRow, 21, 1, CurrentRowIndex - firstRow - 1, 3);
                }
            }
        }

        private void WriteGroups(IEnumerable<Group> availableGroups)
        {
            foreach (Group childGroup in availableGroups)
            {
                WriteGroup(childGroup, 0, false);
            }
        }

        /// <summary>
        /// Returns the period row's index and moves the cursor past it, so callers can later write
        /// sums into that row.
        /// </summary>
        private int WritePeriod(IPeriod period, int outlineLevel)
        {
            SetStyleBold(CurrentRowIndex);
            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel, false, false, -1);
            WriteStrings(_COLUMN_NUMBER, period + string.Empty);
            return CurrentRowIndex++;
        }

        /// <summary>
        /// Writes limit and value for each period, plus a difference formula (value minus limit)
        /// using absolute column references. With several periods, the sum block adds the limit
        /// cells and the value cells across periods, so two periods give limit columns 4 + 7, value
        /// columns 5 + 8 and a difference in column 12.
        /// </summary>
        private void WritePosition(Group group, IPosition position, int outlineLevel, bool collapsed)
        {
            if (NullValueVisibility != NullValueVisibility.All && _report.AllZero(position, group)) return;
            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel, collapsed, true, -1);
            WriteStrings(_COLUMN_NUMBER, position.Number, position.Name);
            List<IPeriod> periods = _report.GetPeriods();
            string limitSumFormula = string.Empty;
            string valueSumFormula = string.Empty;
            for (int i = 0; i < periods.Count; i++)
            {
                IPeriod period = periods[i];
                decimal[] periodValues = new[] { _report.GetLimit(position, period, group), _report.GetValue(position, period, group) };
                string formula;
                int column1 = _COLUMN_PERIODS + i * 3;
                int column2 = column1 + 1;
                int column3 = column2 + 1;
                WriteCurrencies(column1, periodValues);
                formula = $"${GetExcelColumnName(column2)}{CurrentRowIndex}-${GetExcelColumnName(column1)}{CurrentRowIndex}";
                WriteFormulas(column3, formula);
                if (i > 0)
                {
                    limitSumFormula += "+";
                    valueSumFormula += "+";
                }
                limitSumFormula += $"${GetExcelColumnName(column1)}{CurrentRowIndex}";
                valueSumFormula += $"${GetExcelColumnName(column2)}{CurrentRowIndex}";
            }
            if (periods.AreMultiple())
            {
                int column1 = _COLUMN_PERIODS + periods.Count * 3;
                int column2 = column1 + 1;
                string formula = $"${GetExcelColumnName(column2)}{CurrentRowIndex}-${GetExcelColumnName(column1)}{CurrentRowIndex}";
                // Writes the three formulas into the three consecutive sum-block columns starting
                // at column1.
                WriteFormulas(column1, limitSumFormula, valueSumFormula, formula);
            }
            CurrentRowIndex++;
        }

        /// <summary>
        /// Fetches balances per position and period, narrowed to the group when one is given. A
        /// position with no balances writes nothing. A cancellation skips both the work and the
        /// progress step.
        /// </summary>
        private void WritePosition(Group group, IPeriod period, IPosition position, int outlineLevel)
        {
            if (IsCancellationPending()) return;
            ReportProgress(1, "Details für " + (group != null ? "Gruppe " + group.Account + " und " : "") + " Position " + position + " werden nachgeladen...");
            List<SimpleBalance> balances = group == null ? _report.GetBalances(position, period).ToList() : _report.GetBalances(position, period, group).ToList();
            if (balances.Any())
            {
                SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel, false, false, -1);
                WriteStrings(_COLUMN_NUMBER, position.Number, position.Name);
                // The limit goes in column 21, and column 23 gets a formula built from columns 21
                // and 22. Column 22 of this row is filled with a SUMIF over the detail rows
                // written below it.
                WriteCurrencies(21, _report.GetLimit(position, period, group));
                WriteFormulas(23, CreateFormulaDifference(21, 22));
                int firstRow = CurrentRowIndex++;
                WriteDetails(balances, outlineLevel + 1);
                // Sums column 22 over rows firstRow + 1 to the last entry row at the child outline
                // level.
                WriteSumIfFormula(firstRow, 22, firstRow + 1, CurrentRowIndex - 1, outlineLevel + 1);
            }
        }

        private void WriteRootRowsAndPositions(Group group, int outlineLevel, bool collapsed)
        {
            WriteRowsAndPositions(group, _report.Plan.GetAvailableRootRows(), _report.Plan.GetAvailableRootPositions(), outlineLevel, collapsed);
        }

        private void WriteRootRowsAndPositions(Group group, IPeriod period, int outlineLevel)
        {
            WriteRowsAndPositions(group, period, _report.Plan.GetAvailableRootRows(), _report.Plan.GetAvailableRootPositions(), outlineLevel, false);
        }

        /// <summary>
        /// Applies the same all-zero skip as groups. The sums use level outlineLevel + 1, so only
        /// direct children count, not deeper descendants.
        /// </summary>
        private void WriteRow(Group group, IRow row, int outlineLevel, bool collapsed)
        {
            if (NullValueVisibility != NullValueVisibility.All && _report.AllZero(row, group)) return;
            int firstRow = CurrentRowIndex;
            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel, collapsed, false, -1);
            WriteRowNumberAndName(row);
            CurrentRowIndex++;
            WriteRowsAndPositions(group, row.GetAvailableChildRowsNextLevel(), row.GetAvailablePositions(), outlineLevel + 1, IsCollapsed(collapsed, group, row));
            WriteSumIfFormulas(firstRow, _COLUMN_PERIODS, outlineLevel + 1, CurrentRowIndex - 1 - firstRow, GetColumnCount());
        }

        /// <summary>
        /// Unlike the main-sheet overload, this one writes the row whatever NullValueVisibility
        /// says. Its sums cover columns 21–23 only.
        /// </summary>
        private void WriteRow(Group group, IPeriod period, IRow row, int outlineLevel, bool collapsed)
        {
            int firstRow = CurrentRowIndex;
            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel, collapsed, false, -1);
            WriteRowNumberAndName(row);
            CurrentRowIndex++;
            WriteRowsAndPositions(group, period, row.GetAvailableChildRowsNextLevel(), row.GetAvailablePositions(), outlineLevel + 1, collapsed);
            WriteSumIfFormulas(firstRow, 21, outlineLevel + 1, CurrentRowIndex - 1 - firstRow, 3);
        }

        /// <summary>
        /// With a description, the name cell holds name and description on two wrapped lines.
        /// Otherwise number and name go side by side.
        /// </summary>
        private void WriteRowNumberAndName(IRow row)
        {
            if (row.Description.IsNullOrWhiteSpace())
            {
                WriteStrings(2, row.Number, row.Name);
            }
            else
            {
                WriteStrings(_COLUMN_NUMBER, row.Number);
                WriteStringsWrapText(_COLUMN_NAME, row.Name + Environment.NewLine + row.Description);
            }
        }

        private void WriteRowsAndPositions(Group group, IEnumerable<IRow> rows, IEnumerable<IPosition> positions, int outlineLevel, bool collapsed)
        {
            // Union merges rows and positions and removes duplicates. OrderByNumber then
            // interleaves them by number, and objects that are neither type are skipped.
            foreach (INumberNameDescriptionObject o in rows.Cast<INumberNameDescriptionObject>().Union(positions).OrderByNumber())
            {
                IRow row = o as IRow;
                if (row != null)
                {
                    WriteRow(group, row, outlineLevel, collapsed);
                }
                else
                {
                    IPosition position = o as IPosition;
                    if (position != null)
                    {
                        WritePosition(group, position, outlineLevel, collapsed);
                    }

                }
            }
        }

        /// <summary>
        /// The collapsed flag reaches child rows but not positions, since the period-level
        /// WritePosition takes no such flag.
        /// </summary>
        private void WriteRowsAndPositions(Group group, IPeriod period, IEnumerable<IRow> rows, IEnumerable<IPosition> positions, int outlineLevel, bool collapsed)
        {
            foreach (INumberNameDescriptionObject o in rows.Cast<INumberNameDescriptionObject>().Union(positions).OrderByNumber())
            {
                IRow row = o as IRow;
                if (row != null)
                {
                    WriteRow(group, period, row, outlineLevel, collapsed);
                }
                else
                {
                    IPosition position = o as IPosition;
                    if (position != null)
                    {
                        WritePosition(group, period, position, outlineLevel);
                    }
                }
            }
        }
    }
}
