/*
 * Runs the shared PowerSetTestBase cases against PowerSet<int> and adds a check that a null
 * element source throws ArgumentNullException.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass()]
    [DeploymentItem("ptLib.dll")]
    public class PowerSetTest
        : PowerSetTestBase
    {
        protected override IPowerSet<int> CreatePowerSet(IList<int> elements)
        {
            // The list handed in is copied with ToList before construction.
            return new PowerSet<int>(elements.ToList());
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestPowerSetWithoutElements()
        {
            WhenCreatePowerSetWithoutElements();
        }

        private void WhenCreatePowerSetWithoutElements()
        {
            // The cast fixes which constructor overload the null argument binds to.
            Given(new PowerSet<int>((IEnumerable<int>)null));
        }
    }
}
