using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public partial class HashGrid<TFirst, TSecond, TValue>
    {
        /// <summary>
        /// The first keys that hold a value with the second key (the rows of a column).
        /// </summary>
        public IEnumerable<TFirst> GetKeysFirst(TSecond second) =>
            _values.Keys.Where(k => EqualityComparer<TSecond>.Default.Equals(k.Value, second)).Select(k => k.Key).ToList();

        /// <summary>
        /// The second keys that hold a value with the first key (the columns of a row).
        /// </summary>
        /// <summary>
        /// The second keys of all values, each once.
        /// </summary>
        public IEnumerable<TSecond> GetKeysSecond() => _values.Keys.Select(k => k.Value).Distinct().ToList();

        public IEnumerable<TSecond> GetKeysSecond(TFirst first) =>
            _values.Keys.Where(k => EqualityComparer<TFirst>.Default.Equals(k.Key, first)).Select(k => k.Value).ToList();
    }
}
