/*
 * Builds an Excel balance list worksheet from the report parameters and the account balances,
 * either as fixed values or as formulas for the Excel add-in. WriteToExcel drives everything: it
 * writes the parameter header rows and keeps their row numbers, writes two column-header rows,
 * then one subtotal row per account type followed by that type's accounts. After the accounts come
 * a nominal-balance row and a final sum row. SetCollapsed must be called before WriteToExcel,
 * because each account row looks up its type in the collapsed list. The Nominal property is read
 * only when the add-in option is off.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportBalanceList.Properties;
using BellaZo.MelnoFen.Lib;
using LibResources = BellaZo.Base.Lib.Properties.Resources;
using MelnoFenResources = BellaZo.MelnoFen.Lib.Properties.Resources;

namespace BellaZo.Base.ReportBalanceList
{
    /// <summary>
    /// Gibt die Exportdaten für den Excel-Export aus
    /// </summary>
    public sealed class ExcelExporterBalanceList : ExcelExporterBase
    {
        /// <summary>
        /// Column indexes on the sheet, in order: 1 outline level, 2 category marker, 3
        /// pre-balance, 4 number, 5 name, 6 opening balance, 7 to 9 post balance debit, credit and
        /// total, 10 to 12 progression debit, credit and total, 13 aggregate.
        /// </summary>
        private const int _COLUMN_AGGREGATE               = 13;
        private const int _COLUMN_CATEGORY                =  2;
        private const int _COLUMN_DETAILS                 =  4;
        private const int _COLUMN_NAME                    =  5;
        /// <summary>
        /// Number and details share column 4, because WriteStrings at the details column writes the
        /// number there and the name into column 5 next to it.
        /// </summary>
        private const int _COLUMN_NUMBER                  =  4;
        private const int _COLUMN_OPENING_BALANCE         =  6;
        private const int _COLUMN_OUTLINE_LEVEL           =  1;
        private const int _COLUMN_POST_BALANCE            =  9;
        private const int _COLUMN_POST_BALANCE_CREDIT     =  8;
        private const int _COLUMN_POST_BALANCE_DEBIT      =  7;
        private const int _COLUMN_PRE_BALANCE             =  3;
        private const int _COLUMN_PROGRESSION             = 12;
        private const int _COLUMN_PROGRESSION_CREDIT      = 11;
        private const int _COLUMN_PROGRESSION_DEBIT       = 10;
        /// <summary>
        /// The value block covers eight columns starting at the opening balance, so
        /// Enumerable.Range(6, 8) yields columns 6 through 13.
        /// </summary>
        private const int _COUNT_VALUE_COLUMNS            =  8;

        private readonly List<FullBalance>       _balances;
        private readonly ReportParameterBalanceList _parameter;

        /// <summary>
        /// Stays null until SetCollapsed is called, and WriteToExcel calls Contains on it for every
        /// account, so SetCollapsed has to run first.
        /// </summary>
        private List<INumberNameDescriptionObject> _collapsed;

        /// <summary>
        /// Row numbers of the parameter and header rows, recorded while writing. The add-in
        /// formulas point back at these rows with absolute references, and _rowValues marks the
        /// first data row for the nominal range, the sum row and the text colours.
        /// </summary>
        private int _rowAccountingUnit;
        private int _rowAssessment;
        private int _rowHeader1;
        private int _rowHeader2;
        private int _rowMandatoryClient;
        private int _rowPeriod;
        private int _rowTransactionData;
        private int _rowValues;

        /// <summary>
        /// Erzeugt den Export-Service
        /// </summary>
        /// <param name="defaultAccountingUnit">
        /// Das Kontensystem, das im Default-Profil definiert ist
        /// </param>
        /// <param name="parameter">
        /// Die Parameter dieses Reports
        /// </param>
        /// <param name="balances">
        /// Die Salden für den Export
        /// </param>
        public ExcelExporterBalanceList(IAccountingUnit defaultAccountingUnit, ReportParameterBalanceList parameter, List<FullBalance> balances)
            : base(defaultAccountingUnit)
        {
            // Both arguments are rejected when null. The balance list may be empty, in which case
            // every account row shows zeros.
            Condition.ArgumentIsNotNull(parameter, nameof(parameter));
            Condition.ArgumentIsNotNull(balances, nameof(balances));

            _parameter = parameter;
            _balances  = balances;
        }

        /// <summary>
        /// Ruft den Nominalkonto-Saldo ab oder legt ihn fest
        /// </summary>
        public decimal Nominal { get; set; }

        /// <summary>
        /// Legt fest, welche Positionen beim Export eingeklappt sind
        /// </summary>
        /// <param name="collapsed">Parameter</param>
        public void SetCollapsed(List<INumberNameDescriptionObject> collapsed)
        {
            // Replaces the list of account types whose rows are written collapsed. The list is
            // held by reference, not copied.
            Condition.ArgumentIsNotNull(collapsed, nameof(collapsed));
            _collapsed = collapsed;
        }

        /// <summary>
        /// Schreibt das Excel-File
        /// </summary>
        /// <param name="file">Vollständiger Pfadname der Excel-Datei</param>
        public override void WriteToExcel(string file)
        {
            // The header detail rows each return their row index, and these indexes must be stored
            // before any add-in row is written, because the add-in formulas reference those cells.
            CreateWorkBook(file);
            CreateWorksheet(Resources.AccessCaption);

            // Überschrift
            WriteHeaderRow(4, Resources.AccessCaption, _parameter.MandatoryClient.ToString());
            // Each detail row starts at column 4. The accounting-unit row falls back to the
            // default unit when no explicit unit is set.
            _rowAssessment       = WriteDetailRowAssessment(4, _parameter.Assessment);
            _rowMandatoryClient  = WriteDetailRowMandatoryClient(4, _parameter.MandatoryClient);
            WriteDetailRowAccountDegree(4, _parameter.AccountDegree);
            _rowAccountingUnit = WriteDetailRowAccountingUnit(4, _parameter.ExplicitAccountingUnit ?? DefaultAccountingUnit, _parameter.IsExplicitAccountingUnit, _parameter.Quantified);
            _rowTransactionData = WriteDetailRowTransactionData(4, _parameter.TransactionData);
            _rowPeriod          = WriteDetailRowPeriod(4, _parameter.Begin, _parameter.End);
            // The row cursor moves on by one after the parameter block, so the column headers
            // start on a later row.
            RepeatColumnsUntil(4);
            CurrentRowIndex++;

            // Spaltenbreiten
            SetColumnWidths(2, 2, 15, 15, 30, 15, 15, 15, 15, 15, 15, 15, 15);

            // einige Spalten bedingt ausblenden
            HideColumns();

            // Spalte, die nur Vorträge enthält, als normale Währung formatieren
            SetColumnFormatCurrency(GetAccountingUnit(), 3);

            // übrige Spalten als Währungsbeträge formatieren
            SetColumnFormatCurrency(GetAccountingUnit(), Enumerable.Range(6, _COUNT_VALUE_COLUMNS).ToArray());

            // Spaltenüberschrift
            _rowHeader1 = WriteHeaderRowColumns(4,
                                                MelnoFenResources.DisplayNameNumber,
                                                MelnoFenResources.DisplayNameName,
                                                LibResources.DisplayNamePreBalance,
                                                LibResources.SubtotalIntervalForward,
                                                LibResources.SubtotalIntervalForward,
                                                LibResources.SubtotalIntervalForward,
                                                LibResources.DisplayNameReportPeriod,
                                                LibResources.DisplayNameReportPeriod,
                                                LibResources.DisplayNameReportPeriod,
                                                LibResources.DisplayNameSubtotal);

            // Both header rows have ten labels, starting at column 4 and ending at column 13. The
            // upper row holds group captions and the lower row holds the side captions beneath
            // them.
            _rowHeader2 = WriteHeaderRowColumns(4,
                                                MelnoFenResources.DisplayNameNumber,
                                                MelnoFenResources.DisplayNameName,
                                                LibResources.DisplayNamePreBalance,
                                                LibResources.DisplayNameAccountingSideDebit,
                                                LibResources.DisplayNameAccountingSideCredit,
                                                LibResources.DisplayNameSubtotal,
                                                LibResources.DisplayNameAccountingSideDebit,
                                                LibResources.DisplayNameAccountingSideCredit,
                                                LibResources.DisplayNameSubtotal,
                                                LibResources.SubtotalIntervalAggregate);

            // Number, name and the label over column 6 each span both header rows vertically.
            Merge(_rowHeader1, 4, _rowHeader2, 4);
            Merge(_rowHeader1, 5, _rowHeader2, 5);
            Merge(_rowHeader1, 6, _rowHeader2, 6);
            // The three identical upper captions over the post-balance columns 7 to 9 become one
            // cell. The next line does the same for the progression columns 10 to 12.
            Merge(_rowHeader1, 7, _rowHeader1, 9);
            Merge(_rowHeader1, _COLUMN_PROGRESSION_DEBIT, _rowHeader1, _COLUMN_PROGRESSION);
            // The aggregate column is merged across both header rows even though the two rows
            // carry different labels.
            Merge(_rowHeader1, _COLUMN_AGGREGATE, _rowHeader2, _COLUMN_AGGREGATE);
            RepeatRowsUntil(_rowHeader2);

            // Gleich anschließend sind die Datenzeilen!
            _rowValues = CurrentRowIndex;

            // Accounts are grouped by type and the groups are sorted by type number. Each group
            // writes a type row and then its accounts sorted by account number, so a type with 3
            // accounts occupies 4 consecutive rows.
            foreach (IGrouping<IAccountType, IAccount> gr in (from a in VisibleAccountsIgnoreStateCollapsed group a by a.Type into t orderby t.Key.Number select t))
            {
                // The type row's index is remembered so that add-in rows can reference the type
                // number in column 4 of that row absolutely.
                var rowType = CurrentRowIndex;

                var accountType = gr.Key;

                // Type rows get outline level 0 and account rows get level 1. The sum formulas
                // later rely on this distinction.
                SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, 0, true, false, -1);
                // The type number and name go into columns 4 and 5. The following SUMIF formulas
                // cover the gr.Count() account rows beneath this row across the eight value
                // columns.
                WriteStrings(_COLUMN_DETAILS, accountType.Number, accountType.Name);

                // Unterstrich und Unter-Bilanzsumme pro Kontenart
                WriteSumIfFormulas(CurrentRowIndex, _COLUMN_OPENING_BALANCE, _COLUMN_OUTLINE_LEVEL, gr.Count(), _COUNT_VALUE_COLUMNS, GetAccountingUnit());
                CurrentRowIndex++;

                foreach (IAccount account in gr.OrderBy(a => a.Number))
                {
                    // Add-in rows pull their values through formulas, while plain rows write the
                    // balance that matches the account. SingleOrDefault gives null when no balance
                    // exists, and the row then shows zeros. It throws when two balances share the
                    // account.
                    if (ExportOptionExcelAddIn)
                    {
                        WriteBalanceListAddInRow(rowType, account, _collapsed.Contains(accountType));
                    }
                    else
                    {
                        // es kann sein, dass ein Konto vorhanden ist, obwohl der
                        // Saldo für den Bilanzzeitraum 0 ist, wenn es gebucht
                        // worden ist und im Progressionszeitraum wieder gelöscht
                        // wurde.
                        //
                        // Wenn es nicht gebucht wurde, ist aber auch kein
                        // Vortrag vorhanden. Beides bedingt, dass der Bilanzsaldo
                        // nicht in der Liste der Salden vorhanden ist.
                        WriteBalanceListDataRow(account, _balances.SingleOrDefault(b => b.Account == account), _collapsed.Contains(accountType));
                    }
                }
            }

            // Ergänzung für den Nominalsaldo
            Worksheet.Cells[CurrentRowIndex, _COLUMN_OUTLINE_LEVEL].Value = 0;
            // The nominal row has outline level 0, like the type rows, with Σ as its number and
            // the nominal-sum caption as its name.
            Worksheet.Cells[CurrentRowIndex, _COLUMN_NUMBER       ].Value = "Σ";
            Worksheet.Cells[CurrentRowIndex, _COLUMN_NAME         ].Value = LibResources.DisplayNameSumNominal;

            if (ExportOptionExcelAddIn)
            {
                // Both ranges span from the first data row to the row above the nominal row. One
                // covers the category column and the other covers the pre-balance column.
                string rangeType = string.Format("${0}{1}:${0}{2}", GetExcelColumnName(_COLUMN_CATEGORY), _rowValues, CurrentRowIndex - 1);
                string rangeSum  = string.Format("${0}{1}:${0}{2}", GetExcelColumnName(_COLUMN_PRE_BALANCE), _rowValues, CurrentRowIndex - 1);

                // Sums the pre-balance of every row whose category cell reads "E". Type rows leave
                // the category column empty and are therefore not counted. The same formula fills
                // the opening-balance and aggregate cells.
                string formula = CreateFormulaSumIf(rangeType, "E", rangeSum);

                Worksheet                            .Cells[CurrentRowIndex, _COLUMN_OPENING_BALANCE].Formula = formula;
                Worksheet                            .Cells[CurrentRowIndex, _COLUMN_AGGREGATE      ].Formula = formula;
            }
            else
            {
                // Without the add-in, the caller-supplied Nominal value is written directly. It
                // stays 0 when never set.
                Worksheet                            .Cells[CurrentRowIndex, _COLUMN_OPENING_BALANCE].Value   = Nominal;
                Worksheet                            .Cells[CurrentRowIndex, _COLUMN_AGGREGATE      ].Value   = Nominal;
            }

            // The sum row follows directly after the nominal row.
            CurrentRowIndex++;

            // rowIndex minus _rowValues counts every row from the first data row to the nominal
            // row. With two types of 3 and 2 accounts, that is 2 type rows, 5 account rows and 1
            // nominal row, so 8 rows.
            SetSumRow(CurrentRowIndex);
            // The currency formats for column 3 and columns 6 to 13 are applied again once all
            // rows, including the sum row, have been written.
            SetColumnFormatCurrency(GetAccountingUnit(), 3);
            SetColumnFormatCurrency(GetAccountingUnit(), Enumerable.Range(6, _COUNT_VALUE_COLUMNS).ToArray());

            // Text colouring starts at the first data row and the opening-balance column and ends
            // at the sum row.
            SetTextColors(_rowValues, _COLUMN_OPENING_BALANCE, CurrentRowIndex, _COLUMN_OPENING_BALANCE + _COUNT_VALUE_COLUMNS);

            // Speichern
            Save();
        }

        /// <summary>
        /// Gibt die auszugebende Währung zurück.
        /// </summary>
        private IAccountingUnit GetAccountingUnit()
        {
            // Only the Quantified flag decides the unit. When it is false, the default unit from
            // the profile is used, whatever explicit unit is set.
            if (_parameter.Quantified == false)
            {
                return DefaultAccountingUnit;
            }

            return _parameter.ExplicitAccountingUnit;
        }

        private decimal[] GetRemainingColumnValues(FullBalance balance)
        {
            if (balance == null)
            {
                // With no balance, this returns seven zeros, one for each column from post balance
                // debit to aggregate. The opening-balance column is not part of this array because
                // it holds a formula.
                return new decimal[_COUNT_VALUE_COLUMNS - 1];
            }

            // The order must match columns 7 to 13, because WriteCurrencies writes the array left
            // to right starting at the post balance debit column.
            return new[] {
                             balance.DebitPostBalance,
                             balance.CreditPostBalance,
                             balance.PostBalance,
                             balance.DebitProgression,
                             balance.CreditProgression,
                             balance.Progression,
                             balance.CategorizedAggregate
                         };
        }

        /// <summary>
        /// Blendet die Spalten aus, die nicht sichtbar sein sollen
        /// </summary>
        private void HideColumns()
        {
            // Gliederungsebene, Kategorie und Vortrag immer ausblenden
            HideColumns(_COLUMN_OUTLINE_LEVEL, _COLUMN_CATEGORY, _COLUMN_PRE_BALANCE);

            // Column 3 is already hidden unconditionally above, so this check changes nothing.
            // Each check after it hides one value column whose name is missing from
            // VisibleColumns. The opening-balance column is never hidden here.
            if (VisibleColumns.Contains("ColumnPreBalance") == false)
            {
                HideColumns(_COLUMN_PRE_BALANCE);
            }

            if (VisibleColumns.Contains("ColumnPostBalanceDebit") == false)
            {
                HideColumns(_COLUMN_POST_BALANCE_DEBIT);
            }

            if (VisibleColumns.Contains("ColumnPostBalanceCredit") == false)
            {
                HideColumns(_COLUMN_POST_BALANCE_CREDIT);
            }

            if (VisibleColumns.Contains("ColumnPostBalance") == false)
            {
                HideColumns(_COLUMN_POST_BALANCE);
            }

            if (VisibleColumns.Contains("ColumnProgressionDebit") == false)
            {
                HideColumns(_COLUMN_PROGRESSION_DEBIT);
            }

            if (VisibleColumns.Contains("ColumnProgressionCredit") == false)
            {
                HideColumns(_COLUMN_PROGRESSION_CREDIT);
            }

            if (VisibleColumns.Contains("ColumnProgression") == false)
            {
                HideColumns(_COLUMN_PROGRESSION);
            }

            if (VisibleColumns.Contains("ColumnAggregate") == false)
            {
                HideColumns(_COLUMN_AGGREGATE);
            }
        }

        /// <summary>
        /// Schreibt die Formel für die Eröffnungsbilanz in die aktuelle Zeile
        /// </summary>
        private void SetOpeningBalanceFormula()
        {
            // Only the column is fixed, so the formula refers to the category and pre-balance
            // cells of its own row.
            var rangeIsAsset     = string.Format("${0}{1}", GetExcelColumnName(_COLUMN_CATEGORY),    CurrentRowIndex);
            var rangePreBalance = string.Format("${0}{1}", GetExcelColumnName(_COLUMN_PRE_BALANCE), CurrentRowIndex);

            // Asset rows carry their pre-balance forward into the opening balance and every other
            // row gets 0. For example, category "B" with a pre-balance of 100 gives 100, and
            // category "E" with 100 gives 0.
            var formula = "IF(" + rangeIsAsset + "=\"B\"," + rangePreBalance + ",0)";

            // The category and pre-balance cells of the current row must be written before or
            // alongside this formula, which is why both row writers call it after filling columns
            // 2 and 3.
            WriteFormulas(_COLUMN_OPENING_BALANCE, formula);
        }

        /// <summary>
        /// Schreibt die Zeile der Summenwerte
        /// </summary>
        /// <param name="rowIndex">Zeilen-Index</param>
        private void SetSumRow(int rowIndex)
        {
            // Sets the cursor to the given row without advancing it afterwards, so the outline
            // level, the Σ marker and the bottom formulas all land on that row.
            CurrentRowIndex = rowIndex;
            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, 0, false, false, -1);
            // Summenzeile
            WriteStrings(_COLUMN_DETAILS, "Σ");
            // The formulas span the rowIndex minus _rowValues rows above, starting at the
            // opening-balance column, across all eight value columns.
            WriteSumIfFormulasBottom(rowIndex,_COLUMN_OPENING_BALANCE, 0, rowIndex - _rowValues, _COUNT_VALUE_COLUMNS, GetAccountingUnit());
        }

        /// <summary>
        /// Schreibt für das AddIn eine Datenzeile
        /// </summary>
        /// <param name="rowType">Die Zeile der Kontenart</param>
        /// <param name="account">Das Konto</param>
        /// <param name="collapsed">
        /// Boolscher Wert, ob die Zeile im Excel-Sheet ausgeblendet werden soll
        /// </param>
        private void WriteBalanceListAddInRow(int rowType, IAccount account, bool collapsed)
        {
            // Account rows get outline level 1. The collapsed flag comes from whether the account
            // type is in the collapsed list.
            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, 1, collapsed, true, -1);

            // Fully absolute references to the parameter cells in the header block, in the
            // opening-balance column. The progression range points at the post balance debit
            // column of the period row instead.
            var rangeAccountingUnit = string.Format("${0}${1}", GetExcelColumnName(_COLUMN_OPENING_BALANCE), _rowAccountingUnit);
            var rangeAssessment     = string.Format("${0}${1}", GetExcelColumnName(_COLUMN_OPENING_BALANCE), _rowAssessment);
            var rangeMandatoryClient = string.Format("${0}${1}", GetExcelColumnName(_COLUMN_OPENING_BALANCE), _rowMandatoryClient);
            int rowIndex            = CurrentRowIndex;
            // Absolute reference to the type number in column 4 of the type row, so every account
            // of a type points at the same cell.
            var rangeRowType        = string.Format("${0}${1}", GetExcelColumnName(_COLUMN_NUMBER),   rowType);
            // Column-absolute, row-relative reference to this row's own account number, which
            // WriteStrings writes below.
            var rangeProperType     = string.Format("${0}{1}", GetExcelColumnName(_COLUMN_NUMBER), rowIndex);
            var rangePeriods        = string.Format("${0}${1}", GetExcelColumnName(_COLUMN_OPENING_BALANCE), _rowPeriod);
            var rangeProgressions   = string.Format("${0}${1}", GetExcelColumnName(_COLUMN_POST_BALANCE_DEBIT), _rowPeriod);
            var rangeTransactionData = string.Format("${0}${1}", GetExcelColumnName(_COLUMN_OPENING_BALANCE), _rowTransactionData);

            // The category becomes "B" when the add-in's asset test is true, and "E" otherwise.
            // The nominal SUMIF and the opening-balance formula both read this cell.
            WriteFormulas(_COLUMN_CATEGORY,      new[] { "IF(" + CreateFormulaIsAsset(rangeMandatoryClient, rangeRowType, rangeProperType) + ",\"B\",\"E\")" });
            WriteFormulas(_COLUMN_PRE_BALANCE,    new[] { CreateFormulaPreBalance(rangeAccountingUnit, rangeAssessment, rangeMandatoryClient, rangeRowType, rangeProperType, rangePeriods, rangeProgressions, rangeTransactionData) });
            WriteStrings(_COLUMN_DETAILS,         new[] { account.Number, account.Name });
            // The name column receives a formula after the plain name has been written by
            // WriteStrings. The number cell keeps the literal account number that the formulas
            // look up.
            WriteFormulas(_COLUMN_NAME,          new[] { CreateFormulaAccountName(rangeMandatoryClient, rangeRowType, rangeProperType) });
            // Called after the category and pre-balance formulas, so its references to columns 2
            // and 3 of this row already have content.
            SetOpeningBalanceFormula();
            WriteFormulas(_COLUMN_POST_BALANCE_DEBIT, new[] { CreateFormulaDebitPostBalance(rangeAccountingUnit, rangeAssessment, rangeMandatoryClient, rangeRowType, rangeProperType, rangePeriods, rangeProgressions, rangeTransactionData) });
            WriteFormulas(_COLUMN_POST_BALANCE_CREDIT, new[] { CreateFormulaCreditPostBalance(rangeAccountingUnit, rangeAssessment, rangeMandatoryClient, rangeRowType, rangeProperType, rangePeriods, rangeProgressions, rangeTransactionData) });
            WriteFormulas(_COLUMN_POST_BALANCE,      new[] { CreateFormulaPostBalance(rangeAccountingUnit, rangeAssessment, rangeMandatoryClient, rangeRowType, rangeProperType, rangePeriods, rangeProgressions, rangeTransactionData) });
            WriteFormulas(_COLUMN_PROGRESSION_DEBIT,  new[] { CreateFormulaDebitProgression(rangeAccountingUnit, rangeAssessment, rangeMandatoryClient, rangeRowType, rangeProperType, rangePeriods, rangeProgressions, rangeTransactionData) });
            WriteFormulas(_COLUMN_PROGRESSION_CREDIT, new[] { CreateFormulaCreditProgression(rangeAccountingUnit, rangeAssessment, rangeMandatoryClient, rangeRowType, rangeProperType, rangePeriods, rangeProgressions, rangeTransactionData) });
            WriteFormulas(_COLUMN_PROGRESSION,       new[] { CreateFormulaProgression(rangeAccountingUnit, rangeAssessment, rangeMandatoryClient, rangeRowType, rangeProperType, rangePeriods, rangeProgressions, rangeTransactionData) });
            // The aggregate is opening balance plus post balance total plus progression total of
            // the same row. For example, 100 plus 20 plus 5 gives 125. CurrentRowIndex still
            // equals rowIndex here.
            WriteFormulas(_COLUMN_AGGREGATE,         new[] { string.Format("${0}{1}+${2}{1}+${3}{1}", GetExcelColumnName(_COLUMN_OPENING_BALANCE), CurrentRowIndex, GetExcelColumnName(_COLUMN_POST_BALANCE), GetExcelColumnName(_COLUMN_PROGRESSION)) });

            CurrentRowIndex++;
        }

        /// <summary>
        /// Schreibt eine Datenzeile
        /// </summary>
        /// <param name="account">Das Konto</param>
        /// <param name="balance">Der Saldo</param>
        /// <param name="collapsed">
        /// Boolscher Wert, ob die Zeile im Excel-Sheet ausgeblendet werden soll
        /// </param>
        private void WriteBalanceListDataRow(IAccount account, FullBalance balance, bool collapsed)
        {
            // Produces the same column layout as the add-in row, but with fixed values.
            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, 1, collapsed, true, -1);

            // Only the asset category is marked "B". Every other category becomes "E".
            WriteStrings(_COLUMN_CATEGORY,       new[] { account.Category == AccountCategory.Asset ? "B" : "E" });

            if (balance == null)
            {
                // A missing balance writes a single zero as the pre-balance.
                WriteCurrencies(_COLUMN_PRE_BALANCE, GetAccountingUnit(), new decimal[1]);
            }
            else
            {
                WriteCurrencies(_COLUMN_PRE_BALANCE, GetAccountingUnit(), new[] { balance.PreBalance });
            }

            WriteStrings(_COLUMN_DETAILS,        new[] { account.Number, account.Name });
            SetOpeningBalanceFormula();

            // The seven values fill columns 7 to 13 in one call. In this path the aggregate comes
            // from CategorizedAggregate rather than from a formula.
            WriteCurrencies(_COLUMN_POST_BALANCE_DEBIT, GetAccountingUnit(), GetRemainingColumnValues(balance));

            // Each account writes exactly one row, so the type row's SUMIF count of gr.Count()
            // rows lines up with the rows written here.
            CurrentRowIndex++;
        }
    }
}
