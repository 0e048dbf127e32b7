using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Tests.Shared
{
    /// <summary>
    /// Acts on the program's windows from the test thread: calls on the UI thread, waits for a
    /// window, clicks menu entries and answers the login.
    /// </summary>
    internal static class Ui
    {
        public static IPluginAuth Auth => MicroKernel.Singleton.GetPlugin<IPluginAuth>();

        public static IPluginModelFacade Facade => MicroKernel.Singleton.GetPlugin<IPluginModelFacade>();

        /// <summary>
        /// Runs func on the UI thread (of the window, or the main window) and returns its result.
        /// </summary>
        public static T Run<T>(Func<T> func, Control on = null)
        {
            var result = default(T);
            Exception failure = null;
            (on ?? ProgramWithDatabase.Main).Invoke(new MethodInvoker(() =>
            {
                try
                {
                    result = func();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            }));
            if (failure != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            }
            return result;
        }

        public static void Run(Action action, Control on = null) => Run(() => { action(); return true; }, on);

        /// <summary>
        /// Starts the action on the UI thread without waiting, for actions that open a modal
        /// dialog.
        /// </summary>
        public static void Post(Action action) => ProgramWithDatabase.Main.BeginInvoke(new MethodInvoker(action));

        public static Form WaitForForm(Func<Form, bool> match, Func<Exception> failure = null)
        {
            var until = DateTime.Now.AddSeconds(90);
            while (DateTime.Now < until)
            {
                if (failure?.Invoke() is Exception ex)
                {
                    throw new InvalidOperationException("Das Programm ist abgebrochen.", ex);
                }
                // Mono shows a window as created while its handle is still being made on the UI
                // thread; until its creating thread is set (InvokeRequired from here), Invoke on it
                // runs on the calling thread, beside its Load on the UI thread.
                Form[] open;
                try
                {
                    open = Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    // The UI thread opened or closed a window while the list was read.
                    continue;
                }
                var form = open.LastOrDefault(f => f.IsHandleCreated && f.InvokeRequired && f.Visible && match(f));
                if (form != null)
                {
                    return form;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("Kein passendes Fenster offen: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " '" + f.Text + "'")) + "\n" + ProgramWithDatabase.Trace);
        }

        public static T WaitForForm<T>() where T : Form => (T)WaitForForm(f => f is T, () => ProgramWithDatabase.Failure);

        public static void WaitUntil(Func<bool> condition, string what)
        {
            var until = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                if (DateTime.Now > until)
                {
                    throw new TimeoutException(what + OpenDialogs());
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The captions and texts of the modal windows left open, that a wait may have waited behind.
        /// </summary>
        private static string OpenDialogs() => string.Concat(Run(() => Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal)
            .Select(f => "\n[" + f.Text + ": " + string.Join(" ", Texts(f)) + "]").ToArray()));

        private static System.Collections.Generic.IEnumerable<string> Texts(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c.Text }.Concat(Texts(c))).Where(t => !string.IsNullOrEmpty(t));

        /// <summary>
        /// The control of the window with the name, searched through all its children.
        /// </summary>
        public static T Find<T>(Control parent, string name) where T : Control =>
            (T)parent.Controls.Find(name, true).First(c => c is T);

        /// <summary>
        /// Clicks the entry of the main menu with these captions (closed dialogs stay posted).
        /// </summary>
        public static void ClickMenu(params string[] captions)
        {
            Post(() =>
            {
                var items = ProgramWithDatabase.Main.MainMenuStrip.Items;
                ToolStripMenuItem item = null;
                foreach (var caption in captions)
                {
                    item = items.OfType<ToolStripMenuItem>().First(i => Shown(i.Text) == caption);
                    items = item.DropDownItems;
                }
                item.PerformClick();
            });
        }

        /// <summary>
        /// Clicks the button as the user does, who reaches it only where it shows: whole within
        /// its window, the window within the screen (a child window within the main window's
        /// area), and no other control over it.
        /// </summary>
        public static void ClickShown(Button button) => Run(() =>
        {
            var form = button.FindForm();
            var client = form.IsMdiChild ? form.MdiParent.Controls.OfType<MdiClient>().Single() : null;
            var area = client?.RectangleToScreen(client.ClientRectangle) ?? Screen.FromControl(form).WorkingArea;
            var bounds = button.RectangleToScreen(button.ClientRectangle);
            var shown = form.Text + ": " + button.Text + " " + bounds;
            Assert.IsTrue(area.Contains(form.RectangleToScreen(form.ClientRectangle)),
                shown + ", das Fenster " + form.RectangleToScreen(form.ClientRectangle) + " ragt über " + area + " hinaus.");
            for (var parent = button.Parent; parent != null; parent = parent.Parent)
            {
                Assert.IsTrue(parent.RectangleToScreen(parent.ClientRectangle).Contains(bounds),
                    shown + " ragt über " + parent.Name + " " + parent.RectangleToScreen(parent.ClientRectangle) + " hinaus.");
            }
            Control top = form;
            var middle = new System.Drawing.Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            for (Control child; (child = top.GetChildAtPoint(top.PointToClient(middle), GetChildAtPointSkip.Invisible)) != null;)
            {
                top = child;
            }
            Assert.AreSame(button, top, shown + " ist von " + top.Name + " verdeckt.");
            button.PerformClick();
        }, button);

        /// <summary>
        /// A menu entry's text as the menu shows it: without the mnemonic marks, "&&" as "&".
        /// </summary>
        public static string Shown(string text) => text.Replace("&&", "\u0001").Replace("&", string.Empty).Replace('\u0001', '&');

        /// <summary>
        /// The caption of the main menu entry that holds the entry: the help menu takes the
        /// caption of the part that defines it first, in the order the kernel loaded the parts.
        /// </summary>
        public static string MenuOf(string entry) => Run(() => Shown(ProgramWithDatabase.Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
            .First(i => i.DropDownItems.OfType<ToolStripMenuItem>().Any(d => Shown(d.Text) == entry)).Text));

        public static bool IsMenuEnabled(params string[] captions) => Run(() =>
        {
            var items = ProgramWithDatabase.Main.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (var caption in captions)
            {
                item = items.OfType<ToolStripMenuItem>().First(i => Shown(i.Text) == caption);
                items = item.DropDownItems;
            }
            return item.Enabled;
        });

        /// <summary>
        /// Enters login and password into the open login dialog and confirms them; true when the
        /// dialog closed.
        /// </summary>
        public static bool Login(string login, string password)
        {
            var form = WaitForForm(f => f.GetType().Name == "FormLogin", () => ProgramWithDatabase.Failure);
            Run(() =>
            {
                Find<TextBox>(form, "_textBoxUsername").Text = login;
                Find<TextBox>(form, "_textBoxPassword").Text = password;
                ((Button)form.AcceptButton).PerformClick();
            }, form);
            Thread.Sleep(300);
            var closed = form.IsDisposed || !Run(() => form.Visible, ProgramWithDatabase.Main);
            if (closed)
            {
                DeclineNewClientDialog(form);
            }
            return closed;
        }

        /// <summary>
        /// On a database without a client an administrator's login offers the new client's dialog
        /// (342); the tests' user declines it. The first window a login opened is noted.
        /// </summary>
        private static void DeclineNewClientDialog(Form login)
        {
            // Once the login's window is gone, what the login opens next is open: this call runs
            // in its message loop or after the login.
            WaitUntil(() => login.IsDisposed, "Anmeldefenster geschlossen");
            var dialog = Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "FormCreateMandatoryClient"));
            if (dialog == null)
            {
                return;
            }
            ProgramWithDatabase.OpenedAfterLogin = ProgramWithDatabase.OpenedAfterLogin ?? dialog.GetType().Name;
            Run(() => dialog.DialogResult = DialogResult.Cancel, dialog);
            WaitUntil(() => dialog.IsDisposed, "Dialog des neuen Mandanten geschlossen");
        }

        /// <summary>
        /// Logs out through the menu, answering its question, where a user is logged in.
        /// </summary>
        public static void Logout()
        {
            if (Auth.Current != null)
            {
                ClickMenu("System", "Abmelden");
                var question = WaitForForm(f => f.Text == "Abmelden", () => ProgramWithDatabase.Failure);
                Run(() => question.DialogResult = DialogResult.Yes, question);
                WaitUntil(() => Auth.Current == null, "Abmeldung");
            }
        }

        /// <summary>
        /// Logs out through the menu (answering its question) and logs in as the user.
        /// </summary>
        public static void Relogin(string login, string password)
        {
            if (Auth.Current?.Login == login)
            {
                return;
            }
            Logout();
            if (!Login(login, password))
            {
                throw new InvalidOperationException("Die Anmeldung von " + login + " ist misslungen.");
            }
            WaitUntil(() => Auth.Current?.Login == login, "Anmeldung von " + login);
        }
    }
}
