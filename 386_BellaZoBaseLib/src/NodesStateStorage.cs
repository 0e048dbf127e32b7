/*
 * Tracks which tree nodes are expanded by mapping node indexes to string keys and keeping the keys
 * of expanded nodes in a caller-supplied StringCollection. Add registers a key per index; Expand
 * and Collapse update that collection unless suppressed between BeginIgnore and EndIgnore; the Get
 * methods read state back by index or key.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace BellaZo.Base.Lib
{
    public class NodesStateStorage
    {
        private readonly StringCollection _expanded;
        private readonly Dictionary<int, string> _indexes = new Dictionary<int, string>();
        private bool _ignore;

        public NodesStateStorage(StringCollection expanded)
        {
            _expanded = expanded;
        }

        public void Add(string key, int index)
        {
            // Dictionary.Add throws on a duplicate index, so stale entries must be removed or
            // cleared first.
            _indexes.Add(index, key);
        }

        public void BeginIgnore()
        {
            _ignore = true;
        }

        public void Clear()
        {
            _indexes.Clear();
        }

        public void Collapse(int index)
        {
            if (!_ignore)
                _expanded.Remove(_indexes[index]);
        }

        public void EndIgnore()
        {
            _ignore = false;
        }

        public void Expand(int i)
        {
            // StringCollection allows duplicates, so expanding twice stores the key twice, while
            // Collapse removes only the first occurrence.
            if (!_ignore)
                _expanded.Add(_indexes[i]);
        }

        public IEnumerable<int> GetCollapsed()
        {
            return _indexes.Where(p => !_expanded.Contains(p.Value)).Select(p => p.Key);
        }

        public IEnumerable<int> GetExpanded()
        {
            return _indexes.Where(p => _expanded.Contains(p.Value)).Select(p => p.Key);
        }

        public IEnumerable<string> GetExpandedValues()
        {
            return _indexes.Where(p => _expanded.Contains(p.Value)).Select(p => p.Value);
        }

        public void Remove(int index)
        {
            _indexes.Remove(index);
        }
    }
}
