/*
 * Works out which periods and limits a plan must delete, discard or create for three changes:
 * shifting all periods to a new start, merging several closed periods into one, or splitting one
 * closed period into months. Each public method reads the plan's available periods and current
 * limits through _plan. It builds new Period and Limit objects bound to that plan and records the
 * old and new objects in a fresh PeriodsChangerResult. New limits keep the position, account and
 * amount of the old ones, except that merging sums the amounts per account and position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    public class PeriodsChanger
    {
        private readonly IPlan _plan;

        public PeriodsChanger(IPlan plan)
        {
            Condition.ArgumentIsNotNull(plan, nameof(plan));
            _plan = plan;
        }

        /// <summary>
        /// Moves every available period so that the first closed period begins at
        /// firstClosedPeriodBegin. Every old period is listed for deletion and its replacement for
        /// creation, and every current limit is discarded and recreated on its period's
        /// replacement.
        /// </summary>
        public PeriodsChangerResult Adjust(DateTime firstClosedPeriodBegin)
        {

            var result = new PeriodsChangerResult();
            // There is nothing to move when the plan has a single open period or no periods, so
            // the empty result holds no changes.
            if(_plan.HasSingleOpenPeriod || _plan.GetAvailablePeriodsAscending().None()) return result;

            var periodMapping = CreatePeriodMapping(firstClosedPeriodBegin);

            result.AddPeriodsToDelete(periodMapping.Select(pair => pair.Key));
            result.AddPeriodsToCreate(periodMapping.Select(pair => pair.Value));

            // Every current limit's period must be a key of periodMapping, because the dictionary
            // indexer in CreateNewLimits throws otherwise.
            var limitMapping = CreateNewLimits(periodMapping);

            result.AddLimitsDiscarded(limitMapping.Select(pair => pair.Key));
            result.AddLimitsToCreate(limitMapping.Select(pair => pair.Value));

            return result;
        }

        /// <summary>
        /// Merges the plan periods lying between the first given period's begin and the last given
        /// period's end into one period, with one limit per account and position holding the summed
        /// amounts.
        /// </summary>
        public PeriodsChangerResult Compress(DatePeriod[] periods)
        {
            // At least two periods are required, and the span must not touch DateTime.MinValue or
            // DateTime.MaxValue.Date, so the open-ended edge periods cannot be merged.
            Condition.IsValidOperationIf(periods.AreMultiple());
            Condition.IsValidOperationIf(periods.First().Begin > DateTime.MinValue);
            var end = periods.Last().End;
            Condition.IsValidOperationIf(end < DateTime.MaxValue.Date);
            var periodsToCompress = _plan.GetAvailablePeriodsAscending()
                .Where(p => p.Begin >= periods.First().Begin && p.End <= periods.Last().End).ToArray();

            var newPeriodsRange = new PeriodsChangerResult();
            newPeriodsRange.AddPeriodsToDelete(periodsToCompress);

            // periodsToCompress is ascending, so its first begin and last end bound the new
            // period; First() throws if no plan period lies in the span.
            var newPeriod = new Period(_plan, periodsToCompress.First().Begin, periodsToCompress.Last().End);
            newPeriodsRange.AddPeriodsToCreate(new[] {newPeriod});
            // Example: January with a limit of 100 and February with 50 for the same account and
            // position give one limit of 150 on the merged period.
            newPeriodsRange.AddLimitsToCreate(CreateNewLimits(periodsToCompress.ToArray(), newPeriod));

            return newPeriodsRange;
        }

        /// <summary>
        /// Splits the closed plan period whose begin and end match period exactly into monthly
        /// periods; if there is not exactly one closed match, the result stays empty.
        /// </summary>
        public PeriodsChangerResult Expand(DatePeriod period)
        {
            Condition.IsValidOperationIf(period.Begin > DateTime.MinValue);
            var end = period.End;
            Condition.IsValidOperationIf(end < DateTime.MaxValue.Date);

            var result = new PeriodsChangerResult();

            var periodToExpand = _plan.GetAvailablePeriodsAscending().Where(p => p.Begin == period.Begin && p.End == period.End).ToArray();
            if(periodToExpand.IsSingle() && periodToExpand.Single().IsClosed)
            {
                var toExpand = periodToExpand.Single();
                result.AddPeriodsToDelete(new[] { toExpand });
                result.AddPeriodsToCreate(CreatePeriodsExpandMonthly(toExpand));

                // AddRange has already enumerated the iterator, so PeriodsToCreate returns the
                // stored instances. Each limit of the split period is recreated with its full
                // amount on the first month only.
                var limitMapping = CreateNewLimits(toExpand, result.PeriodsToCreate.First());
                result.AddLimitsDiscarded(limitMapping.Select(pair => pair.Key));
                result.AddLimitsToCreate(limitMapping.SelectMany(pair => pair.Value));
            }

            return result;
        }

        /// <summary>
        /// Groups one account's limits by position and builds one summed limit per position, giving
        /// one limit per account and position pair.
        /// </summary>
        private static IEnumerable<ILimit> CreateLimits(IGrouping<IAccount, ILimit> limitsToCompress, IPeriod newPeriod)
        {
            return limitsToCompress
                .GroupBy(l => l.Position)
                .Select(groupedByPosition => CreateNewLimit(limitsToCompress.Key, groupedByPosition, newPeriod))
                .ToList();
        }

        private static ILimit CreateNewLimit(IAccount account, IGrouping<IPosition, ILimit> limitsToCompress, IPeriod newPeriod)
        {
            return new Limit(limitsToCompress.Key, newPeriod, account, limitsToCompress.Sum(l => l.Amount));
        }

        /// <summary>
        /// Takes the current limits whose period lies between periodsBefore's first begin and last
        /// end, which assumes periodsBefore is ascending, and groups them by account.
        /// </summary>
        private IEnumerable<ILimit> CreateNewLimits(IPeriod[] periodsBefore, Period newPeriod)
        {
            var result = new List<ILimit>();

            var limitsGroupedByAccount = _plan.GetCurrentLimits()
                .Where(l => l.Period.Begin >= periodsBefore.First().Begin && l.Period.End <= periodsBefore.Last().End)
                .GroupBy(l => l.Account);

            foreach(var limitsToCompress in limitsGroupedByAccount)
                result.AddRange(CreateLimits(limitsToCompress, newPeriod));

            return result;
        }

        /// <summary>
        /// Maps each current limit on exactly periodToExpand's dates to a one-element list holding
        /// a copy of that limit on periodForLimit with the same amount.
        /// </summary>
        private Dictionary<ILimit, List<ILimit>> CreateNewLimits(IPeriod periodToExpand, IPeriod periodForLimit)
        {
            var mapping = new Dictionary<ILimit, List<ILimit>>();

            foreach(var limit in _plan.GetCurrentLimits().Where(l => l.Period.Begin == periodToExpand.Begin && l.Period.End == periodToExpand.End))
            {
                mapping.Add(limit, new List<ILimit> {new Limit(limit.Position, periodForLimit, limit.Account, limit.Amount)});
            }

            return mapping;
        }

        /// <summary>
        /// Maps each current limit to a copy on the replacement of its period, keeping position,
        /// account and amount.
        /// </summary>
        private Dictionary<ILimit, ILimit> CreateNewLimits(Dictionary<IPeriod, IPeriod> periodMapping)
        {
            var mapping = new Dictionary<ILimit, ILimit>();

            foreach(var limit in _plan.GetCurrentLimits())
            {
                mapping.Add(limit, new Limit(limit.Position, periodMapping[limit.Period], limit.Account, limit.Amount));
            }

            return mapping;
        }

        /// <summary>
        /// Walks the available periods in ascending order, so the replacements are added to mapping
        /// in period order.
        /// </summary>
        private Dictionary<IPeriod, IPeriod> CreatePeriodMapping(DateTime firstClosedPeriodBegin)
        {
            var mapping = new Dictionary<IPeriod, IPeriod>();

            var firstClosedPeriod = _plan.GetAvailableClosedPeriodsAscending().First();
            // Example: an old first begin of 1 January and a new begin of 1 April in a common year
            // give 90 days, moving 1–31 January to 1 April–1 May.
            var diffInDays = (firstClosedPeriodBegin - firstClosedPeriod.Begin).Days;
            // A move of exactly one calendar year uses AddYears instead of a day count, so periods
            // keep their month and day.
            var isLeapPeriod = firstClosedPeriodBegin.Date == firstClosedPeriod.Begin.Date.AddYears(1);

            foreach(var period in _plan.GetAvailablePeriodsAscending())
                if(period.IsClosed)
                {
                    if(isLeapPeriod)
                    {
                        // AddYears maps 28 February to 28 February and 29 February to 28 February,
                        // so a period ending on the last day of February has its shifted end
                        // passed through LastDayOfMonth.
                        if(period.End.Month == 2 && period.End.IsLastDayOfMonth())
                        {
                            var lastDay = period.Begin.AddYears(1);
                            mapping.Add(period, new Period(_plan, lastDay, period.End.AddYears(1).LastDayOfMonth()));
                        }
                        else
                        {
                            mapping.Add(period, new Period(_plan, period.Begin.AddYears(1), period.End.AddYears(1)));
                        }
                    }
                    else
                    {
                        mapping.Add(period, new Period(_plan, period.Begin.Date.AddDays(diffInDays), period.End.AddDays(diffInDays)));
                    }
                }
                else if(period.Begin.Date == DateTime.MinValue.Date)
                {
                    // The open period starting at DateTime.MinValue now ends on the day before
                    // firstClosedPeriodBegin, leaving no gap before the first moved closed period.
                    mapping.Add(period, new Period(_plan, DateTime.MinValue.Date, firstClosedPeriodBegin.AddDays(-1).Date));
                }
                else
                {
                    // Any other open period starts on the day after the end of the last entry
                    // enumerated from mapping and runs to DateTime.MaxValue.Date. This relies on
                    // that entry being the period mapped just before it, and Last() throws if
                    // mapping is empty.
                    var last = mapping.Last().Value;
                    mapping.Add(period, new Period(_plan, last.End.AddDays(1), DateTime.MaxValue.Date));
                }

            return mapping;
        }

        private IEnumerable<IPeriod> CreatePeriodsExpandMonthly(IPeriod toExpand)
        {
            return ExpandPeriodMonthly(toExpand.Begin, toExpand.End);
        }

        /// <summary>
        /// This is an iterator, so periods are built only when the caller enumerates. When begin is
        /// not the first day of a month and end is not the last day, each month runs from begin's
        /// day to end's day in the next month, and one period fewer than NumberOfMonth reports is
        /// produced.
        /// </summary>
        private IEnumerable<IPeriod> ExpandPeriodMonthly(DateTime begin, DateTime end)
        {
            var isPeriodOverTwoMonth = begin != begin.FirstDayOfMonth() && end != end.LastDayOfMonth();
            var numberOfMonth = isPeriodOverTwoMonth ? begin.NumberOfMonth(end) - 1 : begin.NumberOfMonth(end);

            for(var i = 0; i < numberOfMonth; i++)
            {
                // Example: for 15 January to 14 April, i = 0 gives 15 January–14 February and i =
                // 1 gives 15 February–14 March. For 1 January to 31 March, i = 0 gives 1–31
                // January and i = 1 gives 1–28 February in a common year.
                if(i == 0)
                {
                    var accordingBegin = isPeriodOverTwoMonth ? begin.AddMonths(1) : begin;
                    yield return new Period(_plan, begin, new DateTime(accordingBegin.Year, accordingBegin.Month, isPeriodOverTwoMonth ? end.Date.Day : begin.LastDayOfMonth().Day));
                }
                else
                {
                    var date = begin.AddMonths(i);
                    var currentMonthOrAccordingToIsPeriodOverTwoMonth = isPeriodOverTwoMonth ? date.AddMonths(1) : date;
                    var dayInMonth = isPeriodOverTwoMonth ? end.Day : currentMonthOrAccordingToIsPeriodOverTwoMonth.LastDayOfMonth().Day;
                    yield return new Period(_plan, new DateTime(date.Year, date.Month, isPeriodOverTwoMonth ? date.Day : 1), new DateTime(currentMonthOrAccordingToIsPeriodOverTwoMonth.Year, currentMonthOrAccordingToIsPeriodOverTwoMonth.Month, dayInMonth));
                }
            }
        }
    }
}
