/*
 * Enumerates subsets of elements grouped by contiguous index intervals of the distance-sorted
 * elements, visiting intervals from the narrowest distance span outwards. The empty set comes
 * first; then every single-element interval is queued in a binary heap, and each extracted
 * interval yields all subsets containing both its endpoints before the interval extended one step
 * to the right is queued. The predicate can skip an interval's subsets without stopping its
 * growth. Fixed distances widen every interval's span.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class DistancePowerSet<T> : IPowerSet<T>
    {
        private readonly int[] _distances;
        private readonly T[] _elements;
        private readonly Predicate<T[]> _promisingIntervalPredicate = ts => true;
        /// <summary>
        /// Starting at the extreme values makes Math.Min and Math.Max fall back to the interval's
        /// own endpoints when no fixed distance was added.
        /// </summary>
        private int _maxDistance = Int32.MinValue;
        private int _minDistance = Int32.MaxValue;

        public DistancePowerSet(IEnumerable<T> elements, Func<T, int> func)
        {
            // Sorted ascending by distance, so index order equals distance order and an interval's
            // span is its last distance minus its first.
            _elements = elements.OrderBy(func).ToList().ToArray();
            _distances = _elements.Select(func).ToArray();
        }

        public DistancePowerSet(IEnumerable<T> elements, Func<T, int> func, Predicate<T[]> promisingInterval)
            : this(elements, func)
        {
            if (promisingInterval == null)
            {
                throw new ArgumentNullException("promisingInterval");
            }

            _promisingIntervalPredicate = promisingInterval;
        }

        public IEnumerator<IEnumerable<T>> GetEnumerator()
        {
            yield return new T[0];

            IPriorityQueue<DistanceIndexPair> queue = new BinaryHeap<DistanceIndexPair>();

            for (int i = 0; i < _elements.Length; i++)
            {
                CreateAndInsertDistanceIndexPair(i, i, queue);
            }

            while (!queue.IsEmpty())
            {
                DistanceIndexPair pair = queue.ExtractMin();

                // A rejected interval is still extended, since a wider interval can become
                // promising again.
                if (_promisingIntervalPredicate(GetIntervalElements(pair.First, pair.Last)))
                {
                    foreach (var set in GetSets(pair))
                    {
                        yield return set;
                    }

                    Process(pair, queue);
                }
                else
                {
                    Process(pair, queue);
                }
            }
        }

        public void AddFixedDistance(int distance)
        {
            _minDistance = Math.Min(distance, _minDistance);
            _maxDistance = Math.Max(distance, _maxDistance);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void CreateAndInsertDistanceIndexPair(int firstIndex, int lastIndex, IPriorityQueue<DistanceIndexPair> queue)
        {
            // Example: distances 10, 12, 20 with fixed distances 11 and 15; interval [0,1] gives
            // min 10, max 15, distance 5.
            int min = Math.Min(_minDistance, _distances[firstIndex]);
            int max = Math.Max(_maxDistance, _distances[lastIndex]);
            int distance = max - min;

            DistanceIndexPair pair = new DistanceIndexPair
                                         {
                                             First = firstIndex,
                                             Last = lastIndex,
                                             Distance = distance
                                         };

            queue.Insert(pair);
        }

        private IEnumerable<T> GetElement(T first, IEnumerable<T> set, T last)
        {
            yield return first;

            foreach (T element in set)
            {
                yield return element;
            }

            yield return last;
        }

        private T[] GetIntervalElements(int first, int last)
        {
            T[] result = new T[last - first + 1];
            int i = 0;

            for (int j = first; j <= last; j++)
            {
                result[i++] = _elements[j];
            }

            return result;
        }

        private IEnumerable<IEnumerable<T>> GetSets(DistanceIndexPair pair)
        {
            // Intervals of up to three elements are written out; larger ones combine the endpoints
            // with every subset of the inner elements, so each non-empty subset is produced under
            // exactly one interval.
            if (pair.First == pair.Last)
            {
                yield return new[] { _elements[pair.First] };
            }
            else if (pair.First + 1 == pair.Last)
            {
                yield return new[] { _elements[pair.First], _elements[pair.Last] };
            }
            else if (pair.First + 2 == pair.Last)
            {
                yield return new[] { _elements[pair.First], _elements[pair.Last] };
                yield return new[] { _elements[pair.First], _elements[pair.First + 1], _elements[pair.Last] };
            }
            else
            {
                PowerSet<T> ps = new PowerSet<T>(GetIntervalElements(pair.First + 1, pair.Last - 1));

                foreach (IEnumerable<T> set in ps)
                {
                    yield return GetElement(_elements[pair.First], set, _elements[pair.Last]);
                }
            }
        }

        private void Process(DistanceIndexPair pair, IPriorityQueue<DistanceIndexPair> queue)
        {
            // Only the right end grows; each left end comes from its initial single-element pair,
            // so every interval is queued once.
            if (pair.Last < _elements.Length - 1)
            {
                int nextFirst = pair.First;
                int nextLast = pair.Last + 1;

                CreateAndInsertDistanceIndexPair(nextFirst, nextLast, queue);
            }
        }

        /// <summary>
        /// Heap entry for an index interval; on equal distance the interval with fewer indexes
        /// comes first.
        /// </summary>
        private class DistanceIndexPair : IComparable
        {
            public int Distance { get; set; }

            public int First { get; set; }

            public int Last { get; set; }

            public int CompareTo(object obj)
            {
                DistanceIndexPair other = (DistanceIndexPair)obj;
                int result = Distance.CompareTo(other.Distance);

                if (result == 0)
                {
                    return (Last - First).CompareTo(other.Last - other.First);
                }

                return result;
            }
        }
    }
}
