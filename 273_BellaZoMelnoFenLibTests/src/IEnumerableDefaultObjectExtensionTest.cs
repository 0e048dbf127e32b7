/*
 * Verifies the IEnumerable extensions for IDefaultObject. Default picks the element flagged as
 * default, HasDefault reports whether any element is flagged, and OrderByDefault moves flagged
 * elements to the front. Each element is a Moq mock whose IsDefault getter returns a fixed flag
 * and is given under a string id. GetAll gathers those objects, and ThenHaveSequence compares a
 * result against the ids in the expected order.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MelnoFen.Base.Tests;
using Moq;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass]
    public class IEnumerableDefaultObjectExtensionTest : Test<IDefaultObject>
    {
        [TestMethod]
        public void TestDefaultSimple()
        {
            GivenDefaultObject("1", false);
            GivenDefaultObject("2", false);
            GivenDefaultObject("3", true);
            GivenDefaultObject("4", false);
            // Only object 3 is flagged, so Default must return that same mock instance.
            WhenGet(GetAll<IDefaultObject>().Default());
            ThenEquals<IDefaultObject>("3");
        }

        [TestMethod]
        public void TestHasDefaultEmpty()
        {
            // No objects are given here, so the sequence is empty and has no default.
            WhenGet(GetAll<IDefaultObject>().HasDefault());
            ThenIsFalse();
        }

        [TestMethod]
        public void TestHasDefaultSimpleFalse()
        {
            GivenDefaultObject("1", false);
            GivenDefaultObject("2", false);
            GivenDefaultObject("3", false);
            GivenDefaultObject("4", false);
            WhenGet(GetAll<IDefaultObject>().HasDefault());
            ThenIsFalse();
        }

        [TestMethod]
        public void TestHasDefaultSimpleTrue()
        {
            GivenDefaultObject("1", false);
            GivenDefaultObject("2", false);
            GivenDefaultObject("3", true);
            GivenDefaultObject("4", false);
            WhenGet(GetAll<IDefaultObject>().HasDefault());
            ThenIsTrue();
        }

        [TestMethod]
        public void TestOrderByDefaultNone()
        {
            GivenDefaultObject("1", false);
            GivenDefaultObject("2", false);
            GivenDefaultObject("3", false);
            GivenDefaultObject("4", false);
            WhenGet(GetAll<IDefaultObject>().OrderByDefault());
            ThenHaveSequence("1", "2", "3", "4");
        }

        [TestMethod]
        public void TestOrderByDefaultSimple()
        {
            GivenDefaultObject("1", true);
            GivenDefaultObject("2", false);
            GivenDefaultObject("3", false);
            GivenDefaultObject("4", false);
            WhenGet(GetAll<IDefaultObject>().OrderByDefault());
            // The default already comes first, so ordering leaves the input order unchanged.
            ThenHaveSequence("1", "2", "3", "4");
        }

        [TestMethod]
        public void TestOrderByDefaultSingle()
        {
            GivenDefaultObject("1", false);
            GivenDefaultObject("2", false);
            GivenDefaultObject("3", true);
            GivenDefaultObject("4", false);
            WhenGet(GetAll<IDefaultObject>().OrderByDefault());
            // The single default moves to the front, and the others keep their original relative
            // order of 1, 2, 4.
            ThenHaveSequence("3", "1", "2", "4");
        }

        [TestMethod]
        public void TestOrderByDefaultTwo()
        {
            GivenDefaultObject("1", false);
            GivenDefaultObject("2", true);
            GivenDefaultObject("3", true);
            GivenDefaultObject("4", false);
            WhenGet(GetAll<IDefaultObject>().OrderByDefault());
            // The two defaults keep their mutual order of 2 before 3 and come ahead of the
            // non-defaults, which stay in the order 1, 4. This pins down that the ordering is
            // stable.
            ThenHaveSequence("2", "3", "1", "4");
        }

        private void GivenDefaultObject(string tid, bool isDefault)
        {
            // Only IsDefault is set up, so any other member of the mock keeps Moq's default
            // behavior.
            Mock<IDefaultObject> defaultObject = new Mock<IDefaultObject>();
            defaultObject.SetupGet(o => o.IsDefault).Returns(isDefault);
            Given(tid, defaultObject.Object);
        }

        private void ThenHaveSequence(params string[] tids)
        {
            // SequenceEqual is order-sensitive, so every element is checked for both membership
            // and position against the ids.
            ThenIsTrue(Get<IEnumerable<IDefaultObject>>().SequenceEqual(GetMultiple<IDefaultObject>(tids)));
        }
    }
}
