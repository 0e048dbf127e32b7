using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeOpenXml;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the Excel exports (.xlsx through EPPlus): the derived class writes its sheets in
    /// WriteToExcel row by row (CurrentRowIndex); StartExport asks for the file, PrintPreview
    /// writes a temporary file, and both can open the written file through the system.
    /// </summary>
    public abstract partial class ExcelExporterRoot
    {
        private const string _EXTENSION = ".xlsx";

        private ExcelPackage _package;

        /// <summary>
        /// Raised by ReportProgress.
        /// </summary>
        public event EventHandler<ProgressEventArgs> Progress;

        /// <summary>
        /// The row written next (1 is the first).
        /// </summary>
        protected int CurrentRowIndex { get; set; } = 1;

        protected ExcelWorksheet Worksheet { get; private set; }

        /// <summary>
        /// Writes a temporary file named after the title and opens it, for printing from the
        /// spreadsheet program; with addExcelAddIn the sheets hold the parameters of the
        /// program's Excel add-in.
        /// </summary>
        public string PrintPreview(string title, bool addExcelAddIn)
        {
            var file = Path.Combine(Path.GetTempPath(), Util.ToValidFileName(title) + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + _EXTENSION);
            IsPrintPreview = true;
            Export(file, addExcelAddIn, true);
            return file;
        }

        /// <summary>
        /// Asks for the file (the suggestion as its name) and writes it; null when the user
        /// cancels. With addExcelAddIn the sheets hold the parameters of the program's Excel
        /// add-in.
        /// </summary>
        public string StartExport(string caption, string suggestionFileName, bool addExcelAddIn)
        {
            using (var dialog = new SaveFileDialog
            {
                Title = caption,
                FileName = Util.ToValidFileName(suggestionFileName) + _EXTENSION,
                DefaultExt = _EXTENSION,
                Filter = "Excel-Arbeitsmappe (*.xlsx)|*.xlsx",
                OverwritePrompt = true
            })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                IsPrintPreview = false;
                Export(dialog.FileName, addExcelAddIn, false);
                return dialog.FileName;
            }
        }

        /// <summary>
        /// Writes the export into the file; exporters that write otherwise (their own
        /// WriteToExcel overloads) leave it as it is.
        /// </summary>
        public virtual void WriteToExcel(string file)
        {
        }

        protected void CreateWorkBook(string file)
        {
            Condition.ArgumentIsNotNull(file, nameof(file));
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            _package?.Dispose();
            _package = new ExcelPackage(new FileInfo(file));
        }

        /// <summary>
        /// A new sheet (its name made valid and unique), written from its first row.
        /// </summary>
        protected void CreateWorksheet(string name)
        {
            Condition.IsValidOperationIf(_package != null, "Es ist keine Arbeitsmappe angelegt.");
            var valid = new string((name ?? string.Empty).Where(c => "[]:*?/\\".IndexOf(c) < 0).ToArray()).Trim();
            valid = valid.Length == 0 ? "Tabelle" : valid.Substring(0, Math.Min(31, valid.Length));
            var unique = valid;
            for (var i = 2; _package.Workbook.Worksheets.Any(w => w.Name == unique); i++)
            {
                var suffix = " (" + i + ")";
                unique = valid.Substring(0, Math.Min(valid.Length, 31 - suffix.Length)) + suffix;
            }
            Worksheet = _package.Workbook.Worksheets.Add(unique);
            CurrentRowIndex = 1;
        }

        /// <summary>
        /// Fits the sheet to the pages' width when printed.
        /// </summary>
        protected void FitWidthToPages(int pages)
        {
            Worksheet.PrinterSettings.FitToPage = true;
            Worksheet.PrinterSettings.FitToWidth = pages;
            Worksheet.PrinterSettings.FitToHeight = 0;
        }

        protected void HideColumns(params int[] columns)
        {
            foreach (var column in columns)
            {
                Worksheet.Column(column).Hidden = true;
            }
        }

        protected void ReportProgress(int step, string text)
        {
            Progress?.Invoke(this, new ProgressEventArgs(100, step, text));
        }

        protected void Save()
        {
            _package.Save();
            _package.Dispose();
            _package = null;
        }

        protected void SetColumnWidthAutoFit(int firstColumn, int lastColumn)
        {
            var lastRow = Math.Max(1, Worksheet.Dimension?.End.Row ?? 1);
            Worksheet.Cells[1, firstColumn, lastRow, lastColumn].AutoFitColumns();
        }

        /// <summary>
        /// Groups the current row at the level (0 is none); the level also stands in the column.
        /// </summary>
        protected void SetOutlineLevel(int column, int level, bool collapsed)
        {
            Worksheet.Cells[CurrentRowIndex, column].Value = level;
            var row = Worksheet.Row(CurrentRowIndex);
            row.OutlineLevel = level;
            row.Collapsed = collapsed;
        }

        protected void SetStyleBold(int row)
        {
            Worksheet.Row(row).Style.Font.Bold = true;
        }

        /// <summary>
        /// The lines of a heading, bold, each merged across the columns; the rows below follow.
        /// </summary>
        protected void WriteShapeHeader(int firstColumn, int lastColumn, params string[] lines)
        {
            foreach (var line in lines)
            {
                var cells = Worksheet.Cells[CurrentRowIndex, firstColumn, CurrentRowIndex, lastColumn];
                cells.Merge = true;
                cells.Value = line;
                cells.Style.Font.Bold = true;
                CurrentRowIndex++;
            }
        }

        /// <summary>
        /// Writes the texts into the current row from the column on.
        /// </summary>
        protected void WriteStrings(int column, params string[] values)
        {
            for (var i = 0; i < values.Length; i++)
            {
                Worksheet.Cells[CurrentRowIndex, column + i].Value = values[i];
            }
        }

        private void Export(string file, bool addExcelAddIn, bool openFile)
        {
            ExportOptionExcelAddIn = addExcelAddIn && OptionExcelAddInEnabled;
            if (AdditionalSetup != null && !AdditionalSetup(this))
            {
                return;
            }
            if (!string.IsNullOrWhiteSpace(FileNameFromAdditionalSetup))
            {
                // The setup names the file; it is written (and opened) in the folder of the file given.
                file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), Util.ToValidFileName(FileNameFromAdditionalSetup) + _EXTENSION);
                FileNameFromAdditionalSetup = file;
            }
            if (string.IsNullOrEmpty(ExportDirectory))
            {
                ExportDirectory = Path.GetDirectoryName(Path.GetFullPath(file));
            }
            WriteToExcelWithProgress(file);
            if (!openFile)
            {
                return;
            }
            try
            {
                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
            }
            catch (Win32Exception)
            {
                // The file is written; without a program for .xlsx it stays unopened.
            }
        }
    }
}
