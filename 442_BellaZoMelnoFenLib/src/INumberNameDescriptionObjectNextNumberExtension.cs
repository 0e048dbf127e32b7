using System.Collections.Generic;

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
            return Util.NextNumber(objects);
        }
    }
}
