/*
 * Describes one report column as a stack of title lines with a position and a width, and looks up
 * the title for a 1-based header row.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public class ColumnHeader
    {
        #region Constructor

        public ColumnHeader(string[] titles, int position, int width)
        {
            Condition.ArgumentIsNotNull(titles, "titles");
            // An empty array is rejected, so GetTitleAtRow always has a last title to fall back
            // on.
            Condition.ArgumentIs(titles, (string[] ts) => { return ts.Any(); }, "titles");

            Titles = titles;
            Position = position;
            Width = width;
        }

        #endregion

        #region Public_methods

        /// <summary>
        /// Rows are 1-based, and any row past the last title gets the last title: a header with one
        /// title returns that same text for rows 1, 2 and 3. Row 0 or below fails the check.
        /// </summary>
        public string GetTitleAtRow(int row)
        {
            Condition.ArgumentIs(row, (int r) => { return r > 0; }, "row");

            int titleCount = Titles.Count();

            if (row > titleCount)
            {
                return Titles[titleCount - 1];
            }

            return Titles[row - 1];
        }

        #endregion

        #region Properties

        public string[] Titles { get; set; }

        public int Position { get; set; }

        public int Width { get; set; }

        public bool IsOutline { get; set; }

        #endregion
    }
}
