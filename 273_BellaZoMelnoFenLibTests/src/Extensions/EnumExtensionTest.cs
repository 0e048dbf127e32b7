/*
 * Checks ToDisplayName on an enum value. It should return the Display attribute name resolved
 * through a resource type, or fall back to the value's own name when there is no attribute.
 */
namespace BellaZo.MelnoFen.Lib.Tests.Extensions {
    using System;
    using System.ComponentModel.DataAnnotations;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using BellaZo.MelnoFen.Lib.Tests.Properties;

    [TestClass]
    public class EnumExtensionTest {

        private enum TestEnum {
            /// <summary>
            /// With ResourceType set, Name acts as a resource key, so the expected result is
            /// Resources.Test1 rather than the literal text.
            /// </summary>
            [Display(Name = "Test1", ResourceType = typeof(Resources))]
            Value1,
            /// <summary>
            /// Has no Display attribute, so the test expects the plain ToString result "Value2".
            /// </summary>
            Value2
        }

        [TestMethod]
        public void TestToDisplayWithDisplayAttribute() {
            // Arrange 1
            TestEnum testEnum = TestEnum.Value1;

            // Act
            String name = testEnum.ToDisplayName();

            // Assert
            Assert.AreEqual(Resources.Test1, name);
        }

        [TestMethod]
        public void TestToDisplayWithoutDisplayAttribute() {
            // Arrange 1
            TestEnum testEnum = TestEnum.Value2;

            // Act
            String name = testEnum.ToDisplayName();

            // Assert
            Assert.AreEqual(TestEnum.Value2.ToString(), name);
        }
    }
}
