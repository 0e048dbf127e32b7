using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.EditProperties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ManageImportExport;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The settings dialog (264) and the import and export window (276), opened from the menu;
    /// the pages they are tested with come from plugins the test adds to the running kernel,
    /// beside those of the parts in the build.
    /// </summary>
    [TestClass]
    public class DialogTests
    {
        [TestCleanup]
        public void CloseWindows() => ServiceSteps.CloseWindows();

        /// <summary>
        /// "System > Einstellungen" shows the preference pages for the logged-in user; OK, which
        /// a change of a page enables, saves them.
        /// </summary>
        [TestMethod]
        public void Settings_ShowThePreferencePagesForTheUser_AndSaveThemOnOk()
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

            ProgramWithDatabase.WithPlugins(() =>
            {
                var dialog = ServiceSteps.Open<FormEditProperties>("System", "Einstellungen");
                var accept = Ui.Run(() =>
                {
                    var before = ((Button)dialog.AcceptButton).Enabled;
                    modified = true;
                    page.Raise(p => p.Changed += null, EventArgs.Empty);
                    return (before, ((Button)dialog.AcceptButton).Enabled, dialog.Status);
                }, dialog);
                Ui.Run(() => ((Button)dialog.AcceptButton).PerformClick(), dialog);
                Ui.WaitUntil(() => dialog.IsDisposed, "Einstellungen geschlossen");

                Assert.AreEqual((false, true, User.ADMINISTRATOR_LOGIN), accept);
                Assert.AreSame(Ui.Auth.Current, context);
                page.Verify(p => p.Save());
            }, preferences.Object);
        }

        /// <summary>
        /// "System > Import & Export" shows the pages of the import and export plugins and stays
        /// open while a page's task runs that cannot stop.
        /// </summary>
        [TestMethod]
        public void ImportExport_ShowsThePluginsPages_AndStaysOpenWhileItsTaskCannotStop()
        {
            var running = false;
            var page = new Mock<ICancableExtension>();
            page.Setup(p => p.Caption).Returns("Testimport");
            page.Setup(p => p.Control).Returns(new Panel());
            page.Setup(p => p.IsRunning).Returns(() => running);
            page.Setup(p => p.CanCancel()).Returns(false);
            var import = new Mock<IPluginControlImportExport>();
            import.Setup(p => p.Available).Returns(true);
            import.Setup(p => p.GetExtensions()).Returns(new IExtension[] { page.Object });

            ProgramWithDatabase.WithPlugins(() =>
            {
                var form = ServiceSteps.Open<FormImportExport>("System", "Import & Export");

                CollectionAssert.Contains(Ui.Run(() => form.GetExtensions().ToArray()), page.Object);
                running = true;
                Ui.Run(() => form.Close());
                Assert.IsFalse(form.IsDisposed);
                running = false;
                Ui.Run(() => form.Close());
                Assert.IsTrue(form.IsDisposed);
            }, import.Object);
        }
    }
}
