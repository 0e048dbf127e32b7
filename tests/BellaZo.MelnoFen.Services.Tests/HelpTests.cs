using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.HelpFile;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// Online help (290), the release page (282) and the context help (128) of the running program,
    /// the first two from the help menu. The pages are files of this machine: an executable
    /// file stands in for the page, so that handing it to the system (Process.Start) runs it, and
    /// it leaves a mark.
    /// </summary>
    [TestClass]
    public class HelpTests
    {
        /// <summary>
        /// "Hilfe > Online-Hilfe" hands the address of the help to the system.
        /// </summary>
        [TestMethod]
        public void OnlineHelp_FromTheMenu_HandsTheHelpAddressToTheSystem()
        {
            var page = CreatePage(Path.Combine(Path.GetTempPath(), "bellazo-help-" + Guid.NewGuid().ToString("N")), "index.html");
            var before = PluginHelpFile.HelpDomain;
            PluginHelpFile.HelpDomain = page;
            try
            {
                Ui.ClickMenu(Ui.MenuOf("Online-Hilfe"), "Online-Hilfe");
                AssertOpened(page);
            }
            finally
            {
                PluginHelpFile.HelpDomain = before;
            }
        }

        /// <summary>
        /// "Hilfe > Versionshinweise" hands the deployment's page below the product's web address
        /// to the system.
        /// </summary>
        [TestMethod]
        public void ReleasePage_FromTheMenu_HandsTheDeploymentsPageToTheSystem()
        {
            // The test's configuration points the web address at a folder of this machine.
            var folder = Path.GetFullPath(ConfigurationManager.AppSettings["BellaZoBaseWebUrl"]);
            var page = CreatePage(folder, "8B304514-BF90-46c5-8848-F57014EF9525.html");

            Ui.ClickMenu(Ui.MenuOf("Versionshinweise"), "Versionshinweise");

            AssertOpened(page);
        }

        /// <summary>
        /// The help service of the start gives a control help on its topic below the help's
        /// address.
        /// </summary>
        [TestMethod]
        public void ApplyHelp_GivesTheControlHelpOnItsTopic()
        {
            var help = MicroKernel.Singleton.GetPlugin<IPluginHelpFile>();
            var control = new TextBox();

            help.ApplyHelp(control, "287.html");

            var key = typeof(Control).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Single(f => f.Name.Contains("HelpRequested")).GetValue(null);
            var events = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component)
                .GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
            var provider = (HelpProvider)events[key].GetInvocationList().Single().Target;
            StringAssert.StartsWith(help.PathHelpFile, "http");
            Assert.AreEqual(help.PathHelpFile + "287.html", provider.HelpNamespace);
            Assert.IsTrue(provider.GetShowHelp(control));
            Assert.AreEqual(HelpNavigator.Topic, provider.GetHelpNavigator(control));
        }

        private static void AssertOpened(string page)
        {
            var until = DateTime.Now.AddSeconds(20);
            while (!File.Exists(page + ".opened") && DateTime.Now < until)
            {
                Thread.Sleep(100);
            }

            Assert.IsTrue(File.Exists(page + ".opened"), page + " wurde nicht geöffnet.");
            Directory.Delete(Path.GetDirectoryName(page), true);
        }

        private static string CreatePage(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            var page = Path.Combine(folder, name);
            File.WriteAllText(page, "#!/bin/sh\ntouch \"$0.opened\"\n");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x \"" + page + "\"") { UseShellExecute = false }).WaitForExit();
            return page;
        }
    }
}
