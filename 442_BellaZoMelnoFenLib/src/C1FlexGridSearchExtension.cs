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
            return C1FlexGridExtension.Search(grid, text, grid.Cols.Fixed);
        }
    }
}
