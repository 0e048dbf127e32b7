using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The context menu of objects as the program's lists show it: a context with its menu strip,
    /// filled with the kernel's context functions (261) for the objects.
    /// </summary>
    internal static class ContextMenu
    {
        /// <summary>
        /// The captions of the entries that the menu shows (those that can execute).
        /// </summary>
        public static string[] Entries(params object[] objects) => Ui.Run(() => Open(objects).Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());

        /// <summary>
        /// Clicks the entry; the click is posted, since the entry may open a dialog.
        /// </summary>
        public static void Click(string caption, params object[] objects)
        {
            var items = Ui.Run(() => Open(objects).Items.Cast<ToolStripItem>().ToArray());
            var item = items.SingleOrDefault(i => i.Text == caption);
            Assert.IsNotNull(item, caption + " fehlt im Kontextmenü: " + string.Join(", ", items.Select(i => i.Text)));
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

        private static ToolStrip Open(object[] objects)
        {
            var context = new Context { Category = ContextFunctionCategory.Report, ToolStrip = new ContextMenuStrip() };
            context.AddRange(objects);
            return context.ToolStrip;
        }
    }
}
