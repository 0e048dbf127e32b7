using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// What the report exporters (415's ExcelExporterBase and its kin) ask of the root: the kind
    /// of export chosen (the default Excel export or one of the report presets), the options of
    /// the export, the folder written to, progress with cancellation for large exports, and the
    /// formats of cells, rows and pages.
    /// </summary>
    public abstract partial class ExcelExporterRoot
    {
        private bool _cancellationPending;

        /// <summary>
        /// Whether the export may hold the parameters of the program's Excel add-in.
        /// </summary>
        public bool OptionExcelAddInEnabled { get; set; } = true;

        /// <summary>
        /// Whether the export may hold the details of its rows.
        /// </summary>
        public bool OptionWithDetailsEnabled { get; set; } = true;

        /// <summary>
        /// The number of report presets offered beside the default export.
        /// </summary>
        public int ReportPresets { get; private set; }

        /// <summary>
        /// The export chosen: <see cref="ExportType.Excel"/> (the default) or a report preset.
        /// </summary>
        public int SelectedExport { get; set; }

        /// <summary>
        /// Whether documents written beside the export go into a folder named by the time.
        /// </summary>
        public bool CreateTimestampSubDirectory { get; set; }

        /// <summary>
        /// The folder the export is written to (that of the file, unless set before).
        /// </summary>
        public string ExportDirectory { get; set; }

        /// <summary>
        /// The file an additional setup of the export chose; written instead of the file asked
        /// for when set.
        /// </summary>
        public string FileNameFromAdditionalSetup { get; set; }

        /// <summary>
        /// Whether the sheets hold the parameters of the program's Excel add-in (set by
        /// StartExport and PrintPreview).
        /// </summary>
        public bool ExportOptionExcelAddIn { get; private set; }

        /// <summary>
        /// True where the export is large enough to show its progress.
        /// </summary>
        protected virtual bool EnforceWithProgress => false;

        protected ExcelRow CurrentRow => Worksheet.Row(CurrentRowIndex);

        protected bool IsDefaultExport => SelectedExport == ExportType.Excel;

        /// <summary>
        /// True while a print preview is written.
        /// </summary>
        protected bool IsPrintPreview { get; private set; }

        /// <summary>
        /// True while the export shows its progress (and may be cancelled).
        /// </summary>
        protected bool ShowProgress => EnforceWithProgress;

        public void PublishReportPresets(int count)
        {
            ReportPresets = count;
        }

        protected void FitToPages(int pagesWide, int pagesTall)
        {
            Worksheet.PrinterSettings.FitToPage = true;
            Worksheet.PrinterSettings.FitToWidth = pagesWide;
            Worksheet.PrinterSettings.FitToHeight = pagesTall;
        }

        /// <summary>
        /// The current row as a row of data: text at the top of its cells.
        /// </summary>
        protected void FormatAsDetailData()
        {
            CurrentRow.Style.VerticalAlignment = ExcelVerticalAlignment.Top;
        }

        protected bool IsCancellationPending() => _cancellationPending;

        protected void ReportProgress(int max, int absolute, string text)
        {
            Progress?.Invoke(this, new ProgressEventArgs(max, absolute, text));
        }

        protected void SetColumnWidth(int column, double width)
        {
            Worksheet.Column(column).Width = width;
        }

        protected void SetFormat(int fromRow, int fromColumn, int toRow, int toColumn, string format)
        {
            Worksheet.Cells[fromRow, fromColumn, toRow, toColumn].Style.Numberformat.Format = format;
        }

        protected void SetHorizontalAlignement(int fromRow, int fromColumn, int toRow, int toColumn, ExcelHorizontalAlignment alignment)
        {
            Worksheet.Cells[fromRow, fromColumn, toRow, toColumn].Style.HorizontalAlignment = alignment;
        }

        protected void SetPagelayoutView()
        {
            Worksheet.View.PageLayoutView = true;
        }

        /// <summary>
        /// The current row as a row of column headings: bold, wrapped, lined below.
        /// </summary>
        protected void SetStyleColumnHeader()
        {
            var style = CurrentRow.Style;
            style.Font.Bold = true;
            style.WrapText = true;
            style.Border.Bottom.Style = ExcelBorderStyle.Thin;
        }

        /// <summary>
        /// The current row as a detail of the report's head ("caption: value").
        /// </summary>
        protected void SetStyleDetailRow()
        {
            CurrentRow.Style.Font.Italic = true;
        }

        protected void SetStyleStrikeOut(int[] rows)
        {
            foreach (var row in rows)
            {
                Worksheet.Row(row).Style.Font.Strike = true;
            }
        }

        protected void WriteDates(int column, params DateTime?[] values)
        {
            WriteDateTimes(column, "dd.mm.yyyy", values);
        }

        /// <summary>
        /// The details of the report's head ("caption: value"), one row each from the row on,
        /// the value merged up to the last column; the rows below follow.
        /// </summary>
        protected void WriteShapeHeaderDetails(Tuple<string, string>[] details, int row, int firstColumn, int lastColumn)
        {
            CurrentRowIndex = row;
            foreach (var detail in details)
            {
                Worksheet.Cells[CurrentRowIndex, firstColumn].Value = detail.Item1 + ":";
                var value = Worksheet.Cells[CurrentRowIndex, firstColumn + 1, CurrentRowIndex, Math.Max(firstColumn + 1, lastColumn)];
                value.Merge = lastColumn > firstColumn + 1;
                value.Value = detail.Item2;
                SetStyleDetailRow();
                CurrentRowIndex++;
            }
        }

        protected void WriteStringsWrapText(int column, params string[] values)
        {
            WriteStrings(column, values);
            Worksheet.Cells[CurrentRowIndex, column, CurrentRowIndex, column + Math.Max(0, values.Length - 1)].Style.WrapText = true;
        }

        protected void WriteTimeStamps(int column, params DateTime?[] values)
        {
            WriteDateTimes(column, "dd.mm.yyyy hh:mm:ss", values);
        }

        private void WriteDateTimes(int column, string format, DateTime?[] values)
        {
            for (var i = 0; i < values.Length; i++)
            {
                var cell = Worksheet.Cells[CurrentRowIndex, column + i];
                cell.Value = values[i];
                cell.Style.Numberformat.Format = format;
            }
        }

        /// <summary>
        /// Writes the export; a large export (EnforceWithProgress) is written beside a progress
        /// window that shows its steps and may cancel it.
        /// </summary>
        private void WriteToExcelWithProgress(string file)
        {
            _cancellationPending = false;
            if (!ShowProgress)
            {
                WriteToExcel(file);
                return;
            }
            using (var dialog = new DialogProgress(true))
            {
                EventHandler<ProgressEventArgs> progress = (sender, e) =>
                    dialog.BeginInvoke((MethodInvoker)(() => dialog.SetProgress(e.Progress, e.ProgressMax, e.Text)));
                dialog.Cancel += (sender, e) => _cancellationPending = true;
                Progress += progress;
                Exception failure = null;
                dialog.Shown += async (sender, e) =>
                {
                    try
                    {
                        await Task.Run(() => WriteToExcel(file));
                    }
                    catch (Exception x)
                    {
                        failure = x;
                    }
                    dialog.Close();
                };
                dialog.ShowDialog();
                Progress -= progress;
                if (failure != null)
                {
                    throw new InvalidOperationException(failure.Message, failure);
                }
            }
        }

        /// <summary>
        /// The kinds of export: the default Excel export; report presets follow it.
        /// </summary>
        public static class ExportType
        {
            public const int Excel = 0;
        }
    }
}
