using System;
using C1.Win.C1FlexGrid;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Captions and search on the program's grids.
    /// </summary>
    public static class C1FlexGridExtension
    {
        /// <summary>
        /// Shows the column's caption in the fixed header rows: a caption "Konto;Nummer" is split
        /// over the rows at the ";", the last row taking the rest.
        /// </summary>
        public static void InitCaption(this C1FlexGrid grid, Column column)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            Condition.ArgumentIsNotNull(column, nameof(column));
            if (grid.Rows.Fixed > 0)
            {
                var parts = (column.Caption ?? string.Empty).Split(new[] { ';' }, grid.Rows.Fixed);
                for (var row = 0; row < parts.Length; row++)
                {
                    grid[row, column.Index] = parts[row];
                }
            }
        }

        /// <summary>
        /// The text shown in the selected cell; empty without a selected data row.
        /// </summary>
        public static string GetDataDisplay(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            if (!grid.IsDataSelected() || grid.Col < 0 || grid.Col >= grid.Cols.Count)
            {
                return string.Empty;
            }
            return grid.GetDataDisplay(grid.RowSel, grid.Col) ?? string.Empty;
        }

        /// <summary>
        /// Collapses every node of the grid's tree.
        /// </summary>
        public static void CollapseAll(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            for (var row = grid.Rows.Fixed; row < grid.Rows.Count; row++)
            {
                if (grid.Rows[row].IsNode)
                {
                    grid.Rows[row].Node.Collapsed = true;
                }
            }
        }

        /// <summary>
        /// The current data row; null on a fixed row or without one.
        /// </summary>
        public static Row GetCurrentRow(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            return grid.Row >= grid.Rows.Fixed && grid.Row < grid.Rows.Count ? grid.Rows[grid.Row] : null;
        }

        /// <summary>
        /// True while a data row (no fixed row) is selected.
        /// </summary>
        public static bool IsDataSelected(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            return grid.RowSel >= grid.Rows.Fixed && grid.RowSel < grid.Rows.Count;
        }

        /// <summary>
        /// Selects the next row (after the current one) with a cell that contains the text; false
        /// when there is none.
        /// </summary>
        public static bool Search(this C1FlexGrid grid, string text)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            return Search(grid, text, grid.Cols.Count);
        }

        /// <summary>
        /// Selects the next row (after the current one) with a cell of the first columns that
        /// contains the text; false when there is none.
        /// </summary>
        internal static bool Search(C1FlexGrid grid, string text, int columns)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            var rows = grid.Rows.Count - grid.Rows.Fixed;
            var start = Math.Max(grid.Row, grid.Rows.Fixed - 1);
            for (var i = 1; i <= rows; i++)
            {
                var row = grid.Rows.Fixed + (start - grid.Rows.Fixed + i) % rows;
                for (var col = 0; col < columns; col++)
                {
                    var value = grid.GetDataDisplay(row, col);
                    if (value != null && value.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        grid.Select(row, col);
                        grid.ShowCell(row, col);
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
