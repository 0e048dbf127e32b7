using System;
using C1.Win.C1FlexGrid;

namespace BellaZo.MelnoFen.Lib
{
    public static class C1FlexGridSearchExtension
    {
        /// <summary>
        /// Selects the next row (after the current one) whose fixed columns (e.g. number and name)
        /// contain the text; false when there is none.
        /// </summary>
        public static bool SearchInFixedColumns(this C1FlexGrid grid, string text)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            var rows = grid.Rows.Count - grid.Rows.Fixed;
            var start = Math.Max(grid.Row, grid.Rows.Fixed - 1);
            for (var i = 1; i <= rows; i++)
            {
                var row = grid.Rows.Fixed + (start - grid.Rows.Fixed + i) % rows;
                for (var col = 0; col < grid.Cols.Fixed; col++)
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
