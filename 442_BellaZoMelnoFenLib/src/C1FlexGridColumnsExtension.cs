using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using OfficeOpenXml;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The columns of the program's report grids: captions, visibility by name, widths kept in a
    /// settings property ("name=width;..."), added columns, the row's object, Ctrl+A and the
    /// export of the visible cells to Excel.
    /// </summary>
    public static class C1FlexGridColumnsExtension
    {
        /// <summary>
        /// A text column inserted at the position.
        /// </summary>
        public static Column AddStringColumn(this C1FlexGrid grid, bool allowEditing, int position, int width)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            var column = grid.Cols.Insert(position);
            column.DataType = typeof(string);
            column.AllowEditing = allowEditing;
            column.Width = width;
            return column;
        }

        /// <summary>
        /// Writes the visible columns (captions, then the shown texts of the rows) into a sheet of
        /// a new workbook.
        /// </summary>
        public static void ExcelExport(this C1FlexGrid grid, string title, string fileName, string tableName)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            Condition.ArgumentIsNotNull(fileName, nameof(fileName));
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            using (var package = new ExcelPackage(new FileInfo(fileName)))
            {
                var sheet = package.Workbook.Worksheets.Add(string.IsNullOrWhiteSpace(tableName) ? "Tabelle" : tableName);
                package.Workbook.Properties.Title = title;
                var columns = grid.Cols.Where(c => c.Visible).ToList();
                var excelRow = 1;
                for (var row = 0; row < grid.Rows.Count; row++)
                {
                    if (!grid.Rows[row].Visible)
                    {
                        continue;
                    }
                    for (var i = 0; i < columns.Count; i++)
                    {
                        sheet.Cells[excelRow, i + 1].Value = row < grid.Rows.Fixed ? grid[row, columns[i].Index]?.ToString() : grid.GetDataDisplay(row, columns[i].Index);
                    }
                    if (row < grid.Rows.Fixed)
                    {
                        sheet.Row(excelRow).Style.Font.Bold = true;
                    }
                    excelRow++;
                }
                package.Save();
            }
        }

        public static string GetCaption(this C1FlexGrid grid, string columnName)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            return grid.Cols[columnName].Caption;
        }

        /// <summary>
        /// The object of the current data row; the default where there is none of the type.
        /// </summary>
        public static T GetCurrentUserData<T>(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            return grid.Row >= grid.Rows.Fixed && grid.Row < grid.Rows.Count && grid.Rows[grid.Row].UserData is T t ? t : default(T);
        }

        public static IEnumerable<string> GetVisibleColumnNames(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            return grid.Cols.Where(c => c.Visible && !string.IsNullOrEmpty(c.Name)).Select(c => c.Name).ToList();
        }

        /// <summary>
        /// Shows every column's caption in the fixed header rows (InitCaption).
        /// </summary>
        public static void InitCaptions(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            foreach (var column in grid.Cols.ToList())
            {
                grid.InitCaption(column);
            }
        }

        /// <summary>
        /// Keeps the column's width in the settings property of that name.
        /// </summary>
        public static void SaveColumnWidthSetting(this C1FlexGrid grid, Column column, string settingName, ApplicationSettingsBase settings)
        {
            Condition.ArgumentIsNotNull(column, nameof(column));
            Condition.ArgumentIsNotNull(settings, nameof(settings));
            var widths = ReadWidths(settings[settingName] as string);
            widths[column.Name] = column.WidthDisplay;
            settings[settingName] = string.Join(";", widths.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
            settings.Save();
        }

        /// <summary>
        /// Gives the columns the widths kept in the settings property of that name.
        /// </summary>
        public static void SetColumnWidthsFromSettings(this C1FlexGrid grid, string settingName, ApplicationSettingsBase settings)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            Condition.ArgumentIsNotNull(settings, nameof(settings));
            foreach (var width in ReadWidths(settings[settingName] as string).Where(w => grid.Cols.Contains(w.Key)))
            {
                grid.Cols[width.Key].Width = width.Value;
            }
        }

        /// <summary>
        /// Shows the toggleable columns named, hides the other toggleable ones; the rest stay.
        /// </summary>
        public static void SetVisibleColumnsByName(this C1FlexGrid grid, IEnumerable<string> visibleColumns, IEnumerable<string> toggleableColumns)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            var visible = new HashSet<string>(visibleColumns ?? Enumerable.Empty<string>());
            var toggleable = new HashSet<string>(toggleableColumns ?? Enumerable.Empty<string>());
            foreach (var column in grid.Cols.Where(c => toggleable.Contains(c.Name)))
            {
                column.Visible = visible.Contains(column.Name);
            }
        }

        /// <summary>
        /// Ctrl+A selects all cells; true when the key was that.
        /// </summary>
        public static bool TryProcessControlA(this C1FlexGrid grid, KeyEventArgs e)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            Condition.ArgumentIsNotNull(e, nameof(e));
            if (e.Control && e.KeyCode == Keys.A)
            {
                grid.SelectAll();
                e.Handled = true;
                return true;
            }
            return false;
        }

        private static Dictionary<string, int> ReadWidths(string value)
        {
            var widths = new Dictionary<string, int>();
            foreach (var pair in (value ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
            {
                if (pair.Length == 2 && int.TryParse(pair[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var width))
                {
                    widths[pair[0]] = width;
                }
            }
            return widths;
        }
    }
}
