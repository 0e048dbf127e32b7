/*
 * Checks the combo box's single and bulk add, remove, clear, copy and selection behavior, and that
 * setting Selected raises Changed. Each test runs a Given/When/Then chain over three shared
 * fields: the combo box under test, a mirror list of every entry the test added, and a counter of
 * Changed events. Entries are Moq mocks that carry only a Number and a Name. Later steps look
 * entries up in the mirror list by that pair, so the Then steps compare against the same instances
 * that were handed to the combo box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;
using MelnoFen.Base.Tests;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass()]
    public class ComboBoxVisibleUniqueObjectExtendedTest : Test
    {
        /// <summary>
        /// Holds every entry added through the helpers, in insertion order. Removal and clearing
        /// leave it untouched, so lookups still find entries the combo box has dropped.
        /// </summary>
        private readonly List<INumberNameDescriptionObject> _comboBoxEntries = new List<INumberNameDescriptionObject>();
        /// <summary>
        /// Incremented by the handler from GivenListenerForChangedEvent and compared with the
        /// expected count at the end of a test.
        /// </summary>
        private int _changeEventWasRaised;
        private ComboBoxVisibleUniqueObjectExtended _comboBox;

        [TestInitialize]
        public void Initialize()
        {
            // Resetting the combo box to null lets GivenComboBox assert that it runs only once per
            // test. A second call in the same test fails that assertion.
            _comboBox = null;
            _comboBoxEntries.Clear();
            _changeEventWasRaised = 0;
        }

        [TestMethod()]
        public void TestAddMany()
        {
            GivenComboBox();
            WhenAddingManyEntriesToComboBox(
                "Nummer1",
                "Name1",
                "Nummer2",
                "Name2",
                "Nummer3",
                "Name3");
            ThenComboBoxShouldContainEntry("Nummer1", "Name1");
            ThenComboBoxShouldContainEntry("Nummer2", "Name2");
            ThenComboBoxShouldContainEntry("Nummer3", "Name3");
        }

        [TestMethod()]
        public void TestClear()
        {
            GivenComboBox();
            GivenComboBoxEntry("Nummer1", "Name1");
            GivenComboBoxEntry("Nummer2", "Name2");
            GivenComboBoxEntry("Nummer3", "Name3");
            WhenClearingComboBox();
            ThenComboBoxShouldBeEmpty();
        }

        [TestMethod()]
        public void TestComboBoxContainsAddedEntry()
        {
            GivenComboBox();
            GivenComboBoxEntry("Nummer", "Name");
            ThenComboBoxShouldContainEntry("Nummer", "Name");
        }

        [TestMethod()]
        public void TestConstructor()
        {
            GivenComboBox();
            Assert.IsNotNull(_comboBox);
        }

        [TestMethod()]
        public void TestCopyValues()
        {
            GivenComboBox();
            WhenAddingManyRandomEntriesToComboBox(1000);
            ThenCopiedValuesFromComboBoxShouldEqualAddedEntries();
        }

        [TestMethod()]
        public void TestManySelectsRaiseManyChangedEvents()
        {
            GivenComboBox();
            GivenComboBoxEntry("Nummer1", "Name1");
            GivenComboBoxEntry("Nummer2", "Name2");
            GivenComboBoxEntry("Nummer3", "Name3");
            GivenListenerForChangedEvent();
            WhenSelectingComboBoxEntry("Nummer2", "Name2");
            WhenSelectingComboBoxEntry("Nummer3", "Name3");
            WhenSelectingComboBoxEntry("Nummer1", "Name1");
            // With a single argument, the overload that takes the entry itself is chosen, so null
            // clears the selection. The three distinct picks plus this one give the four expected
            // events.
            WhenSelectingComboBoxEntry(null);
            ThenChangedEventShouldHaveBeenRaised(4);
        }

        [TestMethod]
        public void TestSelectRaisesChangeEventWhenEntryHasEmptyNumber()
        {
            GivenComboBox();
            // An empty string as Number must still produce a Changed event when the entry is
            // selected.
            GivenComboBoxEntry(string.Empty, "Name");
            GivenListenerForChangedEvent();
            WhenSelectingComboBoxEntry(string.Empty, "Name");
            ThenChangedEventShouldHaveBeenRaised(1);
        }

        [TestMethod()]
        public void TestRemove()
        {
            GivenComboBox();
            GivenComboBoxEntry("Nummer1", "Name1");
            GivenComboBoxEntry("Nummer2", "Name2");
            GivenComboBoxEntry("Nummer3", "Name3");
            // The middle entry is removed, so the checks below confirm that its neighbours on both
            // sides survive.
            WhenRemovingEntryFromCombox("Nummer2", "Name2");
            ThenComboBoxShouldContainEntry("Nummer1", "Name1");
            ThenComboBoxShouldContainEntry("Nummer3", "Name3");
            ThenComboBoxShouldNotContainEntry("Nummer2", "Name2");
        }

        [TestMethod()]
        public void TestSelected()
        {
            GivenComboBox();
            GivenComboBoxEntry("Nummer1", "Name1");
            GivenComboBoxEntry("Nummer2", "Name2");
            GivenComboBoxEntry("Nummer3", "Name3");
            WhenSelectingComboBoxEntry("Nummer2", "Name2");
            ThenComboBoxShouldHaveSelectedEntry("Nummer2", "Name2");
        }

        [TestMethod()]
        public void TestSelectRaisesChangedEvent()
        {
            GivenComboBox();
            GivenComboBoxEntry("Nummer1", "Name1");
            GivenComboBoxEntry("Nummer2", "Name2");
            GivenComboBoxEntry("Nummer3", "Name3");
            GivenListenerForChangedEvent();
            WhenSelectingComboBoxEntry("Nummer2", "Name2");
            ThenChangedEventShouldHaveBeenRaised(1);
        }

        private void AddObjectToComboBox(string number, string name)
        {
            var comboBoxVisibleUniqueObject = CreateObject(number, name);
            _comboBoxEntries.Add(comboBoxVisibleUniqueObject);
            _comboBox.Add(comboBoxVisibleUniqueObject);
        }

        private INumberNameDescriptionObject CreateRandomVisibleUniqueObject()
        {
            // Two fresh GUID strings give each random entry its own number and name.
            string number = Guid.NewGuid().ToString();
            string name = Guid.NewGuid().ToString();
            return CreateObject(number, name);
        }

        private INumberNameDescriptionObject CreateObject(string number, string name)
        {
            // Mocks IUserDeletableObject and adds INumberNameDescriptionObject to the same mock.
            // Only Number and Name are set up, so other members keep Moq's defaults. Each call
            // creates a distinct instance, even for an equal number and name.
            var mock = new Mock<IUserDeletableObject>().As<INumberNameDescriptionObject>();
            mock.SetupGet(m => m.Number).Returns(number);
            mock.SetupGet(m => m.Name).Returns(name);
            return mock.Object;
        }

        private List<INumberNameDescriptionObject> CreateVisibleUniqueObjects(string[] numbersAndNames)
        {
            // The input is a flat list of alternating number and name, so it must be non-empty and
            // of even length. Six strings Nummer1, Name1, …, Nummer3, Name3 become three objects.
            Assert.IsFalse(numbersAndNames.Length == 0);
            Assert.IsTrue(numbersAndNames.Length % 2 == 0);
            var comboBoxVisibleUniqueObjects = new List<INumberNameDescriptionObject>();
            for (int i = 0; i < numbersAndNames.Length; i += 2)
            {
                string number = numbersAndNames[i];
                string name = numbersAndNames[i + 1];
                var comboBoxVisibleUniqueObject = CreateObject(number, name);
                comboBoxVisibleUniqueObjects.Add(comboBoxVisibleUniqueObject);
            }

            return comboBoxVisibleUniqueObjects;
        }

        private INumberNameDescriptionObject FindComboBoxEntry(string number, string name)
        {
            // Single throws when no entry or more than one entry matches. A test must therefore
            // not add two entries with the same number and name.
            return _comboBoxEntries.Single(e => e.Number == number && e.Name == name);
        }

        private void GivenComboBox()
        {
            Assert.IsNull(_comboBox);
            _comboBox = new ComboBoxVisibleUniqueObjectExtended();
        }

        private void GivenComboBoxEntry(string number, string name)
        {
            Assert.IsNotNull(_comboBox);
            AddObjectToComboBox(number, name);
        }

        private void GivenListenerForChangedEvent()
        {
            Assert.IsNotNull(_comboBox);
            // The handler is registered after the Given entries are added, so only Changed events
            // raised by later steps are counted.
            _comboBox.Changed += (sender, args) =>
            {
                _changeEventWasRaised++;
            };
        }

        private void ThenChangedEventShouldHaveBeenRaised(int times)
        {
            Assert.AreEqual(times, _changeEventWasRaised);
        }

        private void ThenComboBoxShouldBeEmpty()
        {
            Assert.IsNotNull(_comboBox);
            // CopyValues is given an empty list. A count of zero on its result means the combo box
            // holds no entries.
            Assert.AreEqual(_comboBox.CopyValues(new List<INumberNameDescriptionObject>()).Count, 0);
        }

        private void ThenComboBoxShouldContainEntry(string number, string name)
        {
            Assert.IsNotNull(_comboBox);
            var entry = FindComboBoxEntry(number, name);
            Assert.IsTrue(_comboBox.Contains(entry));
        }

        private void ThenComboBoxShouldHaveSelectedEntry(string number, string name)
        {
            Assert.IsNotNull(_comboBox);
            var expectedEntry = FindComboBoxEntry(number, name);
            var entry = _comboBox.Selected;
            // AreSame requires the exact mock instance that was added, not merely one with an
            // equal Number and Name.
            Assert.AreSame(expectedEntry, entry);
        }

        private void ThenComboBoxShouldNotContainEntry(string number, string name)
        {
            Assert.IsNotNull(_comboBox);
            var entry = FindComboBoxEntry(number, name);
            Assert.IsFalse(_comboBox.Contains(entry));
        }

        private void ThenCopiedValuesFromComboBoxShouldEqualAddedEntries()
        {
            Assert.IsNotNull(_comboBox);
            // SequenceEqual also checks order, so the combo box must return its entries in the
            // order they were added.
            Assert.IsTrue(_comboBox.CopyValues(new List<INumberNameDescriptionObject>()).SequenceEqual(_comboBoxEntries));
        }

        private void WhenAddingManyEntriesToComboBox(params string[] numbersAndNames)
        {
            var comboBoxVisibleUniqueObjects = CreateVisibleUniqueObjects(numbersAndNames);
            Assert.IsNotNull(_comboBox);
            _comboBoxEntries.AddRange(comboBoxVisibleUniqueObjects);
            // Uses the Add overload that takes the whole list at once, after the same objects were
            // appended to the mirror list.
            _comboBox.Add(comboBoxVisibleUniqueObjects);
        }

        private void WhenAddingManyRandomEntriesToComboBox(int numberOfEntries)
        {
            Assert.IsNotNull(_comboBox);
            for (int i = 0; i < numberOfEntries; i++)
            {
                var comboBoxVisibleUniqueObject = CreateRandomVisibleUniqueObject();
                _comboBoxEntries.Add(comboBoxVisibleUniqueObject);
                _comboBox.Add(comboBoxVisibleUniqueObject);
            }
        }

        private void WhenClearingComboBox()
        {
            Assert.IsNotNull(_comboBox);
            _comboBox.Clear();
        }

        private void WhenRemovingEntryFromCombox(string number, string name)
        {
            Assert.IsNotNull(_comboBox);
            var entry = FindComboBoxEntry(number, name);
            // Only the combo box loses the entry. The mirror list keeps it, which is how
            // ThenComboBoxShouldNotContainEntry can still look it up afterward.
            _comboBox.Remove(entry);
        }

        private void WhenSelectingComboBoxEntry(string number, string name)
        {
            var entry = FindComboBoxEntry(number, name);
            WhenSelectingComboBoxEntry(entry);
        }

        private void WhenSelectingComboBoxEntry(INumberNameDescriptionObject entry)
        {
            Assert.IsNotNull(_comboBox);
            _comboBox.Selected = entry;
        }
    }
}
