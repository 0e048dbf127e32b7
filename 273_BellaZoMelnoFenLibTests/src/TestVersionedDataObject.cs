/*
 * Test class holding one empty test method, which passes because it makes no assertions.
 */
namespace BellaZo.MelnoFen.Lib.Tests {
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    [TestClass]
    public class TestVersionedDataObject {
        public TestContext TestContext { get; set; }

        [TestMethod]
        public void TestMethod1() {
        }
    }
}
