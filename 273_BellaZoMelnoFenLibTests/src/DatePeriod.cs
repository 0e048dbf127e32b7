/*
 * Pins down, through fixed reference dates, the calendar ranges that DatePeriod's static factories
 * build from a reference day and a name, and the behaviour of its Equals. Each factory is checked
 * on three days: 1 January, 15 June and 31 December. Together these hit month, quarter, week and
 * year boundaries and the rollover into the next or previous year. Every factory test asserts
 * Begin, End, and that Name comes back unchanged as the string passed in. The file also declares
 * TestTemplateModel, a TemplateModel subclass with one hand-written change-notifying property and
 * three properties routed through the base class's Get and Set.
 */
using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MelnoFen.Base.Tests;

namespace BellaZo.MelnoFen.Lib.Tests
{
    /// <summary>
    /// Assertions come from the Test&lt;DatePeriod&gt; base through ThenIsTrue and ThenIsFalse.
    /// Each test passes an explicit reference date instead of reading the current time, so expected
    /// results are fixed whatever day the suite runs.
    /// </summary>
    [TestClass]
    public class DatePeriodTest : Test<DatePeriod>
    {

        /// <summary>
        /// The two periods share an End but differ in Begin (1 January vs 1 August 2013), and they
        /// must not be equal, so Equals has to take Begin into account and not only End.
        /// </summary>
        [TestMethod]
        public void TestEqualsSimpleFalse()
        {
            var first = new DatePeriod(
                new DateTime(2013, 1, 1), 
                new DateTime(2013, 8, 1));
            var second = new DatePeriod(
                new DateTime(2013, 8, 1), 
                new DateTime(2013, 8, 1));
            ThenIsFalse(first.Equals(second));
        }

        /// <summary>
        /// Periods built from identical Begin and End values, both without a name, must compare
        /// equal; neither Equals test gives Name a part in the comparison.
        /// </summary>
        [TestMethod]
        public void TestEqualsSimpleTrue()
        {
            var first = new DatePeriod(
                new DateTime(2013, 8, 1), 
                new DateTime(2013, 8, 1));
            var second = new DatePeriod(
                new DateTime(2013, 8, 1), 
                new DateTime(2013, 8, 1));
            ThenIsTrue(first.Equals(second));
        }

