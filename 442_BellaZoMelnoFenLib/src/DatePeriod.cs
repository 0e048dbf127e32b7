using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A range of days from Begin to End, both included, with an optional name. The factories
    /// build the named ranges around a day (weeks run Monday to Sunday).
    /// </summary>
    public class DatePeriod : IEquatable<DatePeriod>
    {
        public DatePeriod(DateTime begin, DateTime end)
            : this(begin, end, null)
        {
        }

        public DatePeriod(string name, DateTime begin, DateTime end)
            : this(begin, end, name)
        {
        }

        private DatePeriod(DateTime begin, DateTime end, string name)
        {
            Begin = begin;
            End = end;
            Name = name;
        }

        public DateTime Begin { get; }

        public DateTime End { get; }

        public string Name { get; }

        public static DatePeriod Get(DateTime date, string name) => new DatePeriod(date.Date, date.Date, name);

        public static DatePeriod GetFollowingMonth(DateTime date, string name) => GetMonth(date.FirstDayOfMonth().AddMonths(1), name);

        public static DatePeriod GetFollowingQuarter(DateTime date, string name) => GetQuarter(FirstDayOfQuarter(date).AddMonths(3), name);

        public static DatePeriod GetFollowingYear(DateTime date, string name) => GetYear(date.AddYears(1), name);

        public static DatePeriod GetMonth(DateTime date, string name) => new DatePeriod(date.FirstDayOfMonth(), date.LastDayOfMonth(), name);

        /// <summary>
        /// The month up to the day.
        /// </summary>
        public static DatePeriod GetMonthUntil(DateTime date, string name) => new DatePeriod(date.FirstDayOfMonth(), date.Date, name);

        public static DatePeriod GetPreviousMonth(DateTime date, string name) => GetMonth(date.FirstDayOfMonth().AddMonths(-1), name);

        public static DatePeriod GetPreviousQuarter(DateTime date, string name) => GetQuarter(FirstDayOfQuarter(date).AddMonths(-3), name);

        public static DatePeriod GetPreviousWeek(DateTime date, string name) => GetWeek(date.AddDays(-7), name);

        public static DatePeriod GetPreviousYear(DateTime date, string name) => GetYear(date.AddYears(-1), name);

        public static DatePeriod GetQuarter(DateTime date, string name)
        {
            var begin = FirstDayOfQuarter(date);
            return new DatePeriod(begin, begin.AddMonths(3).AddDays(-1), name);
        }

        /// <summary>
        /// The week from Monday to Sunday that holds the day.
        /// </summary>
        public static DatePeriod GetWeek(DateTime date, string name)
        {
            var begin = date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
            return new DatePeriod(begin, begin.AddDays(6), name);
        }

        public static DatePeriod GetYear(DateTime date, string name) => new DatePeriod(date.FirstDayOfYear(), date.LastDayOfYear(), name);

        /// <summary>
        /// The rest of the year from the day on.
        /// </summary>
        public static DatePeriod GetYearFrom(DateTime date, string name) => new DatePeriod(date.Date, date.LastDayOfYear(), name);

        /// <summary>
        /// The year up to the day.
        /// </summary>
        public static DatePeriod GetYearUntil(DateTime date, string name) => new DatePeriod(date.FirstDayOfYear(), date.Date, name);

        /// <summary>
        /// The year up to the end of the day's month.
        /// </summary>
        public static DatePeriod GetYearUntilMonth(DateTime date, string name) => new DatePeriod(date.FirstDayOfYear(), date.LastDayOfMonth(), name);

        /// <summary>
        /// The year up to the end of the month before the day's month; in January the whole
        /// previous year.
        /// </summary>
        public static DatePeriod GetYearUntilPreviousMonth(DateTime date, string name)
        {
            var end = date.FirstDayOfMonth().AddDays(-1);
            return new DatePeriod(end.FirstDayOfYear(), end, name);
        }

        public bool Equals(DatePeriod other) => other != null && Begin == other.Begin && End == other.End;

        public override bool Equals(object obj) => Equals(obj as DatePeriod);

        public override int GetHashCode() => Begin.GetHashCode() ^ (End.GetHashCode() * 31);

        public override string ToString() => Name ?? Begin.ToShortDateString() + " - " + End.ToShortDateString();

        private static DateTime FirstDayOfQuarter(DateTime date) => new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
    }
}
