using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.Management;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// Steps of a user in the report management window (229): opened from the report menu, the
    /// entries of its menu "Erstellen..." and of its explorers' context menus, their dialogs
    /// filled and confirmed with their OK, the pages of the selected object.
    /// </summary>
    internal static class MappingSteps
    {
        public static FormManagement OpenManagement()
        {
            Ui.ClickMenu(Ui.MenuOf("Reportverwaltung..."), "Reportverwaltung...");
            return Ui.WaitForForm<FormManagement>();
        }

        /// <summary>
        /// Clicks the entry of the window's menu "Erstellen..." (which works on the selection),
        /// fills the dialog that opens and confirms it.
        /// </summary>
        public static void Create<TForm>(FormManagement form, string caption, Action<TForm> fill) where TForm : Form
        {
            Ui.Post(() => Items(form.MainMenuStrip.Items).Concat(Items(ProgramWithDatabase.Main.MainMenuStrip.Items))
                .First(i => Ui.Shown(i.Text) == caption).PerformClick());
            Confirm(fill);
        }

        /// <summary>
        /// Fills the open dialog and clicks its OK where the user reaches it, which the dialog must
        /// have enabled; else the dialog is cancelled and the test fails with the dialog's status.
        /// </summary>
        public static void Confirm<TForm>(Action<TForm> fill) where TForm : Form
        {
            var dialog = (TForm)Ui.WaitForForm(f => f.Modal && f is TForm, () => ProgramWithDatabase.Failure);
            var failure = Ui.Run(() =>
            {
                try
                {
                    fill(dialog);
                    return null;
                }
                catch (Exception ex)
                {
                    return ex.ToString();
                }
            }, dialog);
            var ok = Ui.Run(() => Ui.Find<Button>(dialog, "_buttonOK"), dialog);
            if (failure == null && !CanClick(ok))
            {
                failure = Ui.Run(() => ((FormDialog)(Form)dialog).Status, dialog);
            }
            try
            {
                if (failure == null)
                {
                    Ui.ClickShown(ok);
                }
            }
            catch (AssertFailedException ex)
            {
                failure = ex.Message;
            }
            if (failure != null)
            {
                Ui.Run(() => dialog.DialogResult = DialogResult.Cancel, dialog);
            }
            Assert.IsNull(failure, failure);
        }

        /// <summary>
        /// The object that the confirmed dialog's function saves, once it is there and the
        /// function's work is done (its progress dialog closed).
        /// </summary>
        public static T Created<T>(Func<T> find) where T : class
        {
            T created = null;
            Ui.WaitUntil(() => (created = Ui.Run(find)) != null, "angelegt");
            WaitForWork();
            return created;
        }

        /// <summary>
        /// Waits until no dialog is open.
        /// </summary>
        public static void WaitForWork()
        {
            Func<string> open = () => Ui.Run(() => string.Join(", ", Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).Select(f => f.GetType().Name + " '" + f.Text + "'")));
            for (var i = 0; i < 600 && open() != string.Empty; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.AreEqual(string.Empty, open(), "offene Dialoge");
        }

        /// <summary>
        /// Clicks the button once it can be clicked (shown and enabled, as the window shows itself
        /// under Mono after it is made); false when it stays disabled.
        /// </summary>
        public static bool Click(Button button)
        {
            if (!CanClick(button))
            {
                return false;
            }
            Ui.Run(button.PerformClick, button);
            return true;
        }

        /// <summary>
        /// Waits until the button can be clicked; false when it stays disabled.
        /// </summary>
        public static bool CanClick(Button button)
        {
            for (var i = 0; i < 50 && !Ui.Run(() => button.CanSelect, button); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            return Ui.Run(() => button.CanSelect, button);
        }

        /// <summary>
        /// The captions of the context menu that the window's explorer shows for the object.
        /// </summary>
        public static string[] ContextEntries(FormManagement form, IUserDeletableObject selected) =>
            Ui.Run(() => OpenContextMenu(form, selected).Select(i => i.Text).ToArray(), form);

        /// <summary>
        /// Right-clicks the object in the window's explorer and clicks the entry of its context
        /// menu.
        /// </summary>
        public static void ClickContext(FormManagement form, IUserDeletableObject selected, string caption) =>
            ClickEntry(Ui.Run(() => OpenContextMenu(form, selected), form), caption);

        /// <summary>
        /// Right-clicks the list (on its selected object) and clicks the entry of its context menu.
        /// </summary>
        public static void ClickContext(Control list, string caption) => ClickEntry(Ui.Run(() => Open(list), list), caption);

        /// <summary>
        /// Selects the object, changes its page and saves it with the window's button.
        /// </summary>
        public static void Edit<T>(FormManagement form, object selected, Action<T> change) where T : Control => Ui.Run(() =>
        {
            form.Select(selected);
            change(FindOnPage<T>(form));
            var save = Ui.Find<Button>(form, "_buttonSave");
            Assert.IsTrue(save.Enabled, "Übernehmen ist gesperrt.");
            save.PerformClick();
        }, form);

        /// <summary>
        /// The first control of the type on the page that the window's editors show.
        /// </summary>
        public static T FindOnPage<T>(Form form) where T : Control =>
            All(All(Ui.Find<ControlExtensionContextContainer>(form, "_controlExtensionContainer")).OfType<TabControl>().First().SelectedTab).OfType<T>().First();

        /// <summary>
        /// Clicks the check box of the account in the dialog's account tree.
        /// </summary>
        public static void CheckAccount(Form dialog, object account) => Nodes(AccountTree(dialog).Nodes).Single(n => n.Tag == account).Checked = true;

        /// <summary>
        /// Waits until the dialog's account tree offers the account (the tree is filled anew in
        /// the background as the accounts offered change).
        /// </summary>
        public static void WaitForAccount(Form dialog, object account) =>
            Ui.WaitUntil(() => Ui.Run(() => Nodes(AccountTree(dialog).Nodes).Any(n => n.Tag == account), dialog), "Konto angeboten");

        private static TreeView AccountTree(Form dialog) =>
            Ui.Find<TreeView>(Ui.Find<BellaZo.Base.Lib.ControlMandatoryClientTree>(dialog, "_controlMandatoryClientTree"), "_treeView");

        /// <summary>
        /// The captions of the context menu that the report's grid shows for the cell, selected as
        /// by a right-click.
        /// </summary>
        public static string[] CellEntries(Form form, int row, int col) => Ui.Run(() => OpenCellMenu(form, row, col).Select(i => i.Text).ToArray(), form);

        /// <summary>
        /// Right-clicks the cell of the report's grid and clicks the entry of its context menu.
        /// </summary>
        public static void ClickCell(Form form, int row, int col, string caption) => ClickEntry(Ui.Run(() => OpenCellMenu(form, row, col), form), caption);

        /// <summary>
        /// The schema's context menu exports it through the save dialog into the file.
        /// </summary>
        public static void Export(FormManagement form, IUserDeletableObject schema, string caption, string file)
        {
            ClickContext(form, schema, caption);
            BellaZo.Base.Tests.ImportSteps.AnswerFileDialog(file);
            BellaZo.Base.Tests.ImportSteps.Answer("Export", DialogResult.OK);
        }

        /// <summary>
        /// The row's page gets the switch and the alternative row, saved with the window's button.
        /// </summary>
        public static void SetSwitch(FormManagement form, IRow row, Switch @switch, IRow alternative) =>
            Edit<ControlRow>(form, row, page =>
            {
                page.RowSwitch = @switch;
                page.RowAlternativeRow = alternative;
            });

        /// <summary>
        /// The rows of the schema with their side, parent and linked accounts.
        /// </summary>
        public static string[] Rows(IRowSchema schema) => Ui.Run(() => schema.GetAvailableRows()
            .Select(r => r.Number + " " + r.Name + " " + r.Side + " " + r.ParentRow?.Number + " " + string.Join(",", r.GetAvailableLinks().Select(l => l.Number)))
            .ToArray());

        public static void Close(Form form) => Ui.Run(form.Close, form);

        /// <summary>
        /// The object is selected in its explorer (a right-click selects it) and the explorer's
        /// menu opened and closed again, as the user sees it.
        /// </summary>
        private static ToolStripItem[] OpenContextMenu(FormManagement form, IUserDeletableObject selected)
        {
            form.Select(selected);
            ControlStandard explorer;
            if (selected is IReport)
            {
                explorer = Ui.Find<ControlListNumberNameDescriptionObject>(form, "_controlReportList");
            }
            else
            {
                var tree = Ui.Find<ControlUserDeletableObjectTree>(form, selected is IColumnSchema || selected is IColumn ? "_controlColumnSchemaTree" : "_controlRowSchemaTree");
                tree.Select(selected);
                explorer = tree;
            }
            return Open(explorer);
        }

        /// <summary>
        /// The click is posted, since the entry may open a dialog.
        /// </summary>
        private static void ClickEntry(ToolStripItem[] items, string caption)
        {
            var item = items.SingleOrDefault(i => i.Text == caption);
            Assert.IsNotNull(item, caption + " fehlt im Kontextmenü: " + string.Join(", ", items.Select(i => i.Text)));
            Ui.Post(item.PerformClick);
        }

        private static ToolStripItem[] OpenCellMenu(Form form, int row, int col)
        {
            var grid = Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(form, "_grid");
            grid.Select(row, col);
            return Open(grid);
        }

        private static ToolStripItem[] Open(Control control)
        {
            var menu = control.ContextMenuStrip;
            menu.Show(control, Point.Empty);
            menu.Close();
            return menu.Items.Cast<ToolStripItem>().Where(i => i.Available).ToArray();
        }

        private static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items) =>
            items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Items(i.DropDownItems)));

        private static System.Collections.Generic.IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
