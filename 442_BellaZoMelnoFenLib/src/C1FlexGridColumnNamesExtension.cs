using System.Collections.Generic;
using System.Linq;
using C1.Win.C1FlexGrid;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The names and captions of a grid's columns.
    /// </summary>
    public static class C1FlexGridColumnNamesExtension
    {
        /// <summary>
        /// The names of the named columns, visible or not, in their order.
        /// </summary>
        public static IEnumerable<string> GetColumnNames(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            return grid.Cols.Cast<Column>().Where(c => !string.IsNullOrEmpty(c.Name)).Select(c => c.Name).ToList();
        }

        /// <summary>
        /// The captions of the named columns, visible or not, in their order.
        /// </summary>
        public static IEnumerable<string> GetColumnCaptions(this C1FlexGrid grid)
        {
            Condition.ArgumentIsNotNull(grid, nameof(grid));
            return grid.Cols.Cast<Column>().Where(c => !string.IsNullOrEmpty(c.Name)).Select(c => c.Caption).ToList();
        }
    }
}
