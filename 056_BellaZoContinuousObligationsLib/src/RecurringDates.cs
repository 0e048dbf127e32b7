using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.ContinuousObligations.Lib
{
    ///<summary>Definition einer Aufteilung in Monaten.</summary>
    /// <example>
    /// 
    /// Jeden ersten März eines Jahres
    /// <b>var d = new RecurringDates(1, 3);</b>
    /// 
    /// Um die Termine im Zeitraum zu erhalten
    /// <b>var dates = d.GetDatesBetween(<i>first</i>, <i>last</i>);</b>
    /// </example>

    public class RecurringDates
    {
        int _day = 1;

        bool[] _months = new bool[12];

        /// <summary>Initialisiert eine neue Instanz für einen Tag und deren Monate.</summary>
        /// <param name="day">Wiederholender Tag im Monat.</param>
        /// <param name="months">Wiederholende Monate.</param>
        public RecurringDates(int day, params int[] months)
        {
            if (day < 1 || day > 31)
                throw new ArgumentOutOfRangeException(nameof(day), "Der Wert muss zwischen 1 und 31 liegen.");
            if (months == null)
                throw new ArgumentNullException(nameof(months));
            if (months.Any(m => m < 1 || m > 12))
                throw new ArgumentOutOfRangeException(nameof(months), "Die Monate müssen zwischen 1 und 12 liegen.");
            // Duplicate months are rejected rather than merged.
            if (months.Distinct().Count() < months.Length)
                throw new ArgumentException(nameof(months));

            // Set through the property so the 1 to 31 check runs again.
            Day = day;

            foreach (var month in months)
                this[month] = true;
        }

        /// <summary>Initialisiert eine neue Instanz von einer Aufzählung mit einem Komma getrennt.</summary>
        /// <param name="dates">Termine (Tag.Monat), getrennt durch Komma.</param>
        /// <example>new RecurringDates("5.2,6.2,7.8,8.8");</example>
        public RecurringDates(string dates)
        {
            Parse(dates);
        }

        /// <summary>Initialisiert eine neue Instanz.</summary>
        public RecurringDates()
        { }

        /// <summary>Erhält oder legt die Ziffer des Tages im Monat fest.</summary>
        [DefaultValue(1)]
        public int Day
        {
            get { return _day; }
            set
            {
                if (value < 1 || value > 31)
                    throw new ArgumentOutOfRangeException(nameof(value), "Wert muss zwischen 1 und 31 liegen.");
                _day = value;
            }
        }

        /// <summary>Erhält oder legt den Wert für den Monat fest.</summary>
        /// <param name="month">Monat (1 ... 12).</param>
        public bool this[int month]
        {
            // Month is 1-based; values outside 1 to 12 throw IndexOutOfRangeException.
            get { return _months[month - 1]; }
            set { _months[month - 1] = value; }
        }

        #region Equals & HashCode
        public override bool Equals(object @object)
        {
            if (@object == null) return false;
            if (ReferenceEquals(this, @object)) return true;
            // Exact type match, so a derived instance never equals a base one.
            if (@object.GetType() != typeof(RecurringDates)) return false;
            return Equals((RecurringDates)@object);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds the twelve month flags into a 12-bit mask, January in the highest bit, and
                // mixes it with the day; equal instances give equal hashes because Equals compares
                // the same two fields.
                return (_day * 397) ^ (_months != null ? _months.Aggregate(0, (h, m) => (h << 1) | (m ? 1 : 0)) : 0);
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            for (int i = 1; i <= 12; i++)
                if (this[i])
                    sb.Append(Day + "." + i + ".,");
            // Produces "day.month." entries; trimming removes the trailing comma, and no selected
            // months gives an empty string.
            return sb.ToString().Trim(',');
        }

        public static bool operator !=(RecurringDates left, RecurringDates right)
        {
            return !Equals(left, right);
        }

        public static bool operator ==(RecurringDates left, RecurringDates right)
        {
            return Equals(left, right);
        }
        #endregion

        /// <summary>Ermittelt ob mindestens ein Monat wahr ist.</summary>
        public bool Any()
        {
            // False means GetDatesBetween yields no dates.
            return _months.Contains(true);
        }

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(RecurringDates other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            return other._day == _day && other._months.SequenceEqual(_months);
        }

        /// <summary>Erhält alle relevanten Termine in einem Zeitraum.</summary>
        /// <param name="begin">Start (inkl.).</param>
        /// <param name="end">Ende (inkl.).</param>
        public IEnumerable<DateTime> GetDatesBetween(DateTime begin, DateTime end)
        {
            // Caps the range at the day before the same date five years from today, so a far or
            // open end date yields a bounded sequence; with a cap, begin after end yields nothing.
            end = end.Maximal(DateTime.Today.AddYears(5).AddDays(-1));
            for (int year = begin.Year; year <= end.Year; year++)
            {
                foreach (DateTime dateTime in GetDatesForYear(year).Where(d => d.IsBetween(begin, end)))
                {
                    yield return dateTime;
                }
            }
        }

        public void Parse(string dates)
        {
            // Clears all months first so a parse replaces the previous selection rather than
            // adding to it.
            _months = new bool[12];
            foreach (string s in dates.Split(','))
            {
                string[] split = s.Split('.');
                // Input must be "day.month" per entry; a missing part, non-numeric text or a null
                // string throws, leaving months already set.
                int day = int.Parse(split[0]);
                int month = int.Parse(split[1]);
                this[month] = true;
                // Only one day is kept, so with mixed days such as "5.2,6.2" the last entry wins
                // and the result is the 6th in February.
                Day = day;
            }
        }

        IEnumerable<DateTime> GetDatesForYear(int year)
        {
            for (int month = 1; month <= 12; month++)
                if (this[month])
                {
                    // Clamps the day to the month's length, so day 31 in February gives the 28th
                    // or 29th and in April the 30th.
                    int d = Math.Min(Day, DateTime.DaysInMonth(year, month));
                    yield return new DateTime(year, month, d);
                }
        }
    }
}
