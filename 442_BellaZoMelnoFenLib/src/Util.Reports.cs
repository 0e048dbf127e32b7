using System;
using System.Globalization;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Texts of amounts and of the last change of a balance, as the reports show them.
    /// </summary>
    public static partial class Util
    {
        /// <summary>
        /// The number format of amounts in the format's digits, e.g. "#,##0.00".
        /// </summary>
        public static string GetCurrencyFormat(NumberFormatInfo numberFormatInfo)
        {
            Condition.ArgumentIsNotNull(numberFormatInfo, nameof(numberFormatInfo));
            return numberFormatInfo.GetCurrencyFormat();
        }

        /// <summary>
        /// The day of the last change; marked with "*" where several changes fell on it.
        /// </summary>
        public static string LastChangeToString(DateTime? lastChange, bool multiple)
        {
            if (lastChange == null)
            {
                return string.Empty;
            }
            return lastChange.Value.ToShortDateString() + (multiple ? " *" : string.Empty);
        }
    }
}
