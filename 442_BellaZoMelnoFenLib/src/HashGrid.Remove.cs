using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    public partial class HashGrid<TFirst, TSecond, TValue>
    {
        /// <summary>
        /// Empties every cell.
        /// </summary>
        public void Clear() => _values.Clear();

        /// <summary>
        /// Empties the cell of the pair of keys; false if it held no value.
        /// </summary>
        public bool Remove(TFirst first, TSecond second) => _values.Remove(new KeyValuePair<TFirst, TSecond>(first, second));
    }
}
