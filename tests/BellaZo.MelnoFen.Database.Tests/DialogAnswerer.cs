using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Database.Tests
{
    /// <summary>
    /// Answers the program's modal dialogs one after another, as a user would: each answer takes
    /// the first open dialog it fits. Watches from a thread of its own and answers on the
    /// dialog's thread, whichever that is.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        private readonly Queue<Func<Form, bool>> _answers;
        private readonly Thread _thread;
        private volatile bool _stopped;

        public DialogAnswerer(params Func<Form, bool>[] answers)
        {
            _answers = new Queue<Func<Form, bool>>(answers);
            _thread = new Thread(Watch) { IsBackground = true };
            _thread.Start();
        }

        public bool Done => _answers.Count == 0;

        public List<string> Seen { get; } = new List<string>();

        /// <summary>
        /// Closes a message box whose caption holds the text with the result.
        /// </summary>
        public static Func<Form, bool> MessageBox(string caption, DialogResult result) => form =>
        {
            if (!form.Text.Contains(caption))
            {
                return false;
            }
            form.DialogResult = result;
            return true;
        };

        public static Func<Form, bool> Dialog<TForm>(Action<TForm> fill, DialogResult result = DialogResult.OK) where TForm : Form => form =>
        {
            if (!(form is TForm typed))
            {
                return false;
            }
            fill(typed);
            form.DialogResult = result;
            return true;
        };

        /// <summary>
        /// Clicks the item of the dialog's context menu as the user does, after the check (which
        /// may read the dialog), once the dialog is back in its message loop. A disabled item
        /// closes the dialog with Abort instead, so that the action under test returns.
        /// </summary>
        public static Func<Form, bool> MenuItem<TForm>(string text, Action<TForm> check = null) where TForm : Form => form =>
        {
            if (!(form is TForm typed))
            {
                return false;
            }
            check?.Invoke(typed);
            var item = AllControls(form).Where(c => c.ContextMenuStrip != null)
                .SelectMany(c => c.ContextMenuStrip.Items.Cast<ToolStripItem>()).First(i => i.Text == text);
            if (!item.Enabled)
            {
                form.DialogResult = DialogResult.Abort;
                return true;
            }
            form.BeginInvoke(new MethodInvoker(item.PerformClick));
            return true;
        };

        /// <summary>
        /// Answers a file dialog (open or save) as the user does: types the path into the file
        /// name box and clicks the dialog's open or save button.
        /// </summary>
        public static Func<Form, bool> FileDialog(string path) => form =>
        {
            if (form.GetType().DeclaringType != typeof(CommonDialog))
            {
                return false;
            }
            AllControls(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            form.BeginInvoke(new MethodInvoker(form.AcceptButton.PerformClick));
            return true;
        };

        public void Dispose()
        {
            _stopped = true;
            _thread.Join(5000);
        }

        private static IEnumerable<Control> AllControls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        private void Watch()
        {
            while (!_stopped && !Done)
            {
                Thread.Sleep(200);
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    try
                    {
                        form.Invoke(new MethodInvoker(() =>
                        {
                            if (form.Visible && form.Modal && !Done && _answers.Peek()(form))
                            {
                                Seen.Add(form.Text);
                                _answers.Dequeue();
                            }
                        }));
                    }
                    catch (Exception ex) when (ex is ObjectDisposedException || ex is InvalidOperationException)
                    {
                        // closed meanwhile
                    }
                }
            }
        }
    }
}
