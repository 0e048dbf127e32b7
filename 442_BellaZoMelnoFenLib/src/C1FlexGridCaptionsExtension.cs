using System;
using C1.Win.C1FlexGrid;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The captions of all columns in the fixed rows of a grid.
    /// </summary>
    public static class C1FlexGridCaptionsExtension
    {
        /// <summary>
        /// Shows each column's caption in the fixed rows: a caption of parts separated by '|'
        /// ("Soll|Konto|Nr.") gives one part to each fixed row from the top, and its last part
        /// fills the fixed rows below (so that equal header cells merge).
        /// </summary>
        public static void InitCaptions(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            var rows = Math.Min(grid.Rows.Fixed, grid.Rows.Count);
            foreach (Column column in grid.Cols)
            {
                var parts = (column.Caption ?? string.Empty).Split('|');
                for (var row = 0; row < rows; row++)
                {
                    grid[row, column.Index] = parts[Math.Min(row, parts.Length - 1)];
                }
            }
        }
    }
}
