/*
 * Keeps a strict one-to-one association between keys and values using two dictionaries, one in
 * each direction, that every mutating member updates together. Lookups work both ways through the
 * two indexers. Enumeration follows the key-to-value dictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A one-to-one map: values by key and keys by value.
    /// </summary>
    public class Map<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Forward direction; it holds exactly the same pairs as _keys, reversed.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _values = new Dictionary<TKey, TValue>();
        /// <summary>
        /// Reverse direction; values act as dictionary keys here, so they must be unique and
        /// non-null.
        /// </summary>
        private readonly Dictionary<TValue, TKey> _keys = new Dictionary<TValue, TKey>();

        public int Count => _values.Count;

        public IEnumerable<TKey> Keys => _values.Keys;

        public IEnumerable<TValue> Values => _values.Values;

        public TValue this[TKey key]
        {
            get { return _values[key]; }
            // Assigning drops both the old pair of this key and any pair already holding the
            // value. Example: with {1→"a", 2→"b"}, setting this[1] = "b" removes 1/"a" and 2/"b",
            // then stores 1→"b", leaving Count 1.
            set
            {
                Remove(key);
                if (_keys.TryGetValue(value, out var other))
                {
                    Remove(other);
                }
                _values[key] = value;
                _keys[value] = key;
            }
        }

        /// <summary>
        /// The key of the value.
        /// </summary>
        public TKey this[TValue value] => _keys[value];

        public void Add(TKey key, TValue value)
        {
            // Unlike the indexer, Add does not displace an existing pair. A duplicate value is
            // refused here, and a duplicate key makes the Dictionary.Add call fail before _keys is
            // touched.
            Condition.IsValidOperationIf(!_keys.ContainsKey(value), "Der Wert ist bereits enthalten.");
            _values.Add(key, value);
            _keys.Add(value, key);
        }

        public void Clear()
        {
            _values.Clear();
            _keys.Clear();
        }

        public bool ContainsKey(TKey key) => _values.ContainsKey(key);

        public bool ContainsValue(TValue value) => _keys.ContainsKey(value);

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _values.GetEnumerator();

        /// <summary>
        /// Looks up the value first so the matching reverse entry can be removed too; an unknown
        /// key returns false and changes nothing.
        /// </summary>
        public bool Remove(TKey key)
        {
            if (!_values.TryGetValue(key, out var value))
            {
                return false;
            }
            _values.Remove(key);
            _keys.Remove(value);
            return true;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
