using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Values by a pair of keys (a row and a column key), as a table held in hash tables.
    /// </summary>
    public class HashGrid<TKey1, TKey2, TValue>
    {
        private readonly Dictionary<TKey1, Dictionary<TKey2, TValue>> _rows = new Dictionary<TKey1, Dictionary<TKey2, TValue>>();

        public TValue this[TKey1 key1, TKey2 key2]
        {
            get { return _rows[key1][key2]; }
            set
            {
                if (!_rows.TryGetValue(key1, out var row))
                {
                    row = new Dictionary<TKey2, TValue>();
                    _rows.Add(key1, row);
                }
                row[key2] = value;
            }
        }

        public bool ContainsKey(TKey1 key1, TKey2 key2) => _rows.TryGetValue(key1, out var row) && row.ContainsKey(key2);

        /// <summary>
        /// The values of every cell, row by row.
        /// </summary>
        public IEnumerable<TValue> GetValues() => _rows.Values.SelectMany(r => r.Values).ToList();
    }
}
