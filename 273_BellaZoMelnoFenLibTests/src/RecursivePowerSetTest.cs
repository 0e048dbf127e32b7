/*
 * Runs every test of PowerSetTestBase against RecursivePowerSet by returning it from the factory
 * hook.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass]
    public class RecursivePowerSetTest : PowerSetTestBase
    {
        protected override IPowerSet<int> CreatePowerSet(IList<int> elements)
        {
            return new RecursivePowerSet<int>(elements);
        }
    }
}
