using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;

namespace BellaZo.IO.Datev.Tests
{
    /// <summary>
    /// Steps on the started program that the DATEV tests take: its pages in the import and export
    /// window, DATEV accounts saved as the program saves them, and a drag of DATEV accounts onto a
    /// node of a mapping page's tree, as the mouse makes it.
    /// </summary>
    internal static class DatevSteps
    {
        /// <summary>
        /// Opens the import and export window at the page of the plugin (of type T) and returns the
        /// plugin; the window stays open for the next test.
        /// </summary>
        public static T OpenPage<T>() where T : class
        {
            var plugin = MicroKernel.Singleton.GetPlugins<IPluginControlImportExport>().OfType<T>().Single();
            Ui.Run(() => ProgramSteps.Get<IPluginImportExport>().Activate((IPluginControlImportExport)plugin));
            return plugin;
        }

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
        /// Drags the DATEV accounts, selected in the list of the mapping page, with the data that
        /// the list hands on as the drag starts, onto the node of the object in the page's tree and
        /// drops them there: the tree tells of the drag's entry, move and drop at the node's place
        /// on the screen.
        /// </summary>
        public static DragDropEffects Drop(Control mappingControl, IUserDeletableObject target, params IDatevAccount[] accounts) => Ui.Run(() =>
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
            items.ForEach(i => i.Selected = accounts.Contains(i.Tag));
            var dragged = items.FirstOrDefault(i => i.Selected) ?? throw new InvalidOperationException(accounts[0] + " fehlt in der Liste.");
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
