/*
 * Exercises the DateTime extension helpers in a given/when/then style. Each test hands dates to
 * Given, sometimes under a string id, runs one extension method through WhenGet, and checks the
 * result with ThenEquals, ThenIsTrue or ThenIsFalse. The private helpers at the end build DateTime
 * values from year, month and day, and read stored values back by id for IsBetween and
 * NumberOfMonth. The expected values encode calendar rules: working-day arithmetic skips weekends,
 * a null bound in IsBetween leaves that side open, and month counts include both endpoint months.
 */
using System;
using MelnoFen.Base.Tests;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass]
    public class DateTimeExtensionTest : Test<DateTime>
    {

        [TestMethod]
        public void TestAddWorkingDays1()
        {
            Given(new DateTime(2014, 3, 21));    // friday
            // One working day after Friday 2014-03-21 skips Saturday and Sunday and lands on
            // Monday the 24th.
            WhenGet(Get().AddWorkingDays(1));
            ThenEquals(new DateTime(2014, 3, 24));
        }

        [TestMethod]
        public void TestAddWorkingDays10()
        {
            Given(new DateTime(2014, 3, 21));    // friday
            // Ten working days from that Friday make two full working weeks, 24 to 28 March and 31
            // March to 4 April, so the result is Friday 4 April.
            WhenGet(Get().AddWorkingDays(10));
            ThenEquals(new DateTime(2014, 4, 4));
        }

        /// <summary>
        /// First day of month 
        /// </summary>
        [TestMethod]
        public void TestFirstDayOfMonth()
        {
            GivenDate("d1", 2012, 3, 5);
            WhenGet(DateTimeExtension.FirstDayOfMonth(Get()));
            ThenEquals(new DateTime(2012, 3, 1));
        }

        /// <summary>
        /// First day of year
        /// </summary>
        [TestMethod]
        public void TestFirstDayOfYear()
        {
            GivenDate("d1", 2012, 3, 5);
            WhenGet(DateTimeExtension.FirstDayOfYear(Get()));
            ThenEquals(new DateTime(2012, 1, 1));
        }

        [TestMethod]
        public void TestIsBetweenMaxNullFalse()
        {
            GivenDate("d", 2012, 2, 1);
            GivenDate("b", 2013, 1, 1);
            // The cast gives the null a DateTime? type, which matches the Get<DateTime?> lookup in
            // WhenGetIsBetween.
            Given("e", (DateTime?)null);

            WhenGetIsBetween("d", "b", "e");

            // With no upper bound only the lower bound counts, and 2012-02-01 lies before
            // 2013-01-01.
            ThenIsFalse();
        }

        [TestMethod]
        public void TestIsBetweenMaxNullTrue()
        {
            GivenDate("d", 2013, 2, 1); 
            GivenDate("b", 2013, 1, 1);
            Given("e", (DateTime?)null);

            WhenGetIsBetween("d", "b", "e");

            ThenIsTrue();
        }

        [TestMethod]
        public void TestIsBetweenMinNullFalse()
        {
            GivenDate("d", 2014, 2, 1);
            Given("b", (DateTime?)null);
            GivenDate("e", 2013, 12, 1); 

            WhenGetIsBetween("d", "b", "e");

            // With no lower bound only the upper limit counts, and 2014-02-01 lies past
            // 2013-12-01.
            ThenIsFalse();
        }

        [TestMethod]
        public void TestIsBetweenMinNullTrue()
        {
            GivenDate("d", 2013, 2, 1); 
            Given("b", (DateTime?)null);
            GivenDate("e", 2013, 12, 1);

            WhenGetIsBetween("d", "b", "e");

            ThenIsTrue();
        }

        [TestMethod]
        public void TestIsBetweenSimpleFalse()
        {
            GivenDate("d", 2012, 2, 1);
            GivenDate("b", 2013, 1, 1);
            GivenDate("e", 2013, 12, 1);

            WhenGetIsBetween("d", "b", "e");

            ThenIsFalse();
        }

        [TestMethod]
        public void TestIsBetweenSimpleTrue()
        {
            GivenDate("d", 2013, 2, 1);
            GivenDate("b", 2013, 1, 1);
            GivenDate("e", 2013, 12, 1);

            WhenGetIsBetween("d", "b", "e");

            ThenIsTrue();
        }

        [TestMethod]
        public void TestIsCleanDateFalse()
        {
            Given(new DateTime(2014, 1, 20, 10, 51, 0));
            // Here WhenGet takes a lambda over the given date. A time of 10:51 is a nonzero time
            // of day, so the date is not clean.
            WhenGet(d => d.IsCleanDate());
            ThenIsFalse();
        }

        [TestMethod]
        public void TestIsCleanDateTrue()
        {
            Given(new DateTime(2014, 1, 20));
            WhenGet(d => d.IsCleanDate());
            ThenIsTrue();
        }

        [TestMethod]
        public void TestIsLastDayOfMonth()
        {
            // 2012 is a leap year, so February 29 is the last day of that month.
            GivenDate("d1", 2012, 2, 29);
            WhenGet(DateTimeExtension.IsLastDayOfMonth(Get()));
            ThenIsTrue();
        }

        [TestMethod]
        public void TestIsNotLastDayOfMonth()
        {
            GivenDate("d1", 2012, 2, 10);
            WhenGet(DateTimeExtension.IsLastDayOfMonth(Get()));
            ThenIsFalse();
        }

        /// <summary>
        /// Last day of month 
        /// </summary>
        [TestMethod]
        public void TestLastDayOfMonth()
        {
            GivenDate("d1", 2012, 3, 5);
            WhenGet(DateTimeExtension.LastDayOfMonth(Get()));
            ThenEquals(new DateTime(2012, 3, 31));
        }

        /// <summary>
        /// Last day of next month
        /// </summary>
        [TestMethod]
        public void TestLastDayOfNextMonth()
        {
            GivenDate("d1", 2012, 3, 5);
            // From 5 March the next month is April, whose last day is the 30th.
            WhenGet(DateTimeExtension.LastDayOfNextMonth(Get()));
            ThenEquals(new DateTime(2012, 4, 30));
        }

        /// <summary>
        /// Last day of year
        /// </summary>
        [TestMethod]
        public void TestLastDayOfYear()
        {
            GivenDate("d1", 2012, 3, 5);
            WhenGet(DateTimeExtension.LastDayOfYear(Get()));
            ThenEquals(new DateTime(2012, 12, 31));
        }

        [TestMethod]
        public void TestMaximalLimiting()
        {
            // Maximal caps the date at its argument. 1 December lies past the 31 October limit, so
            // the limit is returned.
            WhenGet(new DateTime(2013, 12, 1).Maximal(new DateTime(2013, 10, 31)));
            ThenEquals(new DateTime(2013, 10, 31));
        }

        [TestMethod]
        public void TestMaximalNotLimiting()
        {
            WhenGet(new DateTime(2013, 10, 1).Maximal(new DateTime(2013, 12, 31)));
            ThenEquals(new DateTime(2013, 10, 1));
        }

        [TestMethod]
        public void TestMinimalLimiting()
        {
            // Minimal acts as a floor. 1 December already lies above 31 October, so it is returned
            // unchanged.
            WhenGet(new DateTime(2013, 12, 1).Minimal(new DateTime(2013, 10, 31)));
            ThenEquals(new DateTime(2013, 12, 1));
        }

        [TestMethod]
        public void TestMinimalNotLimiting()
        {
            WhenGet(new DateTime(2013, 10, 31).Minimal(new DateTime(2013, 12, 31)));
            ThenEquals(new DateTime(2013, 12, 31));
        }

        #region Number of Month

        [TestMethod]
        public void TestNumberOfMonthBeginEqualsEnd()
        {
            GivenDateBegin("d1", 2012, 3, 20);
            GivenDateEnd("d2", 2012, 3, 20);

            // Both endpoints fall in March 2012, so the count is one month, not zero.
            WhenGetNumberOfMonth("d1", "d2");
            ThenEquals(1);
        }

        [TestMethod]
        public void TestNumberOfMonthDateEndLessThanBegin()
        {
            GivenDateBegin("d1", 2012, 3, 20);
            GivenDateEnd("d2", 2012, 3, 19);

            WhenGetNumberOfMonth("d1", "d2");
            // An end one day before the begin yields 0 rather than a negative count.
            ThenEquals(0);
        }

        [TestMethod]
        public void TestNumberOfMonthOver2Years()
        {
            GivenDateBegin("d1", 2011, 3, 20);
            GivenDateEnd("d2", 2012, 7, 20);

            WhenGetNumberOfMonth("d1", "d2");
            // March 2011 through July 2012, both ends included, is 10 months in 2011 plus 7 in
            // 2012, which gives 17.
            ThenEquals(17);
        }

        [TestMethod]
        public void TestNumberOfMonthSameYear()
        {
            GivenDateBegin("d1", 2012, 3, 20);
            GivenDateEnd("d2", 2012, 7, 20);

            WhenGetNumberOfMonth("d1", "d2");
            // Counting March, April, May, June and July, with both end months included, gives 5.
            ThenEquals(5);
        }

        #endregion Number of Month

        [TestMethod]
        public void TestToWorkingDayFriday()
        {
            Given(new DateTime(2014, 3, 21));
            WhenGet(Get().ToWorkingDay());
            ThenEquals(new DateTime(2014, 3, 21));
        }

        [TestMethod]
        public void TestToWorkingDayMonday()
        {
            Given(new DateTime(2014, 3, 17));
            WhenGet(Get().ToWorkingDay());
            ThenEquals(new DateTime(2014, 3, 17));
        }

        [TestMethod]
        public void TestToWorkingDaySaturday()
        {
            Given(new DateTime(2014, 3, 22));
            WhenGet(Get().ToWorkingDay());
            // A Saturday moves forward to the following Monday, not back to Friday.
            ThenEquals(new DateTime(2014, 3, 24));
        }

        [TestMethod]
        public void TestToWorkingDaySunday()
        {
            Given(new DateTime(2014, 3, 23));
            WhenGet(Get().ToWorkingDay());
            ThenEquals(new DateTime(2014, 3, 24));
        }
        #region GivenWhenThen

        private void GivenDate(string tid, int year, int month, int day)
        {
            Given(tid, new DateTime(year, month, day));
        }

        /// <summary>
        /// Same body as GivenDate. The name only marks the date as the start of a NumberOfMonth
        /// range.
        /// </summary>
        private void GivenDateBegin(string tid, int year, int month, int day)
        {
            Given(tid, new DateTime(year, month, day));
        }

        private void GivenDateEnd(string tid, int year, int month, int day)
        {
            Given(tid, new DateTime(year, month, day));
        }

        private void WhenGetIsBetween(string tidDate, string tidBegin, string tidEnd)
        {
            // Reads the date by its id and both bounds as nullable values, so a bound given as
            // null reaches IsBetween as an open end.
            WhenGet(Get(tidDate).IsBetween(Get<DateTime?>(tidBegin), Get<DateTime?>(tidEnd)));
        }

        private void WhenGetNumberOfMonth(string tid1, string tid2)
        {
            // The first id is the range start and the second is its end. Order matters, because a
            // reversed pair counts as 0.
            WhenGet(Get(tid1).NumberOfMonth(Get(tid2)));
        }

        #endregion GivenWhenThen
    }
}
