using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// All 2^n subsets of n elements, built one after the other while enumerating; equal
    /// elements count as different elements.
    /// </summary>
    public class PowerSet<T> : IPowerSet<T>
    {
        private readonly T[] _elements;

        public PowerSet(IEnumerable<T> elements)
        {
            Condition.ArgumentIsNotNull(elements, nameof(elements));
            _elements = elements.ToArray();
        }

        public IEnumerator<IEnumerable<T>> GetEnumerator()
        {
            // A binary counter over the elements: each step yields the chosen ones, then adds one.
            var chosen = new bool[_elements.Length];
            while (true)
            {
                yield return _elements.Where((e, i) => chosen[i]).ToArray();

                var i = 0;
                while (i < chosen.Length && chosen[i])
                {
                    chosen[i++] = false;
                }
                if (i == chosen.Length)
                {
                    yield break;
                }
                chosen[i] = true;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
