/*
 * Enumerates subsets of dated elements by turning each date into a whole-day count and delegating
 * to DistancePowerSet, so subsets come ordered by the date span they cover. Add and AddFixedDate
 * only collect data; a new DistancePowerSet is built on each enumeration, so everything must be
 * added before enumerating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class DateDistancePowerSet<T> : IPowerSet<T>
    {
        private readonly List<Tuple<DateTime, T>> _elements = new List<Tuple<DateTime, T>>();
        private readonly List<DateTime> _fixedDates = new List<DateTime>();

        private Predicate<T[]> _promisingInterval = ts => true;

        public Predicate<T[]> PromisingInterval
        {
            get { return _promisingInterval; }

            set { _promisingInterval = value; }
        }

        public IEnumerator<IEnumerable<T>> GetEnumerator()
        {
            var elements = _elements.Select(p => p.Item2);
            // ToDictionary keys on the element itself, so adding the same element twice throws
            // when enumeration starts.
            var distances = _elements.ToDictionary(p => p.Item2, p => GetTotalDays(p.Item1));
            Func<T, int> func = e => distances[e];

            var ps = new DistancePowerSet<T>(elements, func, PromisingInterval);

            _fixedDates.ForEach(d => ps.AddFixedDistance(GetTotalDays(d)));

            return ps.GetEnumerator();
        }

        public void Add(DateTime date, T element)
        {
            _elements.Add(new Tuple<DateTime, T>(date, element));
        }

        public void AddFixedDate(DateTime fixedDate)
        {
            _fixedDates.Add(fixedDate);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static int GetTotalDays(DateTime date)
        {
            // Time of day is dropped, so items on the same calendar day get equal distances.
            return (int)date.Date.Subtract(DateTime.MinValue).TotalDays;
        }
    }
}
