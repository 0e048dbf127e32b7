using System;
using System.Globalization;

namespace BellaZo.MelnoFen.Lib
{
    public static class DateTimeMelnoFenExtension
    {
        /// <summary>
        /// The day as the program shows dates: dd.MM.yyyy.
        /// </summary>
        public static string ToMelnoFenDateString(this DateTime date) => date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
    }
}
