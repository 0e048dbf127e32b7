using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Calendar helpers on dates.
    /// </summary>
    public static class DateTimeExtension
    {
        /// <summary>
        /// Adds working days (Monday to Friday): Friday plus one is Monday.
        /// </summary>
        public static DateTime AddWorkingDays(this DateTime date, int days)
        {
            var result = date;
            var step = days < 0 ? -1 : 1;
            for (var remaining = Math.Abs(days); remaining > 0;)
            {
                result = result.AddDays(step);
                if (result.DayOfWeek != DayOfWeek.Saturday && result.DayOfWeek != DayOfWeek.Sunday)
                {
                    remaining--;
                }
            }
            return result;
        }

        public static DateTime FirstDayOfMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1);

        public static DateTime FirstDayOfYear(this DateTime date) => new DateTime(date.Year, 1, 1);

        /// <summary>
        /// The month and year, e.g. "Januar 2024" in German.
        /// </summary>
        public static string ToMonthString(this DateTime date) => date.ToString("MMMM yyyy");

        /// <summary>
        /// True for a date without time of day.
        /// </summary>
        public static bool IsCleanDate(this DateTime date) => date == date.Date;

        /// <summary>
        /// True when the date lies within begin and end, both included; a null bound is open.
        /// </summary>
        public static bool IsBetween(this DateTime date, DateTime? begin, DateTime? end) =>
            (begin == null || begin.Value <= date) && (end == null || date <= end.Value);

        public static bool IsLastDayOfMonth(this DateTime date) => date.Date == date.LastDayOfMonth();

        public static DateTime LastDayOfMonth(this DateTime date) => date.FirstDayOfMonth().AddMonths(1).AddDays(-1);

        public static DateTime LastDayOfNextMonth(this DateTime date) => date.FirstDayOfMonth().AddMonths(1).LastDayOfMonth();

        public static DateTime LastDayOfYear(this DateTime date) => new DateTime(date.Year, 12, 31);

        /// <summary>
        /// The date, at most the maximum.
        /// </summary>
        public static DateTime Maximal(this DateTime date, DateTime maximum) => date > maximum ? maximum : date;

        /// <summary>
        /// The date, at least the minimum.
        /// </summary>
        public static DateTime Minimal(this DateTime date, DateTime minimum) => date < minimum ? minimum : date;

        /// <summary>
        /// Number of months from begin to end, both counted; zero when end lies before begin.
        /// </summary>
        public static int NumberOfMonth(this DateTime begin, DateTime end) =>
            end < begin ? 0 : (end.Year - begin.Year) * 12 + end.Month - begin.Month + 1;

        /// <summary>
        /// The date, or the next Monday for a Saturday or Sunday.
        /// </summary>
        public static DateTime ToWorkingDay(this DateTime date) =>
            date.DayOfWeek == DayOfWeek.Saturday ? date.AddDays(2)
            : date.DayOfWeek == DayOfWeek.Sunday ? date.AddDays(1)
            : date;
    }
}
