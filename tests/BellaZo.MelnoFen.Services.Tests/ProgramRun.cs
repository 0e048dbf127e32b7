using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MdiApp;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// Starts the program once for all tests; kept free of the program's types, so that they load
    /// only once ProgramFolder resolves them.
    /// </summary>
    [TestClass]
    public static class AssemblySetup
    {
        [AssemblyInitialize]
        public static void Start(TestContext context)
        {
            ProgramFolder.Register();
            ProgramRun.Start();
        }

        public static void Stop()
        {
            ProgramRun.Stop();
        }
    }

    /// <summary>
    /// One start of the program for all tests (FormMain and the kernel are one per process): the
    /// main window runs on its own STA thread, the tests act on it through Ui.
    /// </summary>
    public static class ProgramRun
    {
        private static readonly StringBuilder _trace = new StringBuilder();
        private static Exception _failure;
        private static Thread _ui;

        public static FormMain Main => FormMain.Singleton;

        public static string Trace => _trace.ToString();

        public static void Start()
        {
            System.Diagnostics.Trace.Listeners.Add(new TextWriterTraceListener(new StringWriter(_trace)));
            _ui = new Thread(() =>
            {
                try
                {
                    FormMain.RunApplication();
                }
                catch (Exception ex)
                {
                    _failure = ex;
                }
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.IsBackground = true;
            _ui.Start();

            var until = DateTime.Now.AddSeconds(90);
            var started = false;
            while (!started && DateTime.Now < until && _failure == null)
            {
                Thread.Sleep(200);
                var form = FormMain.Singleton;
                if (form != null && form.IsHandleCreated)
                {
                    // Runs whenever the UI thread handles messages: the dialogs that plugins show
                    // at their start (the choice of a database connection, which these tests do
                    // without) are cancelled as a user would, until the main menu stands.
                    started = (bool)form.Invoke(new Func<bool>(() =>
                    {
                        var dialogs = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList();
                        foreach (var dialog in dialogs)
                        {
                            dialog.DialogResult = DialogResult.Cancel;
                        }

                        return dialogs.Count == 0 && form.MainMenuStrip?.MdiWindowListItem != null
                            && MicroKernel.Singleton?.GetPlugin<IPluginMdiChildFormsManagement>() != null;
                    }));
                }
            }

            if (!started)
            {
                throw new InvalidOperationException("Das Programm ist nicht gestartet: " + _failure + Trace);
            }
        }

        public static void Stop()
        {
            Main?.Invoke(new MethodInvoker(() => MicroKernel.Singleton.Stop()));
            _ui?.Join(10000);
        }

        /// <summary>
        /// Runs func on the UI thread; an exception thrown there is thrown here as it is.
        /// </summary>
        public static T Ui<T>(Func<T> func)
        {
            Exception failure = null;
            var result = default(T);
            Main.Invoke(new MethodInvoker(() =>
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

        public static void Ui(Action action)
        {
            Ui(() =>
            {
                action();
                return true;
            });
        }

        /// <summary>
        /// Lets the UI thread handle what is queued (layout, Load, ...).
        /// </summary>
        public static void Settle()
        {
            Ui(() => Application.DoEvents());
        }

        /// <summary>
        /// Runs action while the kernel holds the plugin beside those it loaded.
        /// </summary>
        public static void WithPlugin(IPlugin plugin, Action action)
        {
            var plugins = (List<IPlugin>)typeof(MicroKernel).GetField("_plugins", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MicroKernel.Singleton);
            lock (plugins)
            {
                plugins.Add(plugin);
            }

            try
            {
                action();
            }
            finally
            {
                lock (plugins)
                {
                    plugins.Remove(plugin);
                }
            }
        }

        /// <summary>
        /// Compiles a class against the program's library and returns the named type.
        /// </summary>
        public static Type Compile(string source, string typeName)
        {
            var parameters = new System.CodeDom.Compiler.CompilerParameters(new[]
            {
                "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll",
                System.IO.Path.Combine(ProgramFolder.Path, "BellaZo.MelnoFen.Lib.dll"),
            })
            { GenerateInMemory = true };
            var result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            if (result.Errors.HasErrors)
            {
                throw new InvalidOperationException(string.Join(Environment.NewLine, result.Errors.Cast<System.CodeDom.Compiler.CompilerError>()));
            }

            return result.CompiledAssembly.GetType(typeName, true);
        }
    }
}
