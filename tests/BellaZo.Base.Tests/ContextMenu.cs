using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The context menu of the program's lists and trees as a right-click opens it: the menu of
    /// the control (or of the nearest control around it that has one), filled by the program with
    /// the functions of the objects selected in it.
    /// </summary>
    internal static class ContextMenu
    {
        /// <summary>
        /// Selects the row of the grid that shows the text in one of its cells (as a right-click on
        /// it does), once the list shows it, and returns the grid.
        /// </summary>
        public static C1FlexGrid Select(C1FlexGrid grid, string text)
        {
            Func<int> row = () => Enumerable.Range(grid.Rows.Fixed, Math.Max(0, grid.Rows.Count - grid.Rows.Fixed))
                .Where(r => Enumerable.Range(0, grid.Cols.Count).Any(c => grid.GetDataDisplay(r, c) == text)).DefaultIfEmpty(-1).First();
            Ui.WaitUntil(() => Ui.Run(row, grid) >= 0, text + " in der Liste");
            Ui.Run(() => grid.Select(row(), grid.Cols.Fixed), grid);
            return grid;
        }

        /// <summary>
        /// The captions of the entries that the menu of the control shows.
        /// </summary>
        public static string[] Entries(Control control) => Ui.Run(() =>
        {
            var menu = Open(control);
            var entries = menu.Items.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray();
            menu.Close();
            return entries;
        }, control);

        /// <summary>
        /// Clicks the entry of the control's menu; the click is posted, since the entry may open a
        /// dialog.
        /// </summary>
        public static void Click(Control control, string caption)
        {
            var items = Ui.Run(() =>
            {
                var menu = Open(control);
                var shown = menu.Items.OfType<ToolStripMenuItem>().ToArray();
                menu.Close();
                return shown;
            }, control);
            var item = items.SingleOrDefault(i => i.Text == caption);
            Assert.IsNotNull(item, caption + " fehlt im Kontextmenü: " + string.Join(", ", items.Select(i => i.Text)));
            Assert.IsTrue(Ui.Run(() => item.Enabled, control), caption + " ist gesperrt.");
            Ui.Post(item.PerformClick);
        }

        /// <summary>
        /// Presses the key while the control has the focus, as the message loop hands it on (to the
        /// key handling of the control and its parents first); posted, since it may open a dialog.
        /// </summary>
        public static void Press(Control control, Keys key) => Ui.Post(() =>
        {
            control.Focus();
            var message = Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
            control.PreProcessMessage(ref message);
        });

        /// <summary>
        /// Closes the open window whose caption begins with the text (a message box or a dialog)
        /// with the answer, once it runs modally (an answer before would be reset as it starts).
        /// </summary>
        public static void Answer(string caption, DialogResult answer)
        {
            var form = Ui.WaitForForm(f => f.Modal && f.Text.StartsWith(caption), () => ProgramWithDatabase.Failure);
            Ui.Run(() => form.DialogResult = answer, form);
        }

        /// <summary>
        /// The entries of a menu that the test builds for the objects (a new context with the
        /// kernel's functions), as the other areas' tests still take it; the Base tests open the
        /// menu of the list or tree that holds the objects.
        /// </summary>
        public static string[] Entries(params object[] objects) => Ui.Run(() => Build(objects).Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());

        /// <summary>
        /// Clicks the entry of a menu that the test builds for the objects (see Entries).
        /// </summary>
        public static void Click(string caption, params object[] objects)
        {
            var items = Ui.Run(() => Build(objects).Items.Cast<ToolStripItem>().ToArray());
            var item = items.SingleOrDefault(i => i.Text == caption);
            Assert.IsNotNull(item, caption + " fehlt im Kontextmenü: " + string.Join(", ", items.Select(i => i.Text)));
            Ui.Post(item.PerformClick);
        }

        private static ToolStrip Build(object[] objects)
        {
            var context = new BellaZo.MelnoFen.Lib.Context { ToolStrip = new ContextMenuStrip() };
            context.AddRange(objects);
            return context.ToolStrip;
        }

        internal static ContextMenuStrip Open(Control control)
        {
            var owner = control;
            while (owner.ContextMenuStrip == null)
            {
                owner = owner.Parent ?? throw new InvalidOperationException(control.Name + " hat kein Kontextmenü.");
            }
            owner.ContextMenuStrip.Show(owner, Point.Empty);
            return owner.ContextMenuStrip;
        }
    }
}
