/*
 * Tests for Context, a typed object store that also turns IContextExtension objects into items on
 * an assigned ToolStrip and passes on their events. Each test sets up values with Given, acts
 * through a When helper and checks through a Then helper; the helpers read those values back with
 * Get and GetAll. Each extension is a Moq mock, and both the mock and its object are kept. Later
 * steps can then change a property setup and raise Changed or Demand on the same object the
 * Context holds. The event counters are fields, reset by the listener helper before it subscribes.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using MelnoFen.Base;
using MelnoFen.Base.Tests;

namespace BellaZo.MelnoFen.Lib.Tests {
	[TestClass()]
	public class ContextTest: Test {
		/// <summary>
		/// Counts Changed events; ThenChangeEventOccurred needs at least one.
		/// </summary>
		private int _changeCount;
		/// <summary>
		/// Last Demand argument received; reset to null first so a value left from earlier cannot
		/// satisfy the check.
		/// </summary>
		private object _demanded;
		private int _executedCount;
		/// <summary>
		/// Counts ToolStripSet events, which are subscribed on the Context type itself rather than
		/// on one instance.
		/// </summary>
		private int _toolStripSet;

		private void Context_ToolStripSet(object sender, EventArgs e) {
			_toolStripSet++;
		}

		[TestMethod()]
		public void TestAdd() {
			Given(new Context());
			Given(new Guid());
			// Goes through the object overload of Add, unlike TestAddGeneric, which calls Add with
			// the element type inferred.
			WhenAddingToContextAsObject<Guid>();
			ThenContextGetContains<Guid>();
		}

		[TestMethod()]
		public void TestAddExtension() {
			Given(new Context());
			GivenExtension(ContextFunctionCategory.Report);
			WhenAddingExtensions();
		}

		[TestMethod()]
		public void TestAddExtensionFillsToolStrip() {
			Given(new Context());
			// The cast gives the strip the static type ToolStrip, which is the type the When and
			// Then helpers pass to Get.
			Given(new ContextMenuStrip() as ToolStrip);
			GivenExtension(ContextFunctionCategory.Report);
			WhenSettingContextToolStrip();
			WhenAddingExtensions();
			// One Report extension should produce exactly one menu item on the strip.
			ThenToolStripItemsCount(1);
		}

		[TestMethod()]
		public void TestAddGeneric() {
			Given(new Context());
			Given(new Guid());
			WhenAddingEachToContext<Guid>();
			ThenContextGetContains<Guid>();
		}

		[TestMethod()]
		public void TestAddGenericMultiple() {
			Given(new Context());
			Given(new Guid());
			Given(new Guid());
			// Two new Guid() values are both Guid.Empty, so the check compares sets holding one
			// distinct value.
			WhenAddingEachToContext<Guid>();
			ThenContextExactlyContainsAll<Guid>();
		}

		[TestMethod()]
		[ExpectedException(typeof(ArgumentNullException))]
		public void TestAddGenericNull() {
			new Context().Add<string>(null);
		}

		[TestMethod()]
		public void TestAddingObjectIncrementsCount() {
			Given(new Context());
			Given("Test");
			WhenAddingEachToContext<string>();
			ThenContextCountIs(1);
		}

		[TestMethod()]
		public void TestAddMultiple() {
			Given(new Context());
			Given(new Guid());
			Given(new Guid());
			WhenAddingToContextAsObject<Guid>();
			ThenContextExactlyContainsAll<Guid>();
		}

		[TestMethod()]
		[ExpectedException(typeof(ArgumentNullException))]
		public void TestAddNull() {
			new Context().Add(null);
		}

		[TestMethod()]
		public void TestAddRange() {
			Given(new Context());
			Given("Test1");
			Given("Test2");
			WhenAddRangeToContext<string>();
			ThenContextExactlyContainsAll<string>();
		}

		[TestMethod()]
		[ExpectedException(typeof(ArgumentNullException))]
		public void TestAddRangeNull() {
			Given(new Context());
			Get<Context>().AddRange<string>((IEnumerable<string>) null);
		}

		[TestMethod()]
		[ExpectedException(typeof(ArgumentException))]
		public void TestAddRangeWithNull() {
			Given(new Context());
			// A null element gives ArgumentException, while a null sequence (TestAddRangeNull)
			// gives ArgumentNullException.
			Get<Context>().AddRange(new string[] { "Test", null } as IEnumerable<string>);
		}

		[TestMethod()]
		[ExpectedException(typeof(InvalidOperationException))]
		public void TestBeginUpdateEndUpdateMixed() {
			Given(new Context());
			Assert.IsFalse(Get<Context>().Updating);
			// Each BeginUpdate result is stored under its name so the matching EndUpdate can hand
			// the same value back.
			WhenBeginUpdate("upd1");
			WhenBeginUpdate("upd2");
			WhenBeginUpdate("upd3");
			Assert.IsTrue(Get<Context>().Updating);
			WhenEndUpdate("upd3");
			// Ending upd1 before upd2 leaves the nesting order, and the test expects
			// InvalidOperationException somewhere in this sequence.
			WhenEndUpdate("upd1");
			WhenEndUpdate("upd2");
			Assert.IsFalse(Get<Context>().Updating);
		}

		[TestMethod()]
		public void TestBeginUpdateEndUpdateRecursive() {
			Given(new Context());
			Assert.IsFalse(Get<Context>().Updating);
			WhenBeginUpdate("upd1");
			WhenBeginUpdate("upd2");
			WhenBeginUpdate("upd3");
			Assert.IsTrue(Get<Context>().Updating);
			// Ending in reverse order of beginning; Updating must stay true until the outermost
			// level, upd1, ends.
			WhenEndUpdate("upd3");
			WhenEndUpdate("upd2");
			WhenEndUpdate("upd1");
			Assert.IsFalse(Get<Context>().Updating);
		}

		[TestMethod()]
		public void TestBeginUpdateEndUpdateSimple() {
			Given(new Context());
			Assert.IsFalse(Get<Context>().Updating);
			WhenBeginUpdate("upd");
			Assert.IsTrue(Get<Context>().Updating);
			WhenEndUpdate("upd");
			Assert.IsFalse(Get<Context>().Updating);
		}

		[TestMethod()]
		public void TestChangeExtensionEnabled() {
			Given(new Context());
			Given(new ContextMenuStrip() as ToolStrip);
			GivenExtension(ContextFunctionCategory.Create);
			WhenSettingContextToolStrip();
			WhenAddingExtensions();
			// Re-sets Enabled to false on the mock and raises Changed, so the Context must refresh
			// its items from the extension.
			WhenDisableExtensions();
			ThenAllMenuItemsAreDisabled();
		}

		[TestMethod()]
		public void TestChangingCategoryChangesMenuItemsDisplayed() {
			Given(new Context());
			Given(new ContextMenuStrip() as ToolStrip);
			GivenExtension(ContextFunctionCategory.Navigation);
			GivenExtension(ContextFunctionCategory.Filter);
			GivenExtension(ContextFunctionCategory.Report);
			Given(ContextFunctionCategory.Filter);
			WhenSettingContextToolStrip();
			WhenAddingExtensions();
			// Three extensions (Navigation, Filter, Report) and category Filter; the test expects
			// two menu items to remain shown.
			WhenSettingContextCategory();
			ThenToolStripItemsCount(2);
		}

		[TestMethod()]
		public void TestChangingContextMainRaisesChangeEvent() {
			Given(new Context());
			GivenContextChangeListener();
			WhenSettingContextMain<String>();
			ThenChangeEventOccurred();
		}

		[TestMethod()]
		public void TestChangingToolStripResetsOldToolStrip() {
			Given(new Context());
			Given("Toolstrip1", new ContextMenuStrip() as ToolStrip);
			Given("Toolstrip2", new ContextMenuStrip() as ToolStrip);
			// Toolstrip1 receives this item directly, so its count of 1 here means the extension
			// items were not left on it.
			Given(new ToolStripMenuItem("Test"));
			GivenExtension(ContextFunctionCategory.Filter);
			WhenAddingMenuItemToToolStrip();
			WhenSettingContextToolStrip("Toolstrip2");
			WhenAddingExtensions();
			// Switches from Toolstrip2 back to Toolstrip1 after the extension was added; both
			// strips are expected to end with one item.
			WhenSettingContextToolStrip("Toolstrip1");
			ThenToolStripItemsCount("Toolstrip1", 1);
			ThenToolStripItemsCount("Toolstrip2", 1);
		}

		[TestMethod()]
		public void TestClearGenericRaisesChangeEvent() {
			Given(new Context());
			GivenContextChangeListener();
			WhenClearingGenericContext();
			ThenChangeEventOccurred();
		}

		[TestMethod()]
		public void TestClearRaisesChangeEvent() {
			Given(new Context());
			GivenContextChangeListener();
			WhenClearingContext();
			ThenChangeEventOccurred();
		}

		[TestMethod()]
		public void TestConstructor1() {
			Given(new Context());
			Given(ContextFunctionCategory.Report);
			// With no category set, a new Context is expected to report Report.
			ThenContextShouldHaveExpectedCategory();
		}

		[TestMethod()]
		public void TestConstructor2() {
			// Same default as TestConstructor1 when the Context is created with an IContainer.
			Given(new Context(new Container()));
			Given(ContextFunctionCategory.Report);
			ThenContextShouldHaveExpectedCategory();
		}

		[TestMethod()]
		public void TestContains() {
			Given(new Context());
			Given("Test");
			WhenAddingEachToContext<string>();
			ThenContextContainsLast<string>();
		}

		[TestMethod()]
		public void TestContainsDerived() {
			Given(new Context());
			Given(new User("Test"));
			WhenAddingEachToContext<User>();
			// Added as User but looked up by INumberNameDescriptionObject, so the test expects
			// lookups to match by assignable type.
			ThenContextContainsLast<INumberNameDescriptionObject>();
		}

		[TestMethod()]
		public void TestContextExtensionVisibilityChanged() {
			Given(new Context());
			Given(new ContextMenuStrip() as ToolStrip);
			GivenExtension(ContextFunctionCategory.Navigation);
			GivenExtension(ContextFunctionCategory.Filter);
			WhenSettingContextToolStrip();
			WhenAddingExtensions();
			// Hides one of the two extensions by re-setting its Visible getter, leaving one menu
			// item.
			WhenContextExtensionBecomesInvisible();
			ThenToolStripItemsCount(1);
		}

		[TestMethod()]
		public void TestContextHasNoDefaultExtensions() {
			Context c = new Context();
			Assert.IsNotNull(c.GetContextFunctions());
			Assert.IsFalse(c.GetContextFunctions().Any());
		}

		[TestMethod()]
		public void TestContextRaisesDemandOnExtensionDemand() {
			Given(new Context());
			GivenExtension(ContextFunctionCategory.Create);
			GivenContextDemandListener();
			WhenAddingExtensions();
			// Raising Demand on the mock must reach the Context's own Demand event with the same
			// argument.
			WhenExtensionDemands("Test");
			ThenContextDemanded("Test");
		}

		[TestMethod()]
		public void TestDefaultCountIsZero() {
			Given(new Context());
			ThenContextCountIs(0);
		}

		[TestMethod()]
		public void TestDefaultMainIsNull() {
			Assert.IsNull(new Context().Main);
		}

		[TestMethod()]
		public void TestDispose() {
			Context c = new Context();
			// Passes as long as Dispose on a fresh Context does not throw.
			c.Dispose();
		}

		[TestMethod()]
		public void TestGetAllWithDerivedType() {
			Given(new Context());
			Given(new User("Test1"));
			Given(new User("Test2"));
			WhenAddingEachToContext<User>();
			ThenContextExactlyContainsAll<INumberNameDescriptionObject>();
		}

		[TestMethod()]
		public void TestItemClickExecutesRaisesExecutedEvent() {
			Given(new Context());
			Given(new ContextMenuStrip() as ToolStrip);
			GivenExtension(ContextFunctionCategory.Filter);
			GivenContextExecutedListener();
			WhenSettingContextToolStrip();
			WhenAddingExtensions();
			WhenClickingToolStripItem();
			ThenContextExecutedEventOccurred();
		}

		[TestMethod()]
		public void TestObjectIsContainedAferSet() {
			Given(new Context());
			Given("Test");
			WhenSetting<string>();
			ThenContextGetContains<string>();
		}

		[TestMethod()]
		public void TestRemoveRangeComplete() {
			Given(new Context());
			Given("A");
			Given("B");
			Given("C");
			WhenAddRangeToContext<string>();
			WhenRemoveRangeFromContext<string>(3);
			ThenContextDoesNotContainAny<string>();
		}

		[TestMethod()]
		public void TestRemoveRangePartial() {
			Given(new Context());
			Given("A");
			Given("B");
			Given("C");
			WhenAddRangeToContext<string>();
			WhenRemoveRangeFromContext<string>(2);
			// Take(2) removes A and B, so the string the check looks up through Get is expected to
			// still be present.
			ThenContextContainsLast<string>();
		}

		[TestMethod()]
		public void TestRemoveWhenNotContained() {
			Given(new Context());
			Given("Test1");
			WhenAddingEachToContext<string>();
			// No expected exception: removing a value that was never added must not throw.
			WhenRemovingFromContext("Test2");
		}

		[TestMethod()]
		public void TestRemoveWhenTypeNotContained() {
			Given(new Context());
			WhenRemovingFromContext("Test");
		}

		[TestMethod()]
		[ExpectedException(typeof(ArgumentException))]
		public void TestRemoveWithUnassignableType() {
			// "Test" cannot be assigned to User, so Remove rejects it with ArgumentException.
			new Context().Remove(typeof(User), "Test");
		}

		[TestMethod()]
		[ExpectedException(typeof(ArgumentNullException))]
		public void TestSetNull() {
			new Context().Set<string>(null);
		}

		[TestMethod()]
		public void TestSetOverridesPreviousAdd() {
			Given(new Context());
			Given("Test1");
			Given("Test2");
			WhenAddingEachToContext<string>();
			WhenSetting<string>();
			ThenContextContainsLast<string>();
			// Two strings were added, but Set keeps only one, so the stored set must differ from
			// both given strings.
			ThenContextDoesNotContainAll<string>();
		}

		[TestMethod()]
		public void TestSetRange() {
			Given(new Context());
			Given("A");
			Given("B");
			Given("C");
			Get<Context>().Add<string>("Test");
			// Exact equality afterwards also proves the earlier "Test" entry was dropped by
			// SetRange.
			Get<Context>().SetRange(GetAll<string>());
			ThenContextExactlyContainsAll<string>();
		}

		[TestMethod()]
		[ExpectedException(typeof(ArgumentException))]
		public void TestSetRangeIncludingNull() {
			Given(new Context());
			Get<Context>().SetRange(new string[] { "Test", null } as IEnumerable<string>);
		}

		[TestMethod()]
		[ExpectedException(typeof(ArgumentNullException))]
		public void TestSetRangeNull() {
			Given(new Context());
			Get<Context>().SetRange<string>(null);
		}

		[TestMethod()]
		public void TestSetThenAddRange() {
			Given(new Context());
			Given("Test1");
			Given("Test2");
			Given("Test3");
			WhenSetting<string>();
			// Set stores one given string, then AddRange adds Test1 and Test2, so the content
			// should match all three given strings.
			Get<Context>().AddRange(new string[] { "Test1", "Test2" });
			ThenContextExactlyContainsAll<string>();
		}

		[TestMethod()]
		public void TestSettingSomeCategory() {
			Given(new Context());
			Given(ContextFunctionCategory.Create);
			WhenSettingContextCategory();
			ThenContextShouldHaveExpectedCategory();
		}

		[TestMethod()]
		public void TestSettingToolStripRaisesToolStripSetEvent() {
			Given(new Context());
			Given(new ContextMenuStrip() as ToolStrip);
			GivenContextToolstripSetListener();
			WhenSettingContextToolStrip();
			ThenToolStripSetEventOccurred(1);
		}

		[TestMethod()]
		[ExpectedException(typeof(ArgumentException))]
		public void TestSetWithUnassignableObject() {
			// Same rule as Remove: Set rejects a value not assignable to the given type with
			// ArgumentException.
			new Context().Set(typeof(User), "Test");
		}

		private void GivenContextChangeListener() {
			_changeCount = 0;
			Get<Context>().Changed += (c, d) => _changeCount++;
		}

		private void GivenContextDemandListener() {
			_demanded = null;
			Get<Context>().Demand += (e, args) => _demanded = args.Argument;
		}

		private void GivenContextExecutedListener() {
			_executedCount = 0;
			Get<Context>().Executed += (c, d) => _executedCount++;
		}

		private void GivenContextToolstripSetListener() {
			_toolStripSet = 0;
			Context.ToolStripSet += Context_ToolStripSet;
		}

		private void GivenExtension(ContextFunctionCategory category) {
			// SetupAllProperties comes first so the explicit SetupGet calls below override it for
			// these properties.
			Moq.Mock<IContextExtension> m = new Moq.Mock<IContextExtension>();
			m.SetupAllProperties();
			m.SetupGet(e => e.Category).Returns(category);
			m.SetupGet(e => e.Caption).Returns(category.ToDisplayName());
			m.SetupGet(e => e.Enabled).Returns(true);
			m.SetupGet(e => e.Visible).Returns(true);
			// ToBitmap is passed as a method group, so Moq calls it on every read of Image instead
			// of returning one stored bitmap.
			m.SetupGet(e => e.Image).Returns(SystemIcons.Asterisk.ToBitmap);
			m.SetupGet(e => e.ToolTip).Returns(category.ToDisplayName());
			m.SetupGet(e => e.Shortcut).Returns(Keys.Control | Keys.M);
			// The mock is stored so later steps can re-setup getters and raise events; the object
			// below is what gets added to the Context.
			Given(m);
			Given(m.Object);
		}

		private void ThenAllMenuItemsAreDisabled() {
			// Cast fails if the strip holds any item that is not a ToolStripMenuItem.
			Assert.IsFalse(
				Get<ToolStrip>().Items.Cast<ToolStripMenuItem>()
				.Any(m => m.Enabled));
		}

		private void ThenChangeEventOccurred() {
			Assert.IsTrue(_changeCount > 0);
		}

		private void ThenContextContainsLast<T>() {
			Assert.IsTrue(Get<Context>().GetAll<T>().Contains(Get<T>()));
		}

		private void ThenContextCountIs(int expectedCount) {
			Assert.AreEqual(expectedCount, Get<Context>().Count);
		}

		private void ThenContextDemanded(object expectedDemand) {
			Assert.AreEqual(expectedDemand, _demanded);
		}

		private void ThenContextDoesNotContainAll<T>() {
			// Exact comparison of the given values with the stored ones through SetEquals; the
			// assert expects them to differ.
			var expected = GetAll<T>().AsEnumerable();
			var actual = Get<Context>().GetAll<T>().AsEnumerable();
			Assert.IsFalse(expected.SetEquals(actual));
		}

		private void ThenContextDoesNotContainAny<T>() {
			Assert.IsFalse(Get<Context>().Contains<T>());
		}

		private void ThenContextExactlyContainsAll<T>() {
			var expected = GetAll<T>().AsEnumerable();
			var actual = Get<Context>().GetAll<T>().AsEnumerable();
			Assert.IsTrue(expected.SetEquals(actual));
		}

		private void ThenContextExecutedEventOccurred() {
			Assert.IsTrue(_executedCount > 0);
		}

		private void ThenContextGetContains<T>() {
			var expected = Get<T>();
			var actual = Get<Context>().Get<T>();
			Assert.AreEqual(expected, actual);
		}

		private void ThenContextShouldHaveExpectedCategory() {
			var expected = Get<ContextFunctionCategory>();
			var context = Get<Context>();
			Assert.AreEqual(expected, context.Category);
		}

		private void ThenToolStripItemsCount(int expectedCount) {
			// OfType counts only menu items, unlike the named overload below, which counts every
			// item on the strip.
			int actual = Get<ToolStrip>().Items.OfType<ToolStripMenuItem>().Count();
			Assert.AreEqual(expectedCount, actual);
		}

		private void ThenToolStripItemsCount(string toolstripName, int expectedCount) {
			int actual = Get<ToolStrip>(toolstripName).Items.Count;
			Assert.AreEqual(expectedCount, actual);
		}

		private void ThenToolStripSetEventOccurred(int times) {

			Assert.AreEqual(times, _toolStripSet);
		}

		private void WhenAddingEachToContext<T>() {
			// With T inferred from o, Add is called with the element type, not through the object
			// overload.
			foreach (T o in GetAll<T>())
				Get<Context>().Add(o);
		}

		private void WhenAddingExtensions() {
			var context = Get<Context>();
			var extensions = GetAll<IContextExtension>();
			// The whole sequence goes in through one AddContextFunction call; the Context builds
			// menu items only if its ToolStrip was set beforehand.
			context.AddContextFunction(extensions);
		}

		private void WhenAddingMenuItemToToolStrip() {
			Get<ToolStrip>().Items.Add(Get<ToolStripItem>());
		}

		private void WhenAddingToContextAsObject<T>() {
			// Boxing to object makes Add resolve to its object overload.
			foreach (object o in GetAll<T>().Cast<object>())
				Get<Context>().Add(o);
		}

		private void WhenAddRangeToContext<T>() {
			Get<Context>().AddRange(GetAll<T>());
		}

		private void WhenBeginUpdate(string tidLevel) {
			// Stores BeginUpdate's bool result under the given name for WhenEndUpdate.
			Given(tidLevel, Get<Context>().BeginUpdate());
		}

		private void WhenClearingContext() {
			Get<Context>().Clear();
		}

		private void WhenClearingGenericContext() {
			Get<Context>().Clear<object>();
		}

		private void WhenClickingToolStripItem() {
			// Clicks the first item, which is the only extension item in
			// TestItemClickExecutesRaisesExecutedEvent.
			Get<ToolStrip>().Items[0].PerformClick();
		}

		private void WhenContextExtensionBecomesInvisible() {
			Moq.Mock<IContextExtension> m = Get<Moq.Mock<IContextExtension>>();
			m.SetupGet(e => e.Visible).Returns(false);
			// Moq raises the event named in the lambda; the -= null part only picks out Changed.
			m.Raise(e => e.Changed -= null, EventArgs.Empty);
		}

		private void WhenDisableExtensions() {
			foreach (Moq.Mock<IContextExtension> m in GetAll<Moq.Mock<IContextExtension>>()) {
				m.SetupGet(e => e.Enabled).Returns(false);
				m.Raise(e => e.Changed -= null, EventArgs.Empty);
			}
		}

		private void WhenEndUpdate(string tidLevel) {
			// Hands back the value stored by WhenBeginUpdate under the same name.
			Get<Context>().EndUpdate(Get<bool>(tidLevel));
		}

		private void WhenExtensionDemands(object demanded) {
			// Wraps the argument in TypedEventArgs so the Context's Demand listener can read it
			// back as Argument.
			Get<Moq.Mock<IContextExtension>>().Raise(e => e.Demand -= null, new TypedEventArgs<object>(demanded));
		}

		private void WhenRemoveRangeFromContext<T>(int count) {
			// Take(count) picks the first count strings in the order GetAll yields them.
			var items = GetAll<T>().Take(count);
			Get<Context>().RemoveRange(items);
		}

		private void WhenRemovingFromContext<T>(T t) {
			// T is inferred from the argument, so Remove is called with the argument's type.
			Get<Context>().Remove(t);
		}

		private void WhenSetting<T>() {
			Get<Context>().Set(Get<T>());
		}

		private void WhenSettingContextCategory() {
			Get<Context>().Category = Get<ContextFunctionCategory>();
		}

		private void WhenSettingContextMain<T>() {
			// Main takes a Type, not an instance; assigning it is expected to raise Changed.
			Get<Context>().Main = typeof(T);
		}

		private void WhenSettingContextToolStrip() {
			Get<Context>().ToolStrip = Get<ToolStrip>();
		}

		private void WhenSettingContextToolStrip(string toolstripName) {
			Get<Context>().ToolStrip = Get<ToolStrip>(toolstripName);
		}
	}
}