        /// <summary>
        /// Get yields a one-day period whose Begin and End are both the reference date, here the
        /// first day of the year.
        /// </summary>
        [TestMethod]
        public void TestGet0101()
        {
            var period = DatePeriod.Get(new DateTime(2013, 1, 1), "Heute");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 1, 1));
            ThenIsTrue(period.Name == "Heute");
        }

        /// <summary>
        /// The one-day rule of Get holds for a mid-year date as well.
        /// </summary>
        [TestMethod]
        public void TestGet0615()
        {
            var period = DatePeriod.Get(new DateTime(2013, 6, 15), "Heute");
            ThenIsTrue(period.Begin == new DateTime(2013, 6, 15));
            ThenIsTrue(period.End == new DateTime(2013, 6, 15));
            ThenIsTrue(period.Name == "Heute");
        }

        /// <summary>
        /// On 31 December Get still stays inside the same year, with no rollover into 2014.
        /// </summary>
        [TestMethod]
        public void TestGet1231()
        {
            var period = DatePeriod.Get(new DateTime(2013, 12, 31), "Heute");
            ThenIsTrue(period.Begin == new DateTime(2013, 12, 31));
            ThenIsTrue(period.End == new DateTime(2013, 12, 31));
            ThenIsTrue(period.Name == "Heute");
        }

        /// <summary>
        /// GetFollowingMonth from 1 January 2012 must cover all of February 2012. Because 2012 is a
        /// leap year, End is 29 February, which would fail under any fixed 28-day February.
        /// </summary>
        [TestMethod]
        public void TestGetFollowingMonth0101()
        {
            var period = DatePeriod.GetFollowingMonth(new DateTime(2012, 1, 1),
                "Nächster Monat");
            ThenIsTrue(period.Begin == new DateTime(2012, 2, 1));
            ThenIsTrue(period.End == new DateTime(2012, 2, 29));
            ThenIsTrue(period.Name == "Nächster Monat");
        }

        /// <summary>
        /// From 15 June the following month is July, 1 to 31. The day of the reference within its
        /// month does not shift the result.
        /// </summary>
        [TestMethod]
        public void TestGetFollowingMonth0615()
        {
            var period = DatePeriod.GetFollowingMonth(new DateTime(2013, 6, 15),
                "Nächster Monat");
            ThenIsTrue(period.Begin == new DateTime(2013, 7, 1));
            ThenIsTrue(period.End == new DateTime(2013, 7, 31));
            ThenIsTrue(period.Name == "Nächster Monat");
        }

        /// <summary>
        /// From 31 December the following month lies in the next year: 1 to 31 January 2014, so
        /// year and month must roll over together.
        /// </summary>
        [TestMethod]
        public void TestGetFollowingMonth1231()
        {
            var period = DatePeriod.GetFollowingMonth(new DateTime(2013, 12, 31),
                "Nächster Monat");
            ThenIsTrue(period.Begin == new DateTime(2014, 1, 1));
            ThenIsTrue(period.End == new DateTime(2014, 1, 31));
            ThenIsTrue(period.Name == "Nächster Monat");
        }

        /// <summary>
        /// Quarters are the calendar blocks Jan–Mar, Apr–Jun, Jul–Sep and Oct–Dec. 1 January falls
        /// in the first, so GetFollowingQuarter returns 1 April to 30 June 2012.
        /// </summary>
        [TestMethod]
        public void TestGetFollowingQuarter0101()
        {
            var period = DatePeriod.GetFollowingQuarter(new DateTime(2012, 1, 1),
                "Nächstes Quartal");
            ThenIsTrue(period.Begin == new DateTime(2012, 4, 1));
            ThenIsTrue(period.End == new DateTime(2012, 6, 30));
            ThenIsTrue(period.Name == "Nächstes Quartal");
        }

        /// <summary>
        /// 15 June sits in Apr–Jun, so the following quarter is July to September, ending on 30
        /// September, a 30-day month.
        /// </summary>
        [TestMethod]
        public void TestGetFollowingQuarter0615()
        {
            var period = DatePeriod.GetFollowingQuarter(new DateTime(2013, 6, 15),
                "Nächstes Quartal");
            ThenIsTrue(period.Begin == new DateTime(2013, 7, 1));
            ThenIsTrue(period.End == new DateTime(2013, 9, 30));
            ThenIsTrue(period.Name == "Nächstes Quartal");
        }

        /// <summary>
        /// From the fourth quarter the following quarter wraps to January–March of the next year, 1
        /// January to 31 March 2014.
        /// </summary>
        [TestMethod]
        public void TestGetFollowingQuarter1231()
        {
            var period = DatePeriod.GetFollowingQuarter(new DateTime(2013, 12, 31),
                "Nächstes Quartal");
            ThenIsTrue(period.Begin == new DateTime(2014, 1, 1));
            ThenIsTrue(period.End == new DateTime(2014, 3, 31));
            ThenIsTrue(period.Name == "Nächstes Quartal");
        }

        /// <summary>
        /// GetFollowingYear returns the entire calendar year after the reference year, 1 January to
        /// 31 December, whatever the day; here 2012 leads to all of 2013.
        /// </summary>
        [TestMethod]
        public void TestGetFollowingYear0101()
        {
            var period = DatePeriod.GetFollowingYear(new DateTime(2012, 1, 1),
                "Nächstes Jahr");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 12, 31));
            ThenIsTrue(period.Name == "Nächstes Jahr");
        }

        /// <summary>
        /// A mid-year reference in 2013 still yields all of 2014; the result is not a rolling
        /// twelve months from 15 June.
        /// </summary>
        [TestMethod]
        public void TestGetFollowingYear0615()
        {
            var period = DatePeriod.GetFollowingYear(new DateTime(2013, 6, 15),
                "Nächstes Jahr");
            ThenIsTrue(period.Begin == new DateTime(2014, 1, 1));
            ThenIsTrue(period.End == new DateTime(2014, 12, 31));
            ThenIsTrue(period.Name == "Nächstes Jahr");
        }

        /// <summary>
        /// Being on 31 December does not push the result two years ahead; 2013 still maps to 2014.
        /// </summary>
        [TestMethod]
        public void TestGetFollowingYear1231()
        {
            var period = DatePeriod.GetFollowingYear(new DateTime(2013, 12, 31),
                "Nächstes Jahr");
            ThenIsTrue(period.Begin == new DateTime(2014, 1, 1));
            ThenIsTrue(period.End == new DateTime(2014, 12, 31));
            ThenIsTrue(period.Name == "Nächstes Jahr");
        }

        /// <summary>
        /// GetMonth covers the whole month containing the reference date. On the 1st, Begin equals
        /// the reference itself and End is the 31st.
        /// </summary>
        [TestMethod]
        public void TestGetMonth0101()
        {
            var period = DatePeriod.GetMonth(new DateTime(2013, 1, 1),
                "Dieser Monat");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 1, 31));
            ThenIsTrue(period.Name == "Dieser Monat");
        }

        /// <summary>
        /// June has 30 days, so End is 30 June while Begin snaps back from the 15th to the 1st.
        /// </summary>
        [TestMethod]
        public void TestGetMonth0615()
        {
            var period = DatePeriod.GetMonth(new DateTime(2013, 6, 15),
                "Dieser Monat");
            ThenIsTrue(period.Begin == new DateTime(2013, 6, 1));
            ThenIsTrue(period.End == new DateTime(2013, 6, 30));
            ThenIsTrue(period.Name == "Dieser Monat");
        }

        /// <summary>
        /// On 31 December the reference is the month's last day and End matches it, with no
        /// rollover.
        /// </summary>
        [TestMethod]
        public void TestGetMonth1231()
        {
            var period = DatePeriod.GetMonth(new DateTime(2013, 12, 31),
                "Dieser Monat");
            ThenIsTrue(period.Begin == new DateTime(2013, 12, 1));
            ThenIsTrue(period.End == new DateTime(2013, 12, 31));
            ThenIsTrue(period.Name == "Dieser Monat");
        }

        /// <summary>
        /// GetMonthUntil runs from the first of the month up to and including the reference date.
        /// On the 1st this collapses to a single day.
        /// </summary>
        [TestMethod]
        public void TestGetMonthUntil0101()
        {
            var period = DatePeriod.GetMonthUntil(new DateTime(2013, 1, 1),
                "Dieser Monat (bis heute)");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 1, 1));
            ThenIsTrue(period.Name == "Dieser Monat (bis heute)");
        }

        /// <summary>
        /// From 15 June the result is 1 June to 15 June, ending on the reference day rather than
        /// the month's end.
        /// </summary>
        [TestMethod]
        public void TestGetMonthUntil0615()
        {
            var period = DatePeriod.GetMonthUntil(new DateTime(2013, 6, 15),
                "Dieser Monat (bis heute)");
            ThenIsTrue(period.Begin == new DateTime(2013, 6, 1));
            ThenIsTrue(period.End == new DateTime(2013, 6, 15));
            ThenIsTrue(period.Name == "Dieser Monat (bis heute)");
        }

        /// <summary>
        /// On the last day of the month the result equals the full month, the same as GetMonth
        /// would give.
        /// </summary>
        [TestMethod]
        public void TestGetMonthUntil1231()
        {
            var period = DatePeriod.GetMonthUntil(new DateTime(2013, 12, 31),
                "Dieser Monat (bis heute)");
            ThenIsTrue(period.Begin == new DateTime(2013, 12, 1));
            ThenIsTrue(period.End == new DateTime(2013, 12, 31));
            ThenIsTrue(period.Name == "Dieser Monat (bis heute)");
        }

        /// <summary>
        /// GetPreviousMonth of a January reference must cross into December of the previous year, 1
        /// to 31 December 2012.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousMonth0101()
        {
            var period = DatePeriod.GetPreviousMonth(new DateTime(2013, 1, 1),
                "Vormonat");
            ThenIsTrue(period.Begin == new DateTime(2012, 12, 1));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Vormonat");
        }

        /// <summary>
        /// From 15 June the previous month is May, a full 1 to 31 span.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousMonth0615()
        {
            var period = DatePeriod.GetPreviousMonth(new DateTime(2013, 6, 15),
                "Vormonat");
            ThenIsTrue(period.Begin == new DateTime(2013, 5, 1));
            ThenIsTrue(period.End == new DateTime(2013, 5, 31));
            ThenIsTrue(period.Name == "Vormonat");
        }

        /// <summary>
        /// From December the previous month is November, whose End must be the 30th, not the 31st.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousMonth1231()
        {
            var period = DatePeriod.GetPreviousMonth(new DateTime(2013, 12, 31),
                "Vormonat");
            ThenIsTrue(period.Begin == new DateTime(2013, 11, 1));
            ThenIsTrue(period.End == new DateTime(2013, 11, 30));
            ThenIsTrue(period.Name == "Vormonat");
        }

        /// <summary>
        /// GetPreviousQuarter from the first quarter wraps back to October–December of the prior
        /// year, 2012.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousQuarter0101()
        {
            var period = DatePeriod.GetPreviousQuarter(new DateTime(2013, 1, 1),
                "Vorquartal");
            ThenIsTrue(period.Begin == new DateTime(2012, 10, 1));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Vorquartal");
        }

        /// <summary>
        /// 15 June lies in Apr–Jun, so the previous quarter is January to March of the same year,
        /// 2013.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousQuarter0615()
        {
            var period = DatePeriod.GetPreviousQuarter(new DateTime(2013, 6, 15),
                "Vorquartal");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 3, 31));
            ThenIsTrue(period.Name == "Vorquartal");
        }

        /// <summary>
        /// From the fourth quarter the previous quarter is July to September, ending on 30
        /// September.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousQuarter1231()
        {
            var period = DatePeriod.GetPreviousQuarter(new DateTime(2013, 12, 31),
                "Vorquartal");
            ThenIsTrue(period.Begin == new DateTime(2013, 7, 1));
            ThenIsTrue(period.End == new DateTime(2013, 9, 30));
            ThenIsTrue(period.Name == "Vorquartal");
        }

        /// <summary>
        /// The expected dates show weeks running Monday to Sunday. 1 January 2013 is a Tuesday in
        /// the week that starts Monday 31 December 2012. The previous week is therefore Monday 24
        /// to Sunday 30 December 2012.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousWeek0101()
        {
            var period = DatePeriod.GetPreviousWeek(new DateTime(2013, 1, 1),
                "Vorwoche");
            ThenIsTrue(period.Begin == new DateTime(2012, 12, 24));
            ThenIsTrue(period.End == new DateTime(2012, 12, 30));
            ThenIsTrue(period.Name == "Vorwoche");
        }

        /// <summary>
        /// 15 June 2013 is a Saturday whose week began Monday 10 June. The week before is Monday 3
        /// to Sunday 9 June, so a Saturday is not treated as the start of a week.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousWeek0615()
        {
            var period = DatePeriod.GetPreviousWeek(new DateTime(2013, 6, 15),
                "Vorwoche");
            ThenIsTrue(period.Begin == new DateTime(2013, 6, 3));
            ThenIsTrue(period.End == new DateTime(2013, 6, 9));
            ThenIsTrue(period.Name == "Vorwoche");
        }

        /// <summary>
        /// 31 December 2013 is a Tuesday whose week starts Monday 30 December, so the previous week
        /// is 23 to 29 December.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousWeek1231()
        {
            var period = DatePeriod.GetPreviousWeek(new DateTime(2013, 12, 31),
                "Vorwoche");
            ThenIsTrue(period.Begin == new DateTime(2013, 12, 23));
            ThenIsTrue(period.End == new DateTime(2013, 12, 29));
            ThenIsTrue(period.Name == "Vorwoche");
        }

        /// <summary>
        /// GetPreviousYear returns the whole calendar year before the reference year; from 1
        /// January 2012 that is all of 2011.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousYear0101()
        {
            var period = DatePeriod.GetPreviousYear(new DateTime(2012, 1, 1),
                "Vorjahr");
            ThenIsTrue(period.Begin == new DateTime(2011, 1, 1));
            ThenIsTrue(period.End == new DateTime(2011, 12, 31));
            ThenIsTrue(period.Name == "Vorjahr");
        }

        /// <summary>
        /// A mid-year reference in 2012 gives the same full 2011 span as the January case.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousYear0615()
        {
            var period = DatePeriod.GetPreviousYear(new DateTime(2012, 6, 15),
                "Vorjahr");
            ThenIsTrue(period.Begin == new DateTime(2011, 1, 1));
            ThenIsTrue(period.End == new DateTime(2011, 12, 31));
            ThenIsTrue(period.Name == "Vorjahr");
        }

        /// <summary>
        /// Even on the year's last day the result is still all of 2011, not a rolling year back
        /// from 31 December.
        /// </summary>
        [TestMethod]
        public void TestGetPreviousYear1231()
        {
            var period = DatePeriod.GetPreviousYear(new DateTime(2012, 12, 31),
                "Vorjahr");
            ThenIsTrue(period.Begin == new DateTime(2011, 1, 1));
            ThenIsTrue(period.End == new DateTime(2011, 12, 31));
            ThenIsTrue(period.Name == "Vorjahr");
        }

        /// <summary>
        /// GetQuarter returns the calendar quarter containing the reference; 1 January gives 1
        /// January to 31 March.
        /// </summary>
        [TestMethod]
        public void TestGetQuarter0101()
        {
            var period = DatePeriod.GetQuarter(new DateTime(2013, 1, 1),
                "Dieses Quartal");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 3, 31));
            ThenIsTrue(period.Name == "Dieses Quartal");
        }

        /// <summary>
        /// 15 June lies in the second quarter, so the result is 1 April to 30 June.
        /// </summary>
        [TestMethod]
        public void TestGetQuarter0615()
        {
            var period = DatePeriod.GetQuarter(new DateTime(2013, 6, 15),
                "Dieses Quartal");
            ThenIsTrue(period.Begin == new DateTime(2013, 4, 1));
            ThenIsTrue(period.End == new DateTime(2013, 6, 30));
            ThenIsTrue(period.Name == "Dieses Quartal");
        }

        /// <summary>
        /// 31 December yields the fourth quarter, 1 October to 31 December of the same year.
        /// </summary>
        [TestMethod]
        public void TestGetQuarter1231()
        {
            var period = DatePeriod.GetQuarter(new DateTime(2013, 12, 31),
                "Dieses Quartal");
            ThenIsTrue(period.Begin == new DateTime(2013, 10, 1));
            ThenIsTrue(period.End == new DateTime(2013, 12, 31));
            ThenIsTrue(period.Name == "Dieses Quartal");
        }

        /// <summary>
        /// GetWeek returns the Monday-to-Sunday week containing the reference, which may straddle
        /// two years. Tuesday 1 January 2013 gives Monday 31 December 2012 to Sunday 6 January
        /// 2013.
        /// </summary>
        [TestMethod]
        public void TestGetWeek0101()
        {
            var period = DatePeriod.GetWeek(new DateTime(2013, 1, 1),
                "Diese Woche");
            ThenIsTrue(period.Begin == new DateTime(2012, 12, 31));
            ThenIsTrue(period.End == new DateTime(2013, 1, 6));
            ThenIsTrue(period.Name == "Diese Woche");
        }

        /// <summary>
        /// Saturday 15 June 2013 belongs to the week Monday 10 to Sunday 16 June, so Sunday is the
        /// week's last day, not its first.
        /// </summary>
        [TestMethod]
        public void TestGetWeek0615()
        {
            var period = DatePeriod.GetWeek(new DateTime(2013, 6, 15),
                "Diese Woche");
            ThenIsTrue(period.Begin == new DateTime(2013, 6, 10));
            ThenIsTrue(period.End == new DateTime(2013, 6, 16));
            ThenIsTrue(period.Name == "Diese Woche");
        }

        /// <summary>
        /// Tuesday 31 December 2013 gives Monday 30 December to Sunday 5 January 2014, ending in
        /// the following year.
        /// </summary>
        [TestMethod]
        public void TestGetWeek1231()
        {
            var period = DatePeriod.GetWeek(new DateTime(2013, 12, 31),
                "Diese Woche");
            ThenIsTrue(period.Begin == new DateTime(2013, 12, 30));
            ThenIsTrue(period.End == new DateTime(2014, 1, 5));
            ThenIsTrue(period.Name == "Diese Woche");
        }

        /// <summary>
        /// GetYear returns the whole calendar year containing the reference; 1 January 2012 gives
        /// all of 2012.
        /// </summary>
        [TestMethod]
        public void TestGetYear0101()
        {
            var period = DatePeriod.GetYear(new DateTime(2012, 1, 1),
                "Dieses Jahr");
            ThenIsTrue(period.Begin == new DateTime(2012, 1, 1));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Dieses Jahr");
        }

        /// <summary>
        /// A mid-year reference still yields 1 January to 31 December of that year.
        /// </summary>
        [TestMethod]
        public void TestGetYear0615()
        {
            var period = DatePeriod.GetYear(new DateTime(2012, 6, 15),
                "Dieses Jahr");
            ThenIsTrue(period.Begin == new DateTime(2012, 1, 1));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Dieses Jahr");
        }

        /// <summary>
        /// 31 December gives the same full year, with no rollover.
        /// </summary>
        [TestMethod]
        public void TestGetYear1231()
        {
            var period = DatePeriod.GetYear(new DateTime(2012, 12, 31),
                "Dieses Jahr");
            ThenIsTrue(period.Begin == new DateTime(2012, 1, 1));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Dieses Jahr");
        }

        /// <summary>
        /// GetYearFrom runs from the reference date to 31 December of its year. On 1 January this
        /// equals the whole year.
        /// </summary>
        [TestMethod]
        public void TestGetYearFrom0101()
        {
            var period = DatePeriod.GetYearFrom(new DateTime(2012, 1, 1),
                "Restliches Jahr");
            ThenIsTrue(period.Begin == new DateTime(2012, 1, 1));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Restliches Jahr");
        }

        /// <summary>
        /// From 15 June the period is 15 June to 31 December 2012; Begin keeps the reference day
        /// instead of snapping to a month start.
        /// </summary>
        [TestMethod]
        public void TestGetYearFrom0615()
        {
            var period = DatePeriod.GetYearFrom(new DateTime(2012, 6, 15),
                "Restliches Jahr");
            ThenIsTrue(period.Begin == new DateTime(2012, 6, 15));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Restliches Jahr");
        }

        /// <summary>
        /// On 31 December Begin and End coincide, giving a one-day period.
        /// </summary>
        [TestMethod]
        public void TestGetYearFrom1231()
        {
            var period = DatePeriod.GetYearFrom(new DateTime(2012, 12, 31),
                "Restliches Jahr");
            ThenIsTrue(period.Begin == new DateTime(2012, 12, 31));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Restliches Jahr");
        }

        /// <summary>
        /// GetYearUntil runs from 1 January to the reference date inclusive. On 1 January that is a
        /// single day.
        /// </summary>
        [TestMethod]
        public void TestGetYearUntil0101()
        {
            var period = DatePeriod.GetYearUntil(new DateTime(2013, 1, 1),
                "Dieses Jahr (bis heute)");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 1, 1));
            ThenIsTrue(period.Name == "Dieses Jahr (bis heute)");
        }

        /// <summary>
        /// From 15 June the period is 1 January to 15 June 2013.
        /// </summary>
        [TestMethod]
        public void TestGetYearUntil0615()
        {
            var period = DatePeriod.GetYearUntil(new DateTime(2013, 6, 15),
                "Dieses Jahr (bis heute)");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 6, 15));
            ThenIsTrue(period.Name == "Dieses Jahr (bis heute)");
        }

        /// <summary>
        /// On 31 December the result covers the whole year.
        /// </summary>
        [TestMethod]
        public void TestGetYearUntil1231()
        {
            var period = DatePeriod.GetYearUntil(new DateTime(2013, 12, 31),
                "Dieses Jahr (bis heute)");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 12, 31));
            ThenIsTrue(period.Name == "Dieses Jahr (bis heute)");
        }

        /// <summary>
        /// GetYearUntilMonth runs from 1 January to the end of the month containing the reference;
        /// 1 January 2012 gives 1 to 31 January.
        /// </summary>
        [TestMethod]
        public void TestGetYearUntilMonth0101()
        {
            var period = DatePeriod.GetYearUntilMonth(new DateTime(2012, 1, 1),
                "Dieses Jahr (bis Ende dieses Monats)");
            ThenIsTrue(period.Begin == new DateTime(2012, 1, 1));
            ThenIsTrue(period.End == new DateTime(2012, 1, 31));
            ThenIsTrue(period.Name == "Dieses Jahr (bis Ende dieses Monats)");
        }

        /// <summary>
        /// From 15 June, End extends past the reference to 30 June, the month's last day, which is
        /// where this factory differs from GetYearUntil.
        /// </summary>
        [TestMethod]
        public void TestGetYearUntilMonth0615()
        {
            var period = DatePeriod.GetYearUntilMonth(new DateTime(2012, 6, 15),
                "Dieses Jahr (bis Ende dieses Monats)");
            ThenIsTrue(period.Begin == new DateTime(2012, 1, 1));
            ThenIsTrue(period.End == new DateTime(2012, 6, 30));
            ThenIsTrue(period.Name == "Dieses Jahr (bis Ende dieses Monats)");
        }

        /// <summary>
        /// In December the month's end is the year's end, so the full year 2012 is returned.
        /// </summary>
        [TestMethod]
        public void TestGetYearUntilMonth1231()
        {
            var period = DatePeriod.GetYearUntilMonth(new DateTime(2012, 12, 31),
                "Dieses Jahr (bis Ende dieses Monats)");
            ThenIsTrue(period.Begin == new DateTime(2012, 1, 1));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Dieses Jahr (bis Ende dieses Monats)");
        }


        /// <summary>
        /// GetYearUntilPreviousMonth runs from 1 January to the end of the month before the
        /// reference. In January the previous month is December of the prior year, so both Begin
        /// and End move back and the whole of 2012 is returned; the year follows the previous
        /// month, not the reference date.
        /// </summary>
        [TestMethod]
        public void TestGetYearUntilPreviousMonth0101()
        {
            var period = DatePeriod.GetYearUntilPreviousMonth(new DateTime(2013, 1, 1),
                "Jahr (bis Ende des letzten Monats)");
            ThenIsTrue(period.Begin == new DateTime(2012, 1, 1));
            ThenIsTrue(period.End == new DateTime(2012, 12, 31));
            ThenIsTrue(period.Name == "Jahr (bis Ende des letzten Monats)");
        }

        /// <summary>
        /// From 15 June the previous month is May, giving 1 January to 31 May 2013.
        /// </summary>
        [TestMethod]
        public void TestGetYearUntilPreviousMonth0615()
        {
            var period = DatePeriod.GetYearUntilPreviousMonth(new DateTime(2013, 6, 15),
                "Jahr (bis Ende des letzten Monats)");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 5, 31));
            ThenIsTrue(period.Name == "Jahr (bis Ende des letzten Monats)");
        }

        /// <summary>
        /// From 31 December the previous month is November, giving 1 January to 30 November 2013.
        /// </summary>
        [TestMethod]
        public void TestGetYearUntilPreviousMonth1231()
        {
            var period = DatePeriod.GetYearUntilPreviousMonth(new DateTime(2013, 12, 31),
                "Jahr (bis Ende des letzten Monats)");
            ThenIsTrue(period.Begin == new DateTime(2013, 1, 1));
            ThenIsTrue(period.End == new DateTime(2013, 11, 30));
            ThenIsTrue(period.Name == "Jahr (bis Ende des letzten Monats)");
        }


    }

    /// <summary>
    /// Exposes two ways a TemplateModel subclass can hold properties: Property1 keeps its own field
    /// and raises change notification itself, while Property2 to Property4 pass every read and
    /// write to the base class's Get and Set, naming the property with a lambda.
    /// </summary>
    public class TestTemplateModel : TemplateModel
    {
        /// <summary>
        /// Property1 alone has a field of its own here; the other three properties declare no
        /// storage in this class.
        /// </summary>
        private string _property1;
        public string Property1
        {
            get { return _property1; }
            set
            {
                // The inequality guard means assigning the same string again raises no
                // notification. String != compares contents, so an equal but separate string
                // instance is skipped too.
                if (_property1 != value)
                {
                    _property1 = value;
                    // The field is assigned before OnPropertyChanged runs, so a handler that reads
                    // Property1 during the notification sees the new value. The property is named
                    // by a lambda instead of a string literal, so renaming it keeps the reference
                    // in step.
                    OnPropertyChanged(() => Property1);
                }
            }
        }
        /// <summary>
        /// Get and Set receive the same lambda naming Property2; what Get returns before any Set,
        /// and whether Set raises a change, are decided in the base class.
        /// </summary>
        public string Property2
        {
            get { return Get<string>(() => Property2); }
            set { Set(value, () => Property2); }
        }
        /// <summary>
        /// Same pattern for an int; the type argument given to Get must match the property's type.
        /// </summary>
        public int Property3
        {
            get { return Get<int>(() => Property3); }
            set { Set(value, () => Property3); }
        }
        /// <summary>
        /// Same pattern for a bool, again with the Get type argument matching the property type.
        /// </summary>
        public bool Property4
        {
            get { return Get<bool>(() => Property4); }
            set { Set(value, () => Property4); }
        }
    }
}
