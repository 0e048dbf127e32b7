using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// Runs jobs on one UI thread of the tests (as the program has one: Mono's WinForms hands the
    /// end of a download on to the first UI thread) and answers the dialogs they open, as a user
    /// would.
    /// </summary>
    internal static class Dialogs
    {
        private static readonly HashSet<Form> _Seen = new HashSet<Form>();

        private static Control _ui;

        private static Action<Form> _answer;

        /// <summary>
        /// Returns the captions of the dialogs, in the order they were shown. The UI thread goes
        /// on handling messages after the action until done holds (downloads end there).
        /// </summary>
        public static IList<string> Run(Action action, Action<Form> answer, Func<bool> done = null)
        {
            var captions = new List<string>();
            Exception failure = null;
            var finished = new ManualResetEvent(false);
            Ui.BeginInvoke(new MethodInvoker(() =>
            {
                _answer = form =>
                {
                    captions.Add(form.Text);
                    answer(form);
                };
                try
                {
                    action();
                    var until = DateTime.Now.AddSeconds(30);
                    while (done != null && !done() && DateTime.Now < until)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                finally
                {
                    _answer = null;
                    finished.Set();
                }
            }));
            if (!finished.WaitOne(60000))
            {
                throw new TimeoutException("Ein Dialog wurde nicht beantwortet: " + string.Join(", ", captions));
            }

            if (failure != null)
            {
                throw new InvalidOperationException(failure.Message, failure);
            }

            return captions;
        }

        private static Control Ui
        {
            get
            {
                lock (_Seen)
                {
                    if (_ui == null)
                    {
                        var ready = new ManualResetEvent(false);
                        var thread = new Thread(() =>
                        {
                            _ui = new Control();
                            _ui.CreateControl();
                            var timer = new System.Windows.Forms.Timer { Interval = 200 };
                            timer.Tick += (sender, e) =>
                            {
                                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => _answer != null && f.Modal && _Seen.Add(f)).ToList())
                                {
                                    _answer(form);
                                }
                            };
                            timer.Start();
                            ready.Set();
                            Application.Run();
                        });
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();
                        ready.WaitOne();
                    }

                    return _ui;
                }
            }
        }

        public static void No(Form form)
        {
            form.DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Yes to a question, OK to a message.
        /// </summary>
        public static void Yes(Form form)
        {
            var buttons = form.Controls.OfType<Button>().ToList();
            form.DialogResult = buttons.Any(b => b.Text.Replace("&", string.Empty) == "Yes") ? DialogResult.Yes : DialogResult.OK;
        }

        /// <summary>
        /// Answers the save dialog that suggests the file's name with the whole path, any other
        /// dialog with Yes.
        /// </summary>
        public static Action<Form> SaveAs(string fileName)
        {
            return form =>
            {
                var name = form.Controls.OfType<ComboBox>().FirstOrDefault(c => c.Text == System.IO.Path.GetFileName(fileName));
                if (name == null || form.AcceptButton == null)
                {
                    Yes(form);
                    return;
                }

                name.Text = fileName;
                form.AcceptButton.PerformClick();
            };
        }
    }
}
