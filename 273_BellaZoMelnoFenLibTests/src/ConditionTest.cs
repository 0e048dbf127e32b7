/*
 * Unit tests that pin down the contract of the Condition guard methods: each test calls one guard
 * once, and passes either when the call returns normally or, where an ExpectedException attribute
 * is present, when it throws that exception type. Most tests come in pairs, a True case with input
 * that meets the rule and a False case with input that breaks it. Changing a guard's acceptance
 * rule or the exception type it throws will therefore fail one side of a pair.
 */
namespace BellaZo.MelnoFen.Lib.Tests
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using global::MelnoFen.Base.Tests;

    [TestClass()]
    public class ConditionTest : Test
    {
        /// <summary>
        /// With the attribute's default settings MSTest matches the exception type exactly, so a
        /// guard that threw a subclass such as ArgumentNullException here would fail the test.
        /// </summary>
        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentIsDateFalse()
        {
            // The value carries a time of 11:11:00, so the guard is expected to reject it, while
            // the midnight value in TestArgumentIsDateTrue is accepted.
            Condition.ArgumentIsDate(new DateTime(2014, 12, 11, 11, 11, 00), "date", String.Empty);
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentIsDateOrNullFalse()
        {
            // The nullable variant applies the same time-of-day rule to a non-null value, and the
            // next test shows that null itself is accepted.
            Condition.ArgumentIsDateOrNull(new DateTime?(new DateTime(2014, 12, 11, 11, 11, 00)), "date");
        }

        [TestMethod()]
        public void TestArgumentIsDateOrNullNull()
        {
            Condition.ArgumentIsDateOrNull(null, "date");
        }

        [TestMethod()]
        public void TestArgumentIsDateOrNullTrue()
        {
            Condition.ArgumentIsDateOrNull(new DateTime?(new DateTime(2014, 12, 11)), "date");
        }

        [TestMethod()]
        public void TestArgumentIsDateTrue()
        {
            Condition.ArgumentIsDate(new DateTime(2014, 12, 11), "date", String.Empty);
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestArgumentIsNotNullFalse()
        {
            // The explicit type argument is needed because a bare null literal gives the compiler
            // nothing to infer the generic parameter from.
            Condition.ArgumentIsNotNull<Object>(null, "object");
        }

        [TestMethod()]
        public void TestArgumentIsNotNullTrue()
        {
            Condition.ArgumentIsNotNull(new Object(), "object");
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestArgumentIsNotNullWithMessageFalse()
        {
            Condition.ArgumentIsNotNull<Object>(null, "object", "object is null");
        }

        [TestMethod()]
        public void TestArgumentIsNotNullWithMessageTrue()
        {
            Condition.ArgumentIsNotNull(new Object(), "object", "object is null");
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentIsPredicateFalse()
        {
            // The predicate is evaluated on 2, and 2 == 3 is false, so the guard throws even
            // though the message is empty.
            Condition.ArgumentIs(2, preicate2 => preicate2 == 3, "number", String.Empty);
        }

        [TestMethod()]
        public void TestArgumentIsPredicateTrue()
        {
            Condition.ArgumentIs(2, preicate2 => preicate2 == 2, "number", String.Empty);
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentIsPredicateWithMessageFalse()
        {
            Condition.ArgumentIs(2, preicate2 => preicate2 == 3, "number", "1 + 1 <> 3");
        }

        [TestMethod()]
        public void TestArgumentIsPredicateWithMessageTrue()
        {
            Condition.ArgumentIs(2, preicate2 => preicate2 == 2, "number", "1 + 1 <> 2");
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentIsIfPredicateIsFalsePredicatIfTrue()
        {
            // The condition flag is true, so the predicate is enforced: 1 < 0 is false and an
            // ArgumentException follows.
            Condition.ArgumentIsIf(1, true, a1 => a1 < 0, a2 => a2, "a1", String.Empty);
        }

        [TestMethod()]
        public void TestArgumentIsIfPredicateIsTruePredicatIfTrue()
        {
            Condition.ArgumentIsIf(1, true, a1 => a1 > 0, a2 => a2, "a1", String.Empty);
        }

        [TestMethod()]
        public void TestArgumentIsIfPredicateIsFalsePredicatIfFalse()
        {
            // The condition flag is false, so the predicate is not enforced and the call returns
            // even though 1 < 0 fails.
            Condition.ArgumentIsIf(1, false, a1 => a1 < 0, a2 => a2, "a1", String.Empty);
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentIsRoundFalse()
        {
            // 42.42 has two decimal places, so a limit of one place rejects it while the limit of
            // two in the next test accepts it.
            Condition.ArgumentIsRound(42.42m, 1, "argument", String.Empty);
        }

        [TestMethod()]
        public void TestArgumentIsRoundTrue()
        {
            Condition.ArgumentIsRound(42.42m, 2, "argument", String.Empty);
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentIsTypeFalse()
        {
            // Double.Epsilon is passed as a Double, not an Int32, so the type check fails whatever
            // the numeric value.
            Condition.ArgumentIsType<Int32>(Double.Epsilon, "number");
        }

        [TestMethod()]
        public void TestArgumentIsTypeTrue()
        {
            Condition.ArgumentIsType<Int32>(Int32.MinValue, "number");
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentsAreDistinctFalse()
        {
            // The value 2 appears twice in the array, which is enough to break distinctness.
            Condition.ArgumentsAreDistinct(new Int32[] { 1, 2, 3, 4, 2 }, "numbers", String.Empty);
        }

        [TestMethod()]
        public void TestArgumentsAreDistinctTrue()
        {
            Condition.ArgumentsAreDistinct(new Int32[] { 1, 2, 3, 4, 5 }, "numbers", String.Empty);
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentsAreFalse()
        {
            // The elements 1 and 2 fail p > 2, so the test expects one failing element to be
            // enough for the guard to throw.
            Condition.ArgumentsAre(new Int32[] { 1, 2, 3, 4, 5 }, p => p > 2, "numbers", String.Empty);
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentsAreNotEmptyFalse()
        {
            // An empty array is rejected by this guard, unlike ArgumentsAreNotNull, which accepts
            // it.
            Condition.ArgumentsAreNotEmpty(new Object[] { }, "numbers", String.Empty);
        }

        [TestMethod()]
        public void TestArgumentsAreNotEmptyTrue()
        {
            Condition.ArgumentsAreNotEmpty(new Object[] {new Object() , new Object()}, "numbers", String.Empty);
        }

        [TestMethod()]
        public void TestArgumentsAreNotNullEmpty()
        {
            // An empty array has no null element, so the call is expected to pass, and a null
            // message is accepted as well.
            Condition.ArgumentsAreNotNull(new Object[] { }, "numbers", null);
        }

        [TestMethod()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestArgumentsAreNotNullFalse()
        {
            // A single null element in the middle of the array fails the check, and
            // ArgumentException rather than ArgumentNullException is expected.
            Condition.ArgumentsAreNotNull(new Object[] { new Object(), null , new Object() }, "numbers", null);
        }
        [TestMethod()]
        public void TestArgumentsAreNotNullTrue()
        {
            Condition.ArgumentsAreNotNull(new Object[] { new Object(), new Object()}, "numbers", null);
        }

        [TestMethod()]
        public void TestArgumentsAreTrue()
        {
            Condition.ArgumentsAre(new Int32[] { 1, 2, 3, 4, 5 }, p => p > 0, "numbers", String.Empty);
        }

        [TestMethod()]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestIsValidOperationIfFalse()
        {
                // A false condition is expected to raise InvalidOperationException rather than an
                // argument exception.
                Condition.IsValidOperationIf(false);
        }

        [TestMethod()]
        public void TestIsValidOperationIfTrue()
        {
            Condition.IsValidOperationIf(true);
        }

        [TestMethod()]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestIsValidOperationIfWithMessageFalse()
        {
                Condition.IsValidOperationIf(false, "1 + 1 <> 3");
        }

        [TestMethod()]
        public void TestIsValidOperationIfWithMessageTrue()
        {
            Condition.IsValidOperationIf(true, "1 + 1 <> 2");
        }
    }
}
