using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Default objects among the objects of a sequence.
    /// </summary>
    public static class IEnumerableDefaultObjectExtension
    {
        /// <summary>
        /// True when the sequence holds an object that is not the default one, i.e. there is a
        /// choice besides the default.
        /// </summary>
        public static bool AnyOtherThanDefault<T>(this IEnumerable<T> source) where T : IDefaultObject => source.Any(o => !o.IsDefault);
    }
}
