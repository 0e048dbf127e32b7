/*
 * Combines a list of text criteria over AccountingCircleTags links into the set of matching
 * AccountingCircle entries. AccountingCircleDataFilterData bundles a predicate, the value it
 * tests, a display text and the BooleanTerm that joins it to earlier criteria.
 * GetAccountingCircles runs each criterion over every link and collects the matching circles as
 * one set per criterion. It intersects the AND sets, unions the OR sets, and merges both results
 * without duplicates.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.ReportsLib
{
    public class AccountingCircleDataFilterData
    {
        public AccountingCircleDataFilterData(
            Func<AccountingCircleTags, string, bool> filter,
            string value,
            string filterAsString,
            BooleanTerm booleanTerm
            )
        {
            Condition.ArgumentIsNotNull(filter, nameof(filter));
            // A null or empty value or display text is rejected, so every criterion has something
            // to test and to show.
            Condition.ArgumentIs(value, va => !string.IsNullOrEmpty(va), nameof(value));
            Condition.ArgumentIs(filterAsString, fas => !string.IsNullOrEmpty(fas), nameof(filterAsString));

            this.Filter = filter;
            this.Value = value;
            this.FilterAsString = filterAsString;
            this.BooleanTerm = booleanTerm;
        }

        public BooleanTerm BooleanTerm { get; set; }

        public Func<AccountingCircleTags, string, bool> Filter { get; }

        public string FilterAsString { get; }

        public bool IsTagFilter { get; set; }

        public string Value { get; }

        /// <summary>
        /// A first criterion with NotAssigned shows only its text, while later ones read as "
        /// &lt;term&gt; &lt;text&gt;", so the criteria can be concatenated into one phrase.
        /// </summary>
        public override string ToString() => (BooleanTerm == BooleanTerm.NotAssigned ? string.Empty : $" {BooleanTerm.ToDisplayName()} ") + FilterAsString;
    }

    public static class AccountingCircleDataFilterProcessor
    {
        public static IEnumerable<AccountingCircle> GetAccountingCircles(AccountingCircleTags[] links, AccountingCircleDataFilterData[] filters)
        {
            Condition.ArgumentIsNotNull(links, nameof(links));
            Condition.ArgumentIsNotNull(filters, nameof(filters));
            Condition.ArgumentsAreNotEmpty(filters, nameof(filters));
            // Only the first criterion may lack a term; every later one must carry one.
            Condition.ArgumentsAre(filters.Skip(1), f => f.BooleanTerm != BooleanTerm.NotAssigned, nameof(filters));

            var firstAccountingCircleTagsFilter = filters.First();
            var filteredAccountingCircles = links
                .Where(link => firstAccountingCircleTagsFilter.Filter(link, firstAccountingCircleTagsFilter.Value))
                .Select(link => link.AccountingCircle)
                .ToList();

            if (filters.IsSingle())
                return filteredAccountingCircles;

            var resultWithOrWhereSearch = Process(links, filters.Skip(1).Where(f => f.BooleanTerm == BooleanTerm.Or)).SelectMany(circles => circles).Distinct();

            var andData = Process(links, filters.Skip(1).Where(f => f.BooleanTerm == BooleanTerm.And));
            // The first criterion joins the group named by the second one's term. For [A, And B,
            // Or C], A is intersected with B and C is added, giving (A∩B)∪C. For [A, Or B, And C],
            // A goes into the OR union, which gives C∪A∪B.
            if (filters.ElementAt(1).BooleanTerm == BooleanTerm.And)
                andData.Add(filteredAccountingCircles);
            else
                resultWithOrWhereSearch = resultWithOrWhereSearch.Concat(filteredAccountingCircles).Distinct();

            return ProcessAnd(andData).Concat(resultWithOrWhereSearch).Distinct();
        }

        /// <summary>
        /// A criterion that matches no link adds an empty set, so it empties an AND intersection.
        /// </summary>
        private static List<List<AccountingCircle>> Process(AccountingCircleTags[] links, IEnumerable<AccountingCircleDataFilterData> filterDatas)
        {
            List<List<AccountingCircle>> result = new List<List<AccountingCircle>>();

            foreach (var filterData in filterDatas)
            {
                var filteredLinks = links.Where(link => filterData.Filter(link, filterData.Value)).ToList();
                result.Add(filteredLinks.Select(li => li.AccountingCircle).ToList());
            }

            return result;
        }

        /// <summary>
        /// Intersects the sets in order. An empty list yields nothing rather than everything, so
        /// when every later criterion is Or the AND part adds nothing.
        /// </summary>
        private static IEnumerable<AccountingCircle> ProcessAnd(List<List<AccountingCircle>> andSets)
        {
            if (andSets.None())
                return Array.Empty<AccountingCircle>();

            IEnumerable<AccountingCircle> currentResult = andSets.First().Select(c => c);

            currentResult = andSets.Skip(1).Aggregate(
                currentResult,
                (current, set) => current.Intersect(set.Select(c => c).ToList()));

            return currentResult.Distinct();
        }
    }
}
