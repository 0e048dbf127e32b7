/*
 * Specifies how the column visibility manager ties a ListView to a menu item. A new manager is not
 * ready. IsReady turns true only once both ListView and ToolStripMenuItem are set, and AddColumn
 * on a manager that is not ready throws InvalidOperationException. Columns added through AddColumn
 * belong to the manager whether shown or hidden, but only visible ones sit in ListView.Columns,
 * and SetVisible moves a column in or out. Remove accepts only managed columns, and
 * HiddenColumnsChanged fires when a hidden column is added.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Windows.Forms;
using MelnoFen.Base.Tests;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass]
    public class ComponentListViewColumnVisibilityMenuManagerTest
    {
        [TestMethod]
        [Description("Testet den Konstruktor")]
        public void TestCtor()
        {
            Assert.IsNotNull(new ComponentListViewColumnVisibilityMenuManager());
        }

        [TestMethod]
        [Description("Testet, dass ein Manager direkt nach Erstellung noch nicht bereit ist.")]
        public void TestIsNotReadyAfterCreation()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager();
            Assert.IsFalse(manager.IsReady);
        }

        [TestMethod]
        [Description("Testet, dass ein Manager ohne ListView nicht bereit ist.")]
        public void TestIsNotReadyIfListViewIsNull()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager();
            var toolStripMenuItem = new ToolStripMenuItem();
            // Only the menu item is set, leaving ListView null.
            manager.ToolStripMenuItem = toolStripMenuItem;
            Assert.IsFalse(manager.IsReady);
        }

        [TestMethod]
        [Description("Testet, dass ein Manager ohne Menüeintrag nicht bereit ist.")]
        public void TestIsNotReadyIfToolStripMenuItemIsNull()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager();
            var listView = new ListView();
            // Only the ListView is set, leaving the menu item null.
            manager.ListView = listView;
            Assert.IsFalse(manager.IsReady);
        }

        [TestMethod]
        [Description("Testet, dass ein Manager mit gesetztem ListView und Menüeintrag auch bereit ist.")]
        public void TestIsReady()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager();
            var listView = new ListView();
            var toolStripMenuItem = new ToolStripMenuItem();
            // Here the menu item is set before the ListView, while the initializers below set
            // ListView first. Both orders end up ready.
            manager.ToolStripMenuItem = toolStripMenuItem;
            manager.ListView = listView;
            Assert.IsTrue(manager.IsReady);
        }

        [TestMethod]
        [Description("Testet, dass das HiddenColumnsChanged-Ereignis ausgelöst wird, wenn eine ausgeblendete verwaltete Spalte hinzugefügt wird.")]
        public void TestHiddenColumnsChangedRaisedOnAddHiddenColumn()
        {
            // The object initializer sets both properties right after construction, so the manager
            // is ready for the rest of the test.
            var manager = new ComponentListViewColumnVisibilityMenuManager{ ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var eventRaised = false;
            manager.HiddenColumnsChanged += (sender, args) => eventRaised = true;
            // The final false requests a hidden column. The handler attached above sets the flag
            // if HiddenColumnsChanged fires during this call.
            manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, false);
            Assert.IsTrue(eventRaised);
        }

        [TestMethod]
        [Description("Testet, dass das HiddenColumnsChanged-Ereignis ausgelöst wird, wenn eine sichtbare verwaltete Spalte hinzugefügt wird.")]
        public void TestHiddenColumnsChangedNotRaisedOnAddVisibleColumn()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var eventRaised = false;
            manager.HiddenColumnsChanged += (sender, args) => eventRaised = true;
            // With true the column is visible, and the flag must stay false.
            manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, true);
            Assert.IsFalse(eventRaised);
        }

        [TestMethod]
        [Description("Testet, dass eine InvalidOperationException ausgelöst wird, wenn Spalte hinzugefügt werden soll, solange der Manager noch nicht einsatzbereit ist.")]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestInvalidOperationExceptionWhenAddColumnWhileNotReady()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager();
            // Neither a ListView nor a menu item has been set, so IsReady is false and the call
            // must throw.
            manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, true);
        }

        [TestMethod]
        [Description("Testet, dass der Manager eine hinzugefügte verwaltete Spalte auch beinhaltet.")]
        public void TestContainsManagedColumn()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var column = manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, true);
            // AddColumn returns the ColumnHeader it created, and the lookup uses that same
            // instance.
            Assert.IsTrue(manager.Contains(column));
        }

        [TestMethod]
        [Description("Testet, dass der Manager eine unverwaltete (nur dem ListView hinzugefügte) Spalte nicht beinhaltet.")]
        public void TestNotContainsUnmanagedColumn()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            // Columns.Add on the ListView itself bypasses the manager. The manager must therefore
            // not report this column, even though the ListView holds it.
            var column = manager.ListView.Columns.Add("Spalte");
            Assert.IsFalse(manager.Contains(column));
        }

        [TestMethod]
        [Description("Testet, dass über den Manager hinzugefügte verwaltete Spalten auch im ListView vorhanden sind.")]
        public void TestListViewContainsManagedVisibleColumn()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var column = manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, true);
            Assert.IsTrue(manager.ListView.Columns.Contains(column));
        }

        [TestMethod]
        [Description("Testet, dass über den Manager hinzugefügte ausgeblendete Spalten nicht im ListView vorhanden sind.")]
        public void TestListViewNotContainsManagedHiddenColumn()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var column = manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, false);
            // A hidden managed column is kept out of ListView.Columns entirely, not just drawn
            // with no width.
            Assert.IsFalse(manager.ListView.Columns.Contains(column));
        }

        [TestMethod]
        [Description("Testet, dass über den Manager hinzugefügte verwaltete versteckte Spalten auch im ListView vorhanden sind, nachdem sie sichtbar gemacht wurden.")]
        public void TestListViewContainsManagedColumnAfterMadeVisible()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var column = manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, false);
            // Making the column visible must place that same header instance into
            // ListView.Columns.
            manager.SetVisible(column, true);
            Assert.IsTrue(manager.ListView.Columns.Contains(column));
        }

        [TestMethod]
        [Description("Testet, dass über den Manager hinzugefügte verwaltete sichtbare Spalten nicht mehr im ListView vorhanden sind, nachdem sie versteckt wurden.")]
        public void TestListViewNotContainsManagedColumnAfterHiding()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var column = manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, true);
            // Hiding a visible column must take it back out of ListView.Columns.
            manager.SetVisible(column, false);
            Assert.IsFalse(manager.ListView.Columns.Contains(column));
        }

        [TestMethod]
        [Description("Testet, dass eine verwaltete Spalte entfernt werden kann.")]
        public void TestRemoveManagedVisibleColumn()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var column = manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, true);
            manager.Remove(column);
            Assert.IsFalse(manager.Contains(column));
        }

        [TestMethod]
        [Description("Testet, dass eine verwaltete, versteckte Spalte entfernt werden kann.")]
        public void TestRemoveManagedHiddenColumn()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var column = manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, false);
            // Removing a hidden column, which the ListView does not hold, must still succeed and
            // drop it from the manager.
            manager.Remove(column);
            Assert.IsFalse(manager.Contains(column));
        }

        [TestMethod]
        [Description("Testet, dass eine unverwaltete Spalte nicht über den Manager entfernt werden kann.")]
        [ExpectedException(typeof(ArgumentException))]
        public void TestRemoveUnmanagedColumn()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var column = manager.ListView.Columns.Add("Spalte");
            // ExpectedException matches the exact type by default. Remove must therefore throw
            // ArgumentException itself here, not a subclass such as ArgumentNullException.
            manager.Remove(column);
        }

        [TestMethod]
        [Description("Testet, dass eine verwaltete Spalte nicht mehrfach entfernt werden kann.")]
        [ExpectedException(typeof(ArgumentException))]
        public void TestRemoveManagedColumnTwice()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            var column = manager.AddColumn("Spalte", 50, HorizontalAlignment.Right, true);
            manager.Remove(column);
            // The first Remove succeeds. The second finds the column no longer managed and must
            // throw ArgumentException.
            manager.Remove(column);
        }

        [TestMethod]
        [Description("Testet, dass der Versuch, null als Spalte zu entfernen, einen Fehler verursacht.")]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestRemoveNullColumn()
        {
            var manager = new ComponentListViewColumnVisibilityMenuManager { ListView = new ListView(), ToolStripMenuItem = new ToolStripMenuItem() };
            // Null must be rejected with ArgumentNullException, a different exact type from the
            // ArgumentException for unmanaged columns.
            manager.Remove(null);
        }
    }
}
