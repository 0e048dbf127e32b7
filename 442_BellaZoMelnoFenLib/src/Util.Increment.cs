namespace BellaZo.MelnoFen.Lib
{
    public static partial class Util
    {
        /// <summary>
        /// The text with its trailing number counted up by one, as long as before or one digit
        /// longer on overflow ("0999" gives "1000", "A-09" gives "A-10", "99" gives "100"); a text
        /// without trailing digits gets "1" appended.
        /// </summary>
        public static string Increment(this string text)
        {
            text = text ?? string.Empty;
            var digits = text.ToCharArray();
            var i = digits.Length - 1;
            if (i < 0 || !char.IsDigit(digits[i]))
            {
                return text + "1";
            }
            while (i >= 0 && digits[i] == '9')
            {
                digits[i--] = '0';
            }
            if (i < 0 || !char.IsDigit(digits[i]))
            {
                return text.Substring(0, i + 1) + "1" + new string(digits, i + 1, digits.Length - i - 1);
            }
            digits[i]++;
            return new string(digits);
        }
    }
}
