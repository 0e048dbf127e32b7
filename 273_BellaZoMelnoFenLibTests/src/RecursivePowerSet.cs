/*
 * Lazily enumerates every subset of a fixed element array, 2^n of them, keeping duplicates because
 * it works by position. GetPowerSet(start) yields each subset of the tail from start, first
 * without and then with the element at start. For 1, 2, 3 the order is {}, {1}, {2}, {1,2}, {3},
 * {1,3}, {2,3}, {1,2,3}.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib.Tests
{
    public class RecursivePowerSet<T> : IPowerSet<T>
    {
        private readonly T[] _elements;

        public RecursivePowerSet(IEnumerable<T> elements)
        {
            // ToArray copies the input, so later changes to the source list do not affect
            // enumeration.
            _elements = elements.ToArray();
        }

        public IEnumerator<IEnumerable<T>> GetEnumerator()
        {
            if (_elements.Length == 0)
            {
                yield return GetEmptyElement();
            }
            else
                foreach (var powerSet in GetPowerSet(1))
                {
                    yield return powerSet;
                    // Each yielded subset is a chain of nested iterators up to n deep, walked
                    // again each time it is read.
                    yield return GetRecursiveElement(_elements[0], powerSet);
                }
        }

        private IEnumerable<IEnumerable<T>> GetPowerSet(int start)
        {
            if (start == _elements.Length)
            {
                yield return GetEmptyElement();
            }
            else
                foreach (var powerSet in GetPowerSet(start + 1))
                {
                    yield return powerSet;
                    yield return GetRecursiveElement(_elements[start], powerSet);
                }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<T> GetEmptyElement()
        {
            yield break;
        }

        private IEnumerable<T> GetRecursiveElement(T t, IEnumerable<T> powerSet)
        {
            yield return t;
            foreach (var v in powerSet)
                yield return v;
        }
    }
}
