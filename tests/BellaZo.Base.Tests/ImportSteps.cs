using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.IO.Plugins;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Steps of the import and export tests on the started program: files of the test, the import
    /// window opened through the menu at a page, clicks on the page's buttons and the answers to
    /// the dialogs that the jobs show.
    /// </summary>
    internal static class ImportSteps
    {
        private static readonly string _folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "BellaZo.Base.Tests." + Process.GetCurrentProcess().Id);

        public static T Plugin<T>() where T : class => MicroKernel.Singleton.GetPlugins<IPluginControlImportExport>().OfType<T>().SingleOrDefault()
            ?? MicroKernel.Singleton.GetPlugins<IPluginContextFunction>().OfType<T>().Single();

        public static string File(string name, params string[] lines)
        {
            var path = Path(name);
            System.IO.File.WriteAllLines(path, lines);
            return path;
        }

        public static string Path(string name)
        {
            Directory.CreateDirectory(_folder);
            return System.IO.Path.Combine(_folder, name);
        }

        public static IMandatoryClient CreateClient(string number) => ProgramSteps.Save(() =>
        {
            var client = new MandatoryClient();
            Ui.Facade.Save(client);
            Ui.Facade.Save(new MandatoryClientData(client, number, "Import GmbH", "", new DateTime(2000, 1, 1), new DateTime(2000, 1, 1)));
            return (IMandatoryClient)client;
        });

        /// <summary>
        /// The bookings page with the default unit chosen executes the file; the client is chosen
        /// in the dialog that follows; returns the message of the box with the caption.
        /// </summary>
        public static string ImportBookings(Chart chart, string file, string caption)
        {
            var page = ImportSteps.OpenPage(ImportSteps.Plugin<PluginImportFileTabularBooking>());
            Ui.Run(() => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page, "_comboBoxAccountingUnit").Selected = chart.Unit, page);
            ImportSteps.Execute(page, file);
            ImportSteps.AnswerDialog<FormDialogSelectMandatoryClient>(dialog =>
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(dialog, "_comboBoxMandatoryClient").Selected = chart.Client);
            var message = ImportSteps.Answer(caption, DialogResult.OK);
            ImportSteps.CloseImportWindow();
            return message;
        }

        /// <summary>
        /// Opens the import window through the menu (closing one left open, so that its pages are
        /// new) and selects the plugin's page in its list; returns the page's control.
        /// </summary>
        public static TControl OpenPage<TControl>(TemplatePluginControl<TControl> plugin) where TControl : Control, new()
        {
            CloseImportWindow();
            Ui.ClickMenu("System", "Import & Export");
            var form = Ui.WaitForForm(f => f.Name == "FormImportExport", () => ProgramWithDatabase.Failure);
            return Ui.Run(() =>
            {
                var tree = Ui.Find<TreeView>(form, "_treeView");
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).First(n => n.Tag == plugin);
                return (TControl)plugin.Control;
            }, form);
        }

        public static void CloseImportWindow()
        {
            var form = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.Name == "FormImportExport");
            if (form != null)
            {
                Ui.Run(form.Close, form);
            }
        }

        /// <summary>
        /// Sets the page's file name as the user types it and clicks its execute button, without
        /// waiting (the job shows its dialogs).
        /// </summary>
        public static void Execute(Control page, string file)
        {
            var button = Ui.Run(() =>
            {
                Ui.Find<TextBox>(page, "_textBoxFileName").Text = file;
                return Ui.Find<Button>(page, "_buttonExecute");
            }, page);
            Assert.IsTrue(Ui.Run(() => button.Enabled, page), "Die Seite ist nicht bereit.");
            Ui.Post(button.PerformClick);
        }

        /// <summary>
        /// Waits for the modal dialog with the caption, answers it and returns its message.
        /// </summary>
        public static string Answer(string caption, DialogResult result)
        {
            var form = Ui.WaitForForm(f => f.Modal && f.Text == caption, () => ProgramWithDatabase.Failure);
            return Ui.Run(() =>
            {
                var text = Message(form);
                form.DialogResult = result;
                return text;
            }, form);
        }

        /// <summary>
        /// Waits for the modal dialog of the type, fills it and confirms it.
        /// </summary>
        public static void AnswerDialog<TForm>(Action<TForm> fill) where TForm : Form
        {
            var form = (TForm)Ui.WaitForForm(f => f.Modal && f is TForm, () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                fill(form);
                form.DialogResult = DialogResult.OK;
            }, form);
        }

        /// <summary>
        /// Answers the open file dialog (open or save) as the user does: types the path into its
        /// file name box and clicks its button.
        /// </summary>
        public static void AnswerFileDialog(string path)
        {
            var form = Ui.WaitForForm(f => f.Modal && f.GetType().DeclaringType == typeof(CommonDialog), () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                All(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                form.BeginInvoke(new MethodInvoker(form.AcceptButton.PerformClick));
            }, form);
        }

        /// <summary>
        /// The message of a message box (Mono's own or the program's scrollable one).
        /// </summary>
        private static string Message(Form form)
        {
            var field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field != null ? (string)field.GetValue(form) : string.Join("\n", All(form).OfType<TextBox>().Select(t => t.Text));
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
