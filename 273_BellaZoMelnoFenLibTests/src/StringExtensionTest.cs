/*
 * MSTest tests that pin down the StringExtension helpers: Concat with and without separators,
 * IsNullOrWhiteSpace, LeftMax with and without an ellipsis, a predicate-based Split and
 * RemoveLineFeeds. Each test calls the extension on a literal and compares the result with an
 * exact expected string or exception. The literals therefore spell out the rules, such as null
 * items counting as empty strings and negative lengths being rejected.
 */
using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass]
    public class StringExtensionTest
    {
        /// <summary>
        /// Testet die Methode StringExtension.Concat.
        /// </summary>
        [TestMethod]
        public void ConcatSeparatedTestEmptyArray()
        {
            var items = new string[0];
            var expected = String.Empty;
            // An empty array gives the empty string rather than null or a lone separator.
            string actual = items.Concat(" ");
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// Testet die Methode StringExtension.Concat.
        /// </summary>
        [TestMethod]
        public void ConcatSeparatedTestSimple()
        {
            var items = new[]
            {
                "Alpha",
                null,
                "Beta"
            };
            // The null item still gets its separators, so the expected result has two spaces
            // between Alpha and Beta.
            var expected = "Alpha " + String.Empty + " Beta";
            string actual = items.Concat(" ");
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// Testet die Methode StringExtension.Concat.
        /// </summary>
        [TestMethod]
        public void ConcatSeparatedTestSingleElement()
        {
            var s = "Test";
            var items = new[] {s};
            string actual = items.Concat(" ");
            // A single item comes back unchanged, with no separator added.
            Assert.AreEqual(s, actual);
        }

        /// <summary>
        /// Testet die Methode StringExtension.Concat.
        /// </summary>
        [TestMethod]
        public void ConcatTestEmptyArray()
        {
            var items = new string[0];
            var expected = String.Empty;
            string actual = items.Concat();
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// Testet die Methode StringExtension.Concat.
        /// </summary>
        [TestMethod]
        public void TestConcatSimple()
        {
            var items = new[]
            {
                "Alpha",
                null,
                "Beta"
            };
            // The null item adds nothing, giving AlphaBeta.
            var expected = "Alpha" + String.Empty + "Beta";
            string actual = items.Concat();
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// Testet die Methode StringExtension.Concat.
        /// </summary>
        [TestMethod]
        public void TestConcatSingleElement()
        {
            var s = "Test";
            var items = new[] {s};
            string actual = items.Concat();
            Assert.AreEqual(s, actual);
        }

        /// <summary>
        /// Testet die Methode StringExtension.IsNullOrWhiteSpace.
        /// </summary>
        [TestMethod]
        public void TestIsNullOrWhiteCommonWhiteSpaces()
        {
            // The leading \x000b is the vertical tab, so vertical tab, tab, newline, carriage
            // return and space all count as white space.
            Assert.IsTrue("\x000b\t\n\r ".IsNullOrWhiteSpace());
        }

        /// <summary>
        /// Testet die Methode StringExtension.IsNullOrWhiteSpace.
        /// </summary>
        [TestMethod]
        public void TestIsNullOrWhiteEmptyString()
        {
            Assert.IsTrue(StringExtension.IsNullOrWhiteSpace(String.Empty));
        }

        [TestMethod]
        public void TestSplitPerformanceReference()
        {
            for (var c = 0; c < 10000; c++)
            {
                // The input has five single separators (spaces, one newline and one tab), so both
                // split variants must give six parts. This one splits on a char.IsWhiteSpace
                // predicate, and neither test checks any time.
                var splitted = "BellaZo Software\nJana Probe\tPerformance Test".Split(char.IsWhiteSpace);
                Assert.AreEqual(6, splitted.Length);
            }
        }

        [TestMethod]
        public void TestSplitPerformanceFast()
        {
            for (var c = 0; c < 10000; c++)
            {
                // The framework's Split(params char[]) with exactly these three separators; no two
                // separators are adjacent, so no empty entries appear.
                var splitted = "BellaZo Software\nJana Probe\tPerformance Test".Split('\n', ' ', '\t');
                Assert.AreEqual(6, splitted.Length);
            }
        }

        /// <summary>
        /// Testet die Methode StringExtension.IsNullOrWhiteSpace.
        /// </summary>
        [TestMethod]
        public void IsNullOrWhiteTestGreyString()
        {
            // Letters mixed in with white space make the result false.
            Assert.IsFalse("\x000b T \t E \n S \r T ".IsNullOrWhiteSpace());
        }

        /// <summary>
        /// Testet die Methode StringExtension.IsNullOrWhiteSpace.
        /// </summary>
        [TestMethod]
        public void IsNullOrWhiteTestNull()
        {
            Assert.IsTrue(StringExtension.IsNullOrWhiteSpace(null));
        }

        [TestMethod]
        public void LeftMaxTestExcactlyAsLongAsAllowed()
        {
            // A string exactly maxLength long is returned unchanged.
            string actual = "Test".LeftMax(4);
            Assert.AreEqual(@"Test", actual);
        }

        /// <summary>
        /// Testet die Methode StringExtension.LeftMax.
        /// </summary>
        [TestMethod]
        public void LeftMaxTestLongerThanMaxLength()
        {
            string actual = "TestX".LeftMax(4);
            Assert.AreEqual(@"Test", actual);
        }

        [TestMethod, ExpectedException(typeof(ArgumentOutOfRangeException))]
        public void LeftMaxTestNegativeMaxLength()
        {
            // -1 is rejected even though the string itself is a normal value.
            StringExtension.LeftMax("Test", -1);
        }

        [TestMethod]
        public void LeftMaxTestNull()
        {
            // Null input comes back as null, with no exception, even for a positive maxLength.
            Assert.AreSame(null, StringExtension.LeftMax(null, 1));
        }

        /// <summary>
        /// Testet die Methode StringExtension.LeftMax.
        /// </summary>
        [TestMethod]
        public void LeftMaxTestShorterThanMaxLength()
        {
            string actual = "Test".LeftMax(5);
            Assert.AreEqual(@"Test", actual);
        }

        /// <summary>
        /// Testet die Methode StringExtension.LeftMax.
        /// </summary>
        [TestMethod]
        public void LeftMaxTestZeroMaxLength()
        {
            string expected = string.Empty;
            // A zero length gives the empty string, not an exception.
            string actual = "Test".LeftMax(0);
            Assert.AreEqual(expected, actual);
        }

        [TestMethod]
        public void TestConcatWithLastSeparatorDouble()
        {
            var items = new[] {"ABC", "DEF"};
            // With two items only the last separator is used, giving ABC und DEF.
            string actual = items.Concat(@", ", @" und ");
            Assert.AreEqual(@"ABC und DEF", actual);
        }

        /// <summary>
        /// Testet die Methode StringExtension.Concat.
        /// </summary>
        [TestMethod]
        public void TestConcatWithLastSeparatorEmpty()
        {
            var items = new string[0];
            string actual = items.Concat(@", ", @" und ");
            Assert.AreEqual(@"", actual);
        }

        [TestMethod]
        public void TestConcatWithLastSeparatorMultiple()
        {
            var items = new[] {"ABC", "DEF", "GHI", "JKL"};
            string actual = items.Concat(@", ", @" und ");
            // Every gap except the last gets the normal separator: three gaps give two commas and
            // one und.
            Assert.AreEqual(@"ABC, DEF, GHI und JKL", actual);
        }

        [TestMethod]
        public void TestConcatWithLastSeparatorSingle()
        {
            var items = new[] {"ABC"};
            string actual = items.Concat(@", ", @" und ");
            Assert.AreEqual(@"ABC", actual);
        }

        [TestMethod]
        public void TestLeftMaxEllipsisExact()
        {
            // A string already at the limit is kept whole, with no ellipsis.
            Assert.AreEqual(@"1234567890", @"1234567890".LeftMax(10, @"..."));
        }

        [TestMethod]
        public void TestLeftMaxEllipsisLimit()
        {
            Assert.AreEqual(@"123456789", @"123456789".LeftMax(10, @"..."));
        }

        [TestMethod]
        public void TestLeftMaxEllipsisLong()
        {
            // The ellipsis counts toward the limit: 10 - 3 leaves 7 characters, 1234567, and the
            // appended ... makes ten characters in total.
            Assert.AreEqual(@"1234567...", @"12345678901234567890".LeftMax(10, @"..."));
        }

        [TestMethod]
        public void TestLeftMaxEllipsisShort()
        {
            Assert.AreEqual(@"123", @"123".LeftMax(10, @"..."));
        }

        [TestMethod, ExpectedException(typeof(ArgumentOutOfRangeException))]
        public void TestLeftMaxEllipsisTooShort()
        {
            const string s = @"123456789";
            // maxLength 2 is shorter than the three-character ellipsis, and the nine-character
            // string does not fit, so ArgumentOutOfRangeException is expected.
            s.LeftMax(2, @"...");
        }

        [TestMethod]
        public void TestRemoveLineFeeds()
        {
            string withLineFeeds = "\nabc\ndef\nghi";
            withLineFeeds += Environment.NewLine;
            withLineFeeds += "jkl";
            // Both the bare \n characters and Environment.NewLine, which is \r\n on Windows, are
            // expected to be removed, leaving abcdefghijkl.
            string withoutLineFeeds = withLineFeeds.RemoveLineFeeds();
            Assert.AreEqual(withoutLineFeeds, @"abcdefghijkl");
        }
    }
}
