/*
 * Recognises calendar quarters and returns their number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Finanzamt.Lib
{
    public static class Util
    {
        /// <summary>
        /// Throws ArgumentException unless the span is a quarter; a begin month of 7 gives (2 + 7)
        /// / 3 = 3.
        /// </summary>
        public static int GetQuartal(DateTime begin, DateTime end)
        {
            if(!IsQuartal(begin, end)) { throw new ArgumentException(); }
            return (2 + begin.Month) / 3;
        }

        public static bool IsQuartal(DateTime begin, DateTime end)
        {
            // Both ends must be at midnight, begin must be day 1 of month 1, 4, 7 or 10, and end
            // the day before three months later.
            if(begin.Date != begin || end.Date != end) { return false; }
            if(!new List<int>() { 1, 4, 7, 10 }.Contains(begin.Month)) { return false; }
            if(begin.Day != 1 || begin.AddMonths(3).AddDays(-1) != end) { return false; }

            return true;
        }
    }
}
