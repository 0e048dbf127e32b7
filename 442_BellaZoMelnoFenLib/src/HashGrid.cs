using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Values by a pair of keys, like the cells of a grid by row and column.
    /// </summary>
    public partial class HashGrid<TFirst, TSecond, TValue>
    {
        private readonly Dictionary<KeyValuePair<TFirst, TSecond>, TValue> _values = new Dictionary<KeyValuePair<TFirst, TSecond>, TValue>();

        /// <summary>
        /// The value at the pair of keys; reading a pair that holds none throws.
        /// </summary>
        public TValue this[TFirst first, TSecond second]
        {
            get { return _values[new KeyValuePair<TFirst, TSecond>(first, second)]; }
            set { _values[new KeyValuePair<TFirst, TSecond>(first, second)] = value; }
        }

        public bool ContainsKey(TFirst first, TSecond second)
        {
            return _values.ContainsKey(new KeyValuePair<TFirst, TSecond>(first, second));
        }

        public IEnumerable<TValue> GetValues() => _values.Values.ToList();
    }
}
