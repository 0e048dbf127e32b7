/*
 * Checks the argument rules of the ColumnDefinition constructor. It must accept each of the three
 * HorizontalAlignment values. It must throw ArgumentNullException when the supplier, column name,
 * caption or type is null. Each test builds its own unconfigured IColumnSupplier mock, so no test
 * depends on another's state.
 */
namespace BellaZo.MelnoFen.TableLib.Tests {

    using System;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using Moq;
    using BellaZo.MelnoFen.Lib;

    [TestClass]
    public class ColumnDefinitionTest {

        public TestContext TestContext { get; set; }

        [TestMethod]
        public void CtorAlignment() {
            // No assertion follows, so the test passes as long as none of the three constructions
            // throws.
            new ColumnDefinition(new Mock<IColumnSupplier>().Object, "columnName", "columnCaption", typeof(Object), HorizontalAlignment.Left);
            new ColumnDefinition(new Mock<IColumnSupplier>().Object, "columnName", "columnCaption", typeof(Object), HorizontalAlignment.Center);
            new ColumnDefinition(new Mock<IColumnSupplier>().Object, "columnName", "columnCaption", typeof(Object), HorizontalAlignment.Right);
        }

        /// <summary>
        /// Each null-argument test sets exactly one argument to null, so the expected exception can
        /// only come from that argument's check.
        /// </summary>
        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void CtorWithoutColumnCaption() {
            new ColumnDefinition(new Mock<IColumnSupplier>().Object, "columnName", null, typeof(Object), HorizontalAlignment.Left);
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void CtorWithoutColumnName() {
            new ColumnDefinition(new Mock<IColumnSupplier>().Object, null, "columnCaption", typeof(Object), HorizontalAlignment.Left);
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void CtorWithoutSupplier() {
            new ColumnDefinition(null, "columnName", "columnCaption", typeof(Object), HorizontalAlignment.Left);
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void CtorWithoutType() {
            new ColumnDefinition(new Mock<IColumnSupplier>().Object, "columnName", "columnCaption", null, HorizontalAlignment.Left);
        }
    }
}
