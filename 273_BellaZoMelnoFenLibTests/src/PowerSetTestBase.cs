/*
 * Shared MSTest suite for power-set implementations: a subclass supplies CreatePowerSet, and every
 * test here runs against that implementation. Tests follow a Given/When/Then order over shared
 * instance state. Given methods append integers to CurrentList, WhenCreatePowerSet builds
 * CurrentPowerSet from it, WhenEvaluatePowerSet copies each yielded subset into CurrentResult, and
 * the Then methods assert on CurrentResult. That order is required because CurrentResult stays
 * null until an evaluation step runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass]
    public abstract class PowerSetTestBase : global::MelnoFen.Base.Tests.Test
    {
        /// <summary>
        /// Given methods only append, so two of them in one test join their values into one input
        /// list.
        /// </summary>
        protected readonly List<int> CurrentList = new List<int>();
        protected IPowerSet<int> CurrentPowerSet;
        protected List<List<int>> CurrentResult;
        /// <summary>
        /// Cursor into CurrentResult for ThenNextElementIs and ThenNextElementsAre; each checked
        /// element advances it by one.
        /// </summary>
        protected int NextElementIndex;
        private readonly Random _random = new Random();

        protected abstract IPowerSet<int> CreatePowerSet(IList<int> elements);

        [TestMethod, Description("Prüft, ob eine Potenzmenge erstellt wird.")]
        public void TestCtor()
        {
            GivenLinearList(10);
            WhenCreatePowerSet();
            ThenExistsPowerSet();
        }

        [TestMethod, Description("Prüft, ob eine Potenzmenge erstellt wird.")]
        public void TestPowerSetElementCount()
        {
            GivenLinearList(10);
            GivenPowerSet();
            WhenEvaluatePowerSet();
            ThenExistsElements(Pow(2, 10));
        }

        /// <summary>
        /// Only the first 2000000 of the 2^100 subsets of 0..99 are taken, so this passes only if
        /// the implementation yields subsets lazily; Ignore keeps it out of normal runs.
        /// </summary>
        [TestMethod, Description("Prüft, ob erste Elemente ermittelt werden können, ohne die gesamte Potenzmenge zu bilden."), Timeout(20000), Ignore]
        public void TestPowerSetPerformance1()
        {
            GivenLinearList(100);
            GivenPowerSet();
            WhenEvaluatePowerSet(2000000);
            ThenExistsElements(2000000);
        }

        [TestMethod, Description("Prüft, ob erste Elemente ermittelt werden können, ohne die gesamte Potenzmenge zu bilden."), Timeout(10000), Ignore]
        public void TestPowerSetPerformance2()
        {
            GivenRandomList(10);
            // Rebuilds and fully evaluates the same 10-element set 1000 times, 1024 subsets each,
            // with no assertion; only the timeout can fail it.
            for (var c = 0; c < 1000; c++)
            {
                WhenCreatePowerSet();
                WhenEvaluatePowerSet();
            }
        }

        /// <summary>
        /// Next(1, count) excludes its upper bound, so values lie in 1..count-1. With count 10
        /// there are only 9 possible values for 10 slots, so at least one duplicate is certain.
        /// </summary>
        private void GivenRandomList(int count)
        {
            for (var c = 0; c < count; c++)
                CurrentList.Add(_random.Next(1, count));
        }

        [TestMethod, Description("Prüft, ob die richtigen Elemente gebildet werden.")]
        public void TestPowerSetWithEmptySet()
        {
            GivenList();
            GivenPowerSet();
            WhenEvaluatePowerSet();
            ThenExistsElements(1);
            ThenExistsElement();
        }

        [TestMethod, Description("Prüft, ob die richtigen Elemente gebildet werden.")]
        public void TestPowerSetWithSimpleSet1()
        {
            GivenList(1);
            GivenPowerSet();
            WhenEvaluatePowerSet();
            ThenExistsElements(2);
            ThenExistsElement();
            ThenExistsElement(1);
        }

        [TestMethod, Description("Prüft, ob die richtigen Elemente gebildet werden.")]
        public void TestPowerSetWithSimpleSet123()
        {
            GivenList(1, 2, 3);
            GivenPowerSet();
            WhenEvaluatePowerSet();
            ThenExistsElements(8);
            ThenExistsElement();
            ThenExistsElement(1);
            ThenExistsElement(2);
            ThenExistsElement(3);
            ThenExistsElement(1, 2);
            ThenExistsElement(1, 3);
            ThenExistsElement(2, 3);
            ThenExistsElement(1, 2, 3);
        }

        [TestMethod, Description("Prüft, ob die richtigen Elemente gebildet werden.")]
        public void TestPowerSetWithSimpleSet1234()
        {
            GivenList(1, 2, 3, 4);
            GivenPowerSet();
            WhenEvaluatePowerSet();
            ThenExistsElements(16);
            ThenExistsElement();
            ThenExistsElement(1);
            ThenExistsElement(2);
            ThenExistsElement(3);
            ThenExistsElement(4);
            ThenExistsElement(1, 2);
            ThenExistsElement(1, 3);
            ThenExistsElement(1, 4);
            ThenExistsElement(2, 3);
            ThenExistsElement(2, 4);
            ThenExistsElement(3, 4);
            ThenExistsElement(1, 2, 3);
            ThenExistsElement(1, 2, 4);
            ThenExistsElement(1, 3, 4);
            ThenExistsElement(2, 3, 4);
            ThenExistsElement(1, 2, 3, 4);
        }

        [TestMethod, Description("Prüft, ob die richtigen Elemente gebildet werden.")]
        public void TestPowerSetWithSimpleSetRandom10()
        {
            GivenRandomList(10);
            GivenPowerSet();
            WhenEvaluatePowerSet();
            // The list holds duplicates, yet 1024 subsets are expected, so the implementation must
            // count elements by position rather than by value.
            ThenExistsElements(Pow(2, 10));
        }

        [TestMethod, Description("Prüft, ob die richtigen Elemente gebildet werden.")]
        public void TestPowerSetWithSimpleSetRandom20()
        {
            GivenRandomList(20);
            GivenPowerSet();
            // 2^20 = 1048576 subsets are walked without being stored and without any assertion;
            // the test passes if enumeration finishes.
            WhenIteratePowerSet();
        }

        private void WhenIteratePowerSet()
        {
            foreach (var v in CurrentPowerSet)
                v.ToList();
        }

        protected void GivenLinearList(int count)
        {
            for (var c = 0; c < count; c++)
                CurrentList.Add(c);
        }

        protected void GivenList(params int[] list)
        {
            CurrentList.AddRange(list);
        }

        protected void GivenPowerSet()
        {
            WhenCreatePowerSet();
        }

        /// <summary>
        /// Plain repeated multiplication: Pow(2, 10) multiplies ten times and gives 1024. Only
        /// small exponents are passed here.
        /// </summary>
        private int Pow(int @base, int exponent)
        {
            var result = 1;
            for (var c = 0; c < exponent; c++) result *= @base;
            return result;
        }

        protected void ThenExistsElement(params int[] element)
        {
            // Passes if any collected subset matches per SetEquals; with no arguments it looks for
            // the empty subset.
            Assert.IsTrue(CurrentResult.Any(e => e.SetEquals(element)));
        }

        protected void ThenExistsElements(int count)
        {
            Assert.AreEqual(count, CurrentResult.Count);
        }

        protected void ThenExistsPowerSet()
        {
            Assert.IsNotNull(CurrentPowerSet);
        }

        protected void WhenCreatePowerSet()
        {
            CurrentPowerSet = CreatePowerSet(CurrentList);
        }

        protected void WhenEvaluatePowerSet(int count)
        {
            // Take(count) stops pulling subsets after count, so the rest are never generated. Each
            // subset is copied to a list because it is itself a lazy sequence.
            CurrentResult = CurrentPowerSet.Take(count).Select(e => e.ToList()).ToList();
        }

        protected void WhenEvaluatePowerSet()
        {
            CurrentResult = CurrentPowerSet.Select(e => e.ToList()).ToList();
        }

        protected void ThenNextElementsAre(params int[][] elements)
        {
            // The next elements.Length results are checked as a group, so within that window the
            // expected subsets may appear in any order, unlike ThenNextElementIs, which checks one
            // exact position.
            var actual = CurrentResult.Skip(NextElementIndex).Take(elements.Length).ToList();
            foreach (var element in elements)
            {
                var el = element;
                Assert.IsTrue(actual.Any(e => e.SetEquals(el)));
                NextElementIndex++;
            }
        }

        protected void ThenNextElementIs(params int[] element)
        {
            Assert.IsTrue(CurrentResult[NextElementIndex++].SetEquals(element));
        }
    }
}
