/*
 * Checks that Recent returns the element with the highest Id from a sequence of IIdObject values.
 * Each test registers Id-only mocks under string keys and passes all registered objects to Recent.
 * It then asserts the result is the one stored under the expected key.
 */
namespace BellaZo.MelnoFen.Lib.Tests.Extensions {
    using System;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using Moq;
    using global::MelnoFen.Base.Tests;

    /// <summary>
    /// Test class of the <see cref="IIdObject"/> interface
    /// </summary>
    [TestClass]
    public class IEnumerableIIdObjectTest : Test {

        [TestMethod]
        public void TestRecentSimple() {
            // Arrange
            GivenIIdObject("a", 1);
            GivenIIdObject("b", 2);
            GivenIIdObject("c", 3);
            GivenIIdObject("d", 4);

            // Act
            WhenGet<IIdObject>(GetAll<IIdObject>().Recent());

            // Assert
            ThenGotBack<IIdObject>("d");
        }

        [TestMethod]
        public void TestRecentUnordered() {
            // Arrange
            GivenIIdObject("a", 1);
            // Ids 1, 4, 9, 2 are added out of order, and the expected result is "c" with Id 9, not
            // the last-added "d".
            GivenIIdObject("b", 4);
            GivenIIdObject("c", 9);
            GivenIIdObject("d", 2);

            // Act
            WhenGet<IIdObject>(GetAll<IIdObject>().Recent());

            // Assert
            ThenGotBack<IIdObject>("c");
        }

        /// <summary>
        /// Only the Id getter is configured, so Recent's result in these tests can depend on Id
        /// alone.
        /// </summary>
        private void GivenIIdObject(String tid, Int32 id) {
            Mock<IIdObject> mock = new Mock<IIdObject>();
            mock.SetupGet(o => o.Id).Returns(id);
            Given<IIdObject>(tid, mock.Object);
        }
    }
}
