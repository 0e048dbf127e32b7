using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ManageImportExport;
using BellaZo.MelnoFen.ManageUser;
using BellaZo.MelnoFen.ShowProgress;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The window services as the program starts them, on windows the user opens from the menu:
    /// child windows of the main window (129), their bounds (288) and the tiling keys (268).
    /// </summary>
    [TestClass]
    public class WindowTests
    {
        [TestCleanup]
        public void CloseWindows() => ServiceSteps.CloseWindows();

        /// <summary>
        /// A window opened from the menu is a child of the main window; the window management
        /// finds it by its type and closes it.
        /// </summary>
        [TestMethod]
        public void WindowFromTheMenu_IsAChildOfTheMainWindow_AndIsFoundAndClosedByType()
        {
            var management = MicroKernel.Singleton.GetPlugin<IPluginMdiChildFormsManagement>();

            var form = ServiceSteps.Open<FormManagement>("System", "Benutzerverwaltung");

            Assert.AreSame(ProgramWithDatabase.Main, Ui.Run(() => form.MdiParent));
            CollectionAssert.AreEqual(new[] { form }, Ui.Run(() => management.GetAll<FormManagement>().ToArray()));
            Ui.Run(() => management.CloseAll<FormStandard>());
            Assert.IsTrue(form.IsDisposed);
        }

        /// <summary>
        /// A window that the user moved and sized opens again from the menu where he left it.
        /// </summary>
        [TestMethod]
        public void Window_OpensAgainWithTheBoundsItWasClosedWith()
        {
            var bounds = new Rectangle(30, 20, 620, 410);
            var form = ServiceSteps.Open<FormManagement>("System", "Benutzerverwaltung");
            Ui.Run(() =>
            {
                form.Bounds = bounds;
                form.Close();
            });

            var reopened = ServiceSteps.Open<FormManagement>("System", "Benutzerverwaltung");

            Assert.AreNotSame(form, reopened);
            Assert.AreEqual(bounds, Ui.Run(() => reopened.Bounds));
        }

        /// <summary>
        /// Ctrl+Shift+4 on the main window tiles the open windows in two columns and rows.
        /// </summary>
        [TestMethod]
        public void CtrlShift4_TilesTheOpenWindowsInTwoColumns()
        {
            var forms = new Form[]
            {
                ServiceSteps.Open<FormManagement>("System", "Benutzerverwaltung"),
                ServiceSteps.Open<FormImportExport>("System", "Import & Export"),
                ServiceSteps.Open<FormProgress>("System", "Fortschrittsanzeige"),
            };

            Ui.Run(() => ServiceSteps.Press(ProgramWithDatabase.Main, Keys.Control | Keys.Shift | Keys.D4));

            var (width, height) = Ui.Run(() => (forms[0].Width, forms[0].Height));
            var client = Ui.Run(() => ProgramWithDatabase.Main.ClientSize);
            Assert.AreEqual(client.Width / 2 - 32 + 16, width);
            CollectionAssert.AreEquivalent(new[] { new Point(0, 0), new Point(width + 1, 0), new Point(0, height + 1) },
                Ui.Run(() => forms.Select(f => f.Location).ToArray()));
        }
    }
}
