using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.EditProperties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ManageImportExport;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;
using static BellaZo.MelnoFen.Services.Tests.ProgramRun;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The settings dialog (264) and the import and export window (276) with pages of plugins the
    /// test adds to the running kernel.
    /// </summary>
    [TestClass]
    public class DialogTests
    {
        [TestMethod]
        public void Settings_ShowThePreferencePages_AndSaveThemOnOk()
        {
            var page = new Mock<IExtensionContext>();
            var modified = false;
            object context = null;
            page.Setup(p => p.Caption).Returns("Testseite");
            page.Setup(p => p.Control).Returns(new Panel());
            page.Setup(p => p.Handle(It.IsAny<object>())).Returns(true);
            page.Setup(p => p.Modified).Returns(() => modified);
            page.Setup(p => p.Savable).Returns(true);
            page.Setup(p => p.Set(It.IsAny<object>())).Callback<object>(c => context = c);
            var preferences = new Mock<IPluginControlExtensionPreference>();
            preferences.Setup(p => p.GetExtensions()).Returns(new[] { page.Object });
            var auth = new Mock<IPluginAuth>();
            auth.Setup(a => a.Current).Returns(new User("anna"));
            var plugin = new PluginEditProperties { Kernel = MicroKernel.Singleton, PluginAuth = auth.Object, PluginMenu = MicroKernel.Singleton.GetPlugin<IPluginMenu>() };

            WithPlugin(preferences.Object, () =>
            {
                Main.BeginInvoke(new MethodInvoker(() => plugin.Call(new ArrayList())));
                var dialog = WaitFor(() => Application.OpenForms.OfType<FormEditProperties>().FirstOrDefault());

                var accept = Ui(() =>
                {
                    var before = ((Button)dialog.AcceptButton).Enabled;
                    modified = true;
                    page.Raise(p => p.Changed += null, EventArgs.Empty);
                    return (before, ((Button)dialog.AcceptButton).Enabled, dialog.Status);
                });
                Ui(() => ((Button)dialog.AcceptButton).PerformClick());
                WaitFor(() => Application.OpenForms.OfType<FormEditProperties>().Any() ? null : (object)true);

                Assert.AreEqual((false, true, "anna"), accept);
                Assert.AreSame(auth.Object.Current, context);
                page.Verify(p => p.Save());
            });
        }

        [TestMethod]
        public void ImportExport_OpensAtThePluginsPage_AndStaysOpenWhileItsTaskCannotStop()
        {
            var running = false;
            var page = new Mock<ICancableExtension>();
            page.Setup(p => p.Caption).Returns("Testimport");
            page.Setup(p => p.Control).Returns(new Panel());
            page.As<IExtensionStatus>().Setup(p => p.Status).Returns("Bereit");
            page.Setup(p => p.IsRunning).Returns(() => running);
            page.Setup(p => p.CanCancel()).Returns(false);
            var import = new Mock<IPluginControlImportExport>();
            import.Setup(p => p.Available).Returns(true);
            import.Setup(p => p.GetExtensions()).Returns(new IExtension[] { page.Object });
            var auth = new Mock<IPluginAuth>();
            auth.Setup(a => a.Access(It.IsAny<string>())).Returns(true);
            var menu = new Mock<IPluginMenu>();
            menu.Setup(m => m.MdiParent).Returns(Main);
            var plugin = new PluginManageImportExport { Kernel = MicroKernel.Singleton, PluginAuth = auth.Object, PluginMenu = menu.Object };

            WithPlugin(import.Object, () =>
            {
                var (extension, form) = Ui(() =>
                {
                    var ext = plugin.Activate(import.Object);
                    return (ext, plugin.GetForms().Single());
                });

                Assert.AreSame(page.Object, extension);
                Assert.AreEqual("Bereit", Ui(() => form.Status));
                running = true;
                Ui(() => form.Close());
                Assert.IsFalse(Ui(() => form.IsDisposed));
                running = false;
                Ui(() => form.Close());
                Assert.IsTrue(Ui(() => form.IsDisposed));
            });
        }

        private static T WaitFor<T>(Func<T> probe) where T : class
        {
            var until = DateTime.Now.AddSeconds(20);
            T found = null;
            while (found == null && DateTime.Now < until)
            {
                Thread.Sleep(100);
                found = Ui(probe);
            }

            Assert.IsNotNull(found);
            return found;
        }
    }
}
