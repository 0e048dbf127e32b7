using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public static class INumberNameDescriptionObjectNextNumberExtension
    {
        /// <summary>
        /// The number following the highest number of the objects that consists of digits only,
        /// as long as that one (e.g. "0999" gives "1000", "1800" gives "1801"); "1" without such a
        /// number.
        /// </summary>
        public static string NextNumber<T>(this IEnumerable<T> objects) where T : INumberNameDescriptionObject
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            var highest = objects.Select(o => o.Number).Where(n => !string.IsNullOrEmpty(n) && n.All(char.IsDigit))
                .OrderBy(n => n.TrimStart('0').Length).ThenBy(n => n.TrimStart('0')).LastOrDefault();
            if (highest == null)
            {
                return "1";
            }
            var digits = highest.ToCharArray();
            var i = digits.Length - 1;
            while (i >= 0 && digits[i] == '9')
            {
                digits[i--] = '0';
            }
            if (i < 0)
            {
                return "1" + new string(digits);
            }
            digits[i]++;
            return new string(digits);
        }
    }
}
