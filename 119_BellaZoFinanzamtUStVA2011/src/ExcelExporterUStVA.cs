/*
 * Exports the rows of a WinForms TableLayoutPanel to an Excel worksheet, using workbook helpers
 * inherited from ExcelExporterBase. WriteToExcel creates the workbook and sheet, writes a caption
 * and the client and period rows, and then writes one sheet row for each panel row. Columns 1 and
 * 3 are written as integers and columns 2 and 4 as currency amounts. Save is called last, after
 * the currency formatting.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Windows.Forms;

namespace BellaZo.Finanzamt.UStVA2011 {
    public sealed class ExcelExporterUStVA : ExcelExporterBase {

        private readonly ReportParameterDefault _parameter;
        private readonly TableLayoutPanel _tableLayoutPanel;

        /// <summary>
        /// Rejects a null parameter or panel, because WriteToExcel dereferences both without
        /// further checks.
        /// </summary>
        public ExcelExporterUStVA(IAccountingUnit defaultAccountingUnit,
                                  ReportParameterDefault parameter,
                                  TableLayoutPanel tableLayoutPanel)
            : base(defaultAccountingUnit) {
            Condition.ArgumentIsNotNull(parameter, "parameter");
            Condition.ArgumentIsNotNull(tableLayoutPanel, "tableLayoutPanel");

            _parameter = parameter;
            _tableLayoutPanel = tableLayoutPanel;
        }

        public override void WriteToExcel(string file) {
            CreateWorkBook(file);
            CreateWorksheet(Properties.Resources.Caption);
            ConfigurePortrait(80);
            WriteHeaderRow(1, new[] { Properties.Resources.Caption + " - " + _parameter.MandatoryClient });
            WriteDetailRowMandatoryClient(1, _parameter.MandatoryClient);
            WriteDetailRowPeriod(1, _parameter.Begin, _parameter.End);
            CurrentRowIndex++;
            // Records the first data row so that the currency formatting covers only the table
            // rows.
            int startrowindex = CurrentRowIndex;
            // The five widths match the five panel columns read by the inner loop.
            SetColumnWidths(80, 4, 15, 4, 15);
            for (int i = 0; i < _tableLayoutPanel.RowCount; i++) {
                for (int j = 0; j < 5; j++) {
                    Control ctrl = _tableLayoutPanel.GetControlFromPosition(j, i);
                    // A bold label makes the whole current sheet row bold; other labels get detail
                    // formatting.
                    if (ctrl is Label) {
                        if (ctrl.Font.Bold) {
                            CurrentRow.Style.Font.Bold = true;
                        } else {
                            FormatAsDetailData();
                        }
                    }
                    if (ctrl != null)
                        if (_tableLayoutPanel.GetColumn(ctrl) == j) {
                            switch (j) {
                                case 0:
                                    // Sheet columns are 1-based, so panel column j goes to sheet
                                    // column j+1.
                                    WriteStringsWrapText(j + 1, ctrl.Text);
                                    break;
                                case 1:
                                case 3:
                                    // int.Parse throws on empty or non-numeric text, which ends
                                    // the export before Save.
                                    WriteIntegers(j + 1, int.Parse(ctrl.Text));
                                    break;
                                case 2:
                                case 4:
                                    // Strips spaces and euro signs, for example " 12,50 €" becomes
                                    // "12,50"; blank cells are skipped.
                                    string text = ctrl.Text.Trim(' ', '€');
                                    if (!string.IsNullOrWhiteSpace(text)) {
                                        WriteCurrencies(j + 1, decimal.Parse(text));
                                    }
                                    break;
                                default:
                                    continue;
                            }
                        }
                }
                // The row index advances even for empty panel rows, so sheet rows stay aligned
                // with panel rows.
                CurrentRowIndex++;
            }
            SetCurrencyFormat(startrowindex, 3, CurrentRowIndex, 3);
            SetCurrencyFormat(startrowindex, 5, CurrentRowIndex, 5);
            Save();
        }
    }
}
