/*
 * Checks that ControlPeriodPicker exposes a DatePeriod only when both Begin and End are set in
 * order, and that assigning a DatePeriod fills Begin and End. Each test builds a fresh picker and
 * takes the current calendar year from DatePeriod.GetYear as its sample range, so no test depends
 * on a fixed date.
 */
using System;
using MelnoFen.Base.Tests;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass]
    public class ControlPeriodPickerTest
    {
        [TestMethod]
        public void TestBeginGreaterThenEnd()
        {
            ControlPeriodPicker cPeriodPicker = new ControlPeriodPicker();

            DatePeriod period = DatePeriod.GetYear(DateTime.Today, "Dieses Jahr");
            // Assigning the year's end to Begin and its start to End reverses the range, for
            // example December 31 to January 1, and the picker is expected to yield no period for
            // it.
            cPeriodPicker.Begin = period.End;       // from
            cPeriodPicker.End = period.Begin;       // to

            //  from (greater to)
            Assert.IsNull(cPeriodPicker.DatePeriod);
        }

        [TestMethod]
        public void TestDatePeriodIsNotNullAfterDatesAreSet()
        {
            ControlPeriodPicker cPeriodPicker = new ControlPeriodPicker();

            DatePeriod period = DatePeriod.GetYear(DateTime.Today, "Dieses Jahr");
            cPeriodPicker.Begin = period.Begin;
            cPeriodPicker.End = period.End;

            Assert.IsNotNull(cPeriodPicker.DatePeriod);
        }

        [TestMethod]
        public void TestDatePeriodIsNullInitially()
        {
            ControlPeriodPicker cPeriodPicker = new ControlPeriodPicker();

            Assert.IsNull(cPeriodPicker.DatePeriod);
        }

        /// <summary>
        /// Check behavior if from is not set.
        /// </summary>
        [TestMethod]
        public void TestDatePeriodIsNullWhenBeginIsNotSet()
        {
            ControlPeriodPicker cPeriodPicker = new ControlPeriodPicker();

            DatePeriod period = DatePeriod.GetYear(DateTime.Today, "Dieses Jahr");
            // Only End is set here. Begin keeps its initial state, so no period can be formed.
            cPeriodPicker.End = period.End;

            Assert.IsNull(cPeriodPicker.DatePeriod);
        }

        /// <summary>
        /// Check behavior if to is not set.
        /// </summary>
        [TestMethod]
        public void TestDatePeriodIsNullWhenEndIsNotSet()
        {
            ControlPeriodPicker cPeriodPicker = new ControlPeriodPicker();

            DatePeriod period = DatePeriod.GetYear(DateTime.Today, "Dieses Jahr");
            cPeriodPicker.Begin = period.Begin;

            Assert.IsNull(cPeriodPicker.DatePeriod);
        }

        [TestMethod]
        public void TestDatePeriodSetDates()
        {
            ControlPeriodPicker cPeriodPicker = new ControlPeriodPicker();

            DatePeriod period = DatePeriod.GetYear(DateTime.Today, "Dieses Jahr");
            cPeriodPicker.Begin = period.Begin;
            cPeriodPicker.End = period.End;

            // The period built from Begin and End must carry exactly the two dates that were
            // assigned.
            Assert.AreEqual(period.Begin, cPeriodPicker.DatePeriod.Begin);
            Assert.AreEqual(period.End, cPeriodPicker.DatePeriod.End);
        }

        [TestMethod]
        public void TestSetPeriod()
        {
            ControlPeriodPicker cPeriodPicker = new ControlPeriodPicker();

            DatePeriod period = DatePeriod.GetYear(DateTime.Today, "Dieses Jahr");
            cPeriodPicker.DatePeriod = period;

            // Begin and End are nullable, hence the .Value calls. If setting DatePeriod left
            // either one unset, this throws and the test fails.
            Assert.AreEqual(period.Begin, cPeriodPicker.Begin.Value);
            Assert.AreEqual(period.End, cPeriodPicker.End.Value);
        }
    }
}
