using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Lib.Controls;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;

namespace BellaZo.IO.Datev.Tests
{
    /// <summary>
    /// Steps on the started program that the DATEV tests take: its pages in the import and export
    /// window opened from the main menu, the client of a mapping page and the nodes of its tree,
    /// DATEV accounts saved as the program saves them, and a drag of DATEV accounts onto a node of
    /// a mapping page's tree, as the mouse makes it.
    /// </summary>
    internal static class DatevSteps
    {
        /// <summary>
        /// Opens System > Import & Export from the main menu and chooses the page of the plugin (of
        /// type T) in the window's explorer; returns the plugin. The window stays open for the test.
        /// </summary>
        public static T OpenPage<T>() where T : class
        {
            var plugin = MicroKernel.Singleton.GetPlugins<IPluginControlImportExport>().OfType<T>().Single();
            Ui.ClickMenu("System", "Import & Export");
            var form = Ui.WaitForForm(f => f.GetType().Name == "FormImportExport", () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                var pages = ((IPluginControlImportExport)plugin).GetExtensions().ToList();
                var explorer = Ui.Find<TreeView>(Ui.Find<ControlExtensionContainerExplorer>(form, "_controlExtensionContainerExplorer"), "_treeView");
                explorer.SelectedNode = ManagementSteps.Nodes(explorer.Nodes).First(n => pages.Contains(n.Tag));
            }, form);
            return plugin;
        }

        /// <summary>
        /// Shows all mappings, chooses the client and the main accounts' degree in the mapping
        /// page's navigator (the page opens at the open items) and expands its tree; returns the
        /// page.
        /// </summary>
        public static ControlMapping ShowClient(ControlMapping page, IMandatoryClient client)
        {
            Ui.Run(() =>
            {
                page.SelectedMapping = SelectionMapping.ShowAll;
                page.SelectedMandatoryClient = client;
                Ui.Find<ControlNavigator>(page, "_controlNavigator").AccountDegree = AccountDegree.Double;
                page.ExpandAllNodesInTreeViewMandatoryClient();
            }, page);
            return page;
        }

        /// <summary>
        /// The tree of the mapping page with the object's node selected, as a right-click on it
        /// selects it, once the tree shows it.
        /// </summary>
        public static TreeView Tree(ControlMapping page, object obj)
        {
            var tree = TreeViewOf(page);
            Ui.WaitUntil(() => Ui.Run(() => ManagementSteps.Nodes(tree.Nodes).Any(n => n.Tag == obj), page), obj + " im Baum");
            Ui.Run(() => tree.SelectedNode = ManagementSteps.Nodes(tree.Nodes).First(n => n.Tag == obj), page);
            return tree;
        }

        /// <summary>
        /// Whether the mapping page's tree shows the object.
        /// </summary>
        public static bool Shows(ControlMapping page, object obj) => Ui.Run(() => ManagementSteps.Nodes(TreeViewOf(page).Nodes).Any(n => n.Tag == obj), page);

        private static TreeView TreeViewOf(ControlMapping page) =>
            Ui.Find<TreeView>(Ui.Find<ControlUserDeletableObjectTree>(page, "_controlTreeView"), "_treeView");

        /// <summary>
        /// A DATEV account of the client with its name, saved as the program saves.
        /// </summary>
        public static IDatevAccount CreateDatevAccount(IMandatoryClient client, int number, string name, DatevAccountType type = DatevAccountType.ImpersonalAccount) =>
            ProgramSteps.Save(() =>
            {
                var account = new DatevAccount(client, new DatevAccountNumber(number), type, name: name);
                Ui.Facade.Save<IDatevAccount>(account);
                Ui.Facade.Save(account.Data.ToArray());
                return (IDatevAccount)account;
            });

        /// <summary>
        /// Drags the DATEV accounts (or account classes) of the numbers, selected in the list of the
        /// mapping page, with the data that the list hands on as the drag starts, onto the node of
        /// the object in the page's tree and drops them there: the tree tells of the drag's entry,
        /// move and drop at the node's place on the screen.
        /// </summary>
        public static DragDropEffects Drop(Control mappingControl, IUserDeletableObject target, params string[] numbers) => Ui.Run(() =>
        {
            var tree = (Control)Field(mappingControl, "_controlTreeView");
            var treeView = (TreeView)Field(tree, "_treeView");
            var node = ((IDictionary)Field(tree, "_nodes"))[target] as TreeNode;
            if (node == null)
            {
                throw new InvalidOperationException(target + " fehlt im Baum.");
            }
            node.EnsureVisible();
            var bounds = node.Bounds;
            var point = treeView.PointToScreen(new System.Drawing.Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2));
            var list = (ControlListNumberNameDescriptionObject)Field(mappingControl, "_controlListViewData");
            var items = ((ListView)Field(list, "_listView")).Items.Cast<ListViewItem>().ToList();
            items.ForEach(i => i.Selected = numbers.Contains(i.Text.Trim()));
            var dragged = items.FirstOrDefault(i => i.Selected) ?? throw new InvalidOperationException(numbers[0] + " fehlt in der Liste.");
            var data = (IDataObject)typeof(ControlListNumberNameDescriptionObject).GetMethod("GetDragData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { dragged });
            var args = new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.All, DragDropEffects.None);
            Raise(treeView, "OnDragEnter", args);
            Raise(treeView, "OnDragOver", args);
            Raise(treeView, "OnDragDrop", args);
            return args.Effect;
        }, mappingControl);

        private static object Field(object obj, string name)
        {
            for (var type = obj.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return field.GetValue(obj);
                }
            }
            throw new MissingFieldException(obj.GetType().Name, name);
        }

        private static void Raise(Control control, string method, DragEventArgs args) =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
    }
}
