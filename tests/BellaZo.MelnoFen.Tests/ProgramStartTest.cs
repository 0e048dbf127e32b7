using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.MdiApp;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Tests
{
    [TestClass]
    public class ProgramStartTest
    {
        /// <summary>
        /// The program's start: RunApplication shows the main window, the kernel loads the plugins
        /// from bin/, initialises the menu plugin and builds the main menu with the window list.
        /// </summary>
        [TestMethod]
        public void RunApplication_LoadsPluginsAndBuildsMainMenu()
        {
            var trace = new StringBuilder();
            var listener = new TextWriterTraceListener(new System.IO.StringWriter(trace));
            Trace.Listeners.Add(listener);
            Exception failure = null;

            var ui = new Thread(() =>
            {
                try
                {
                    FormMain.RunApplication();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();

            string windowCaption = null;
            bool windowList = false;
            var until = DateTime.Now.AddSeconds(60);
            while (windowCaption == null && DateTime.Now < until && failure == null)
            {
                Thread.Sleep(200);
                var form = FormMain.Singleton;
                if (form != null && form.IsHandleCreated)
                {
                    form.Invoke(new MethodInvoker(() =>
                    {
                        var item = form.MainMenuStrip.MdiWindowListItem;
                        windowList = item != null;
                        windowCaption = item?.Text;
                    }));
                }
            }

            FormMain.Singleton?.Invoke(new MethodInvoker(() => MicroKernel.Singleton.Stop()));
            ui.Join(10000);
            Trace.Flush();
            Trace.Listeners.Remove(listener);

            Assert.IsNull(failure, failure?.ToString());
            Assert.IsTrue(windowList, "Die Fensterliste /zz_windows fehlt im Hauptmenü.");
            Assert.AreEqual("Fenster", windowCaption);
            StringAssert.Contains(trace.ToString(), "Initialisiert: ");
            Assert.IsTrue(trace.ToString().Split('\n').Any(l => l.Contains("Initialisiert: ") && l.Contains("BellaZo.MelnoFen.MdiApp.PluginMenu")),
                trace.ToString());
        }
    }
}
