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
        /// it does) and returns the grid.
        /// </summary>
        public static C1FlexGrid Select(C1FlexGrid grid, string text) => Ui.Run(() =>
        {
            var row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                .First(r => Enumerable.Range(0, grid.Cols.Count).Any(c => grid.GetDataDisplay(r, c) == text));
            grid.Select(row, grid.Cols.Fixed);
            return grid;
        }, grid);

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
        /// Closes the open window whose caption begins with the text (a message box or a dialog)
        /// with the answer, once it runs modally (an answer before would be reset as it starts).
        /// </summary>
        public static void Answer(string caption, DialogResult answer)
        {
            var form = Ui.WaitForForm(f => f.Modal && f.Text.StartsWith(caption), () => ProgramWithDatabase.Failure);
            Ui.Run(() => form.DialogResult = answer, form);
        }

        private static ContextMenuStrip Open(Control control)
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
