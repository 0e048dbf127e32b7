using System.Globalization;

namespace BellaZo.MelnoFen.Lib
{
    public static class NumberFormatInfoExtension
    {
        /// <summary>
        /// The number format of amounts with group separators in the format's decimal digits,
        /// e.g. "#,##0.00" for two digits.
        /// </summary>
        public static string GetCurrencyFormat(this NumberFormatInfo numberFormatInfo)
        {
            Condition.ArgumentIsNotNull(numberFormatInfo, nameof(numberFormatInfo));
            var digits = numberFormatInfo.NumberDecimalDigits;
            return digits > 0 ? "#,##0." + new string('0', digits) : "#,##0";
        }
    }
}
