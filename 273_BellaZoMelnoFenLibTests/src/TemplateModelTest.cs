namespace BellaZo.MelnoFen.Lib.Tests {
    using System;
    using System.ComponentModel;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using global::MelnoFen.Base.Tests;

    /// <summary>
    /// Test class of the <see cref="TemplateModel"/> class.
    /// </summary>
    [TestClass]
    public class TemplateModelTest : Test<TestTemplateModel> {
        #region Methods

        #region UpdateEndUpdate

        /// <summary>
        /// Test the <see cref="TemplateModel.BeginUpdate" /> and <see cref="TemplateModel.EndUpdate" /> methods.
        /// </summary>
        [TestMethod]
        public void TestBeginUpdateEndUpdate() {
            // Arrange

            // Act 1
            GivenNew<TestTemplateModel>();

            // Assert 1
            ThenIsFalse(t => t.Updating);

            // Act 2
            When(t => t.BeginUpdate());

            // Assert 2
            ThenIsTrue(t => t.Updating);

            // Act 3
            When(t => t.EndUpdate());

            // Assert 3
            ThenIsFalse(t => t.Updating);
        }

        /// <summary>
        /// Test the <see cref="TemplateModel.BeginUpdate" /> twice.
        /// </summary>
        [TestMethod]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestBeginUpdateTwice() {
            // Arrange

            // Act 1
            GivenNew<TestTemplateModel>();

            // Act 2
            When(t => t.BeginUpdate());

            // Act 3
            When(t => t.BeginUpdate());
        }

        #endregion UpdateEndUpdate

        #region Ctor

        /// <summary>
        /// Test the <see cref="TemplateModel" />.ctor
        /// </summary>
        [TestMethod]
        public void TestCtor() {
            // Act
            GivenNew<TestTemplateModel>();

            // Assert
            ThenExists<TestTemplateModel>();
        }

        #endregion Ctor

        #region PropertyChanged

        /// <summary>
        /// Test the <see cref="TemplateModel.PropertyChanged" /> event.
        /// </summary>
        [TestMethod]
        public void TestPropertyChangedWithFunction() {
            // Arrange
            GivenNew<TestTemplateModel>();
            // The Boolean flag starts false so the handler below is the only thing that can make
            // ThenIsTrue pass.
            Given<Boolean>(false);

            // Arrange 2
            Get<TestTemplateModel>().PropertyChanged += (object sender, PropertyChangedEventArgs args) => Given(args.PropertyName == "Property1");

            // Act
            When((TestTemplateModel m) => m.Property1 = "BellaZo");

            // Assert
            ThenIsTrue();
        }

        #endregion PropertyChanged

        #region Properties

        #region Get / Set

        /// <summary>
        /// Test the <see cref="TemplateModel.Property" /> property get with the default value.
        /// </summary>
        [TestMethod]
        public void TestPropertyGetDefault() {
            // Arrange - Act
            GivenNew<TestTemplateModel>();

            // Assert
            ThenEquals((m) => m.Property2, (String)null);
        }

        /// <summary>
        /// Test the <see cref="TemplateModel.Property" /> property get with changed value.
        /// </summary>
        [TestMethod]
        public void TestPropertyResetNull() {
            // Arrange
            GivenNew<TestTemplateModel>();

            // Act
            When((m) => m.Property2 = "BellaZo");
            // Setting a value first and then null shows the setter clears a stored value rather
            // than ignoring null.
            When((m) => m.Property2 = null);

            // Assert
            ThenEquals((m) => m.Property2, (String)null);
        }
        #endregion Get / Set

        #region Change

        /// <summary>
        /// Test the <see cref="TemplateModel.Property" /> property changed.
        /// </summary>
        [TestMethod]
        public void TestPropertySetChange() {
            // Arrange 1
            GivenNew<TestTemplateModel>();

            // Act 1
            When((m) => m.Property2 = "BellaZo");

            // Arrange 2
            Given<Boolean>(false);
            // The handler is attached only after the first set, so the flag reflects the second
            // assignment alone.
            Get<TestTemplateModel>().PropertyChanged += (object sender, PropertyChangedEventArgs args) => Given(args.PropertyName == "Property2");

            // Act 2
            When((m) => m.Property2 = "BellaZo Software Ltd.");

            // Assert
            ThenIsTrue();
        }

        /// <summary>
        /// Test the <see cref="TemplateModel.Property" /> property changed.
        /// Hier is van int een boxed maat gemaakt.
        /// </summary>
        [TestMethod]
        public void TestPropertySetChangeBoxed() {
            // Arrange 1
            GivenNew<TestTemplateModel>();

            // Act 1
            When((m) => m.Property3 = 42);

            // Arrange 2
            Given<Boolean>(false);
            // Property3 is boxed, so this checks that a different value (42 to 47) is still seen
            // as a change by value, not by reference.
            Get<TestTemplateModel>().PropertyChanged += (object sender, PropertyChangedEventArgs args) => Given(args.PropertyName == "Property3");

            // Act 2
            When((m) => m.Property3 = 47);

            // Assert
            ThenIsTrue();
        }

        /// <summary>
        /// Test the <see cref="TemplateModel.Property" /> set and get.
        /// </summary>
        [TestMethod]
        public void TestPropertySetGet() {
            // Arrange - Act
            GivenNew<TestTemplateModel>();
            // Setting and reading back the same string shows the value is stored as given.
            When((m) => m.Property2 = "BellaZo");

            // Assert
            ThenEquals((m) => m.Property2, "BellaZo");
        }

        /// <summary>
        /// Test the <see cref="TemplateModel.Property" /> property set and get with null.
        /// </summary>
        [TestMethod]
        public void TestPropertySetGetNull() {
            // Arrange - Act
            GivenNew<TestTemplateModel>();
            // Assigning null to a property that is already null must not throw.
            When((m) => m.Property2 = null);

            // Assert
            ThenEquals((m) => m.Property2, (String)null);
        }
        #endregion Change

        #region NoChange

        /// <summary>
        /// Test the <see cref="TemplateModel.Property" /> property setted with no change.
        /// </summary>
        [TestMethod]
        public void TestPropertySetNoChange() {
            // Arrange 1
            GivenNew<TestTemplateModel>();

            // Act 1
            When((m) => m.Property2 = "BellaZo");

            // Arrange 2
            Given<Boolean>(false);
            // Assigning the same string again must not raise PropertyChanged; the flag stays
            // false.
            Get<TestTemplateModel>().PropertyChanged += (object sender, PropertyChangedEventArgs args) => Given(args.PropertyName == "Property2");

            // Act 2
            When((m) => m.Property2 = "BellaZo");

            // Assert
            ThenIsFalse();
        }

        /// <summary>
        /// Test the <see cref="TemplateModel.Property" /> property setted with no change.
        /// Hier is van int een boxed maat gemaakt.
        /// </summary>
        [TestMethod]
        public void TestPropertySetNoChangeBoxed() {
            // Arrange 1
            GivenNew<TestTemplateModel>();

            // Act 1
            When((m) => m.Property3 = 42);

            // Arrange 2
            Given<Boolean>(false);
            // Assigning an equal boxed value (42 again) must not raise PropertyChanged, so the
            // comparison is by value and a new box does not count as a change.
            Get<TestTemplateModel>().PropertyChanged += (object sender, PropertyChangedEventArgs args) => Given(args.PropertyName == "Property3");

            // Act 2
            When((m) => m.Property3 = 42);

            // Assert
            ThenIsFalse();
        }

        /// <summary>
        /// Test the <see cref="TemplateModel.Property" /> property setted with a changed bool value.
        /// </summary>
        [TestMethod]
        public void TestPropertySetBool() {
            // Arrange 1
            GivenNew<TestTemplateModel>();

            // Act 1
            When((m) => m.Property4 = true);

            // Arrange 2
            Given<Boolean>(false);
            // A bool going from true to false must still raise the event; false is the default and
            // must not be mistaken for no change.
            Get<TestTemplateModel>().PropertyChanged += (object sender, PropertyChangedEventArgs args) => Given(args.PropertyName == "Property4");

            // Act 2
            When((m) => m.Property4 = false);

            // Assert
            ThenIsTrue();
        }
        #endregion NoChange

        #endregion Properties

        #endregion Methods
    }
}
