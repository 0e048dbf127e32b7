using System;
using System.Globalization;

namespace BellaZo.MelnoFen.Lib
{
    public static partial class Util
    {
        /// <summary>
        /// Reads a date as the user types it (in the current culture or German, e.g. "15.03.2024"),
        /// without its time of day; false when the text is no date.
        /// </summary>
        public static bool TryParse(string input, out DateTime date)
        {
            if (!string.IsNullOrWhiteSpace(input)
                && (DateTime.TryParse(input, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date)
                    || DateTime.TryParse(input, CultureInfo.GetCultureInfo("de-DE"), DateTimeStyles.AllowWhiteSpaces, out date)))
            {
                date = date.Date;
                return true;
            }
            date = DateTime.MinValue;
            return false;
        }
    }
}
