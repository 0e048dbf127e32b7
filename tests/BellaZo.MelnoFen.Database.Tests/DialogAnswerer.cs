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

        public void Dispose()
        {
            _stopped = true;
            _thread.Join(5000);
        }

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
