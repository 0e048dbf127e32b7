using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using static BellaZo.MelnoFen.Services.Tests.ProgramRun;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The window services as the program starts them: child windows of the main window (129),
    /// their bounds (288) and the tiling keys (268).
    /// </summary>
    [TestClass]
    public class WindowTests
    {
        [TestCleanup]
        public void CloseForms()
        {
            Ui(() =>
            {
                foreach (var form in Main.MdiChildren.OfType<FormStandard>().ToList())
                {
                    form.Close();
                }
            });
        }

        [TestMethod]
        public void NewWindows_BecomeChildrenOfTheMainWindow_AndAreFoundByType()
        {
            var management = MicroKernel.Singleton.GetPlugin<IPluginMdiChildFormsManagement>();
            Assert.IsNotNull(management, Trace);

            Ui(() =>
            {
                var form = new FormStandard();
                var dialog = new FormDialog();
                Assert.AreSame(Main, form.MdiParent);
                Assert.AreSame(Main, dialog.Owner);
                form.Show();

                CollectionAssert.Contains(management.GetAll<FormStandard>().ToArray(), form);
                CollectionAssert.Contains(management.GetAll<FormDialog>().ToArray(), dialog);
                CollectionAssert.DoesNotContain(management.GetAll<FormStandard>().ToArray(), dialog);
                management.CloseAll<FormStandard>();
                Assert.IsTrue(form.IsDisposed);
                Assert.IsFalse(dialog.IsDisposed);
                dialog.Dispose();
            });
        }

        [TestMethod]
        public void Window_OpensAgainWithTheBoundsItWasClosedWith()
        {
            var bounds = new Rectangle(30, 20, 320, 210);
            Ui(() =>
            {
                var form = new FormStandard();
                form.Show();
                form.Bounds = bounds;
                form.Close();
            });
            Settle();

            var reopened = Ui(() =>
            {
                var form = new FormStandard();
                form.Show();
                return form.Bounds;
            });

            Assert.AreEqual(bounds, reopened);
        }

        [TestMethod]
        public void CtrlShift4_TilesTheChildWindowsInTwoColumns()
        {
            var forms = Ui(() =>
            {
                var all = new[] { new FormStandard(), new FormStandard(), new FormStandard() };
                foreach (var form in all)
                {
                    form.Show();
                }

                Press(Main, Keys.Control | Keys.Shift | Keys.D4);
                return all;
            });

            var (first, second, third) = Ui(() => (forms[0].Location, forms[1].Location, forms[2].Location));
            var width = Ui(() => forms[0].Width);
            Assert.AreEqual(new Point(0, 0), first);
            Assert.AreEqual(new Point(width + 1, 0), second);
            Assert.AreEqual(0, third.X);
            Assert.IsTrue(third.Y > 0);
        }

        [TestMethod]
        public void AltShiftLeft_PutsTheWindowOnTheLeftHalf()
        {
            var (location, width, clientWidth) = Ui(() =>
            {
                var form = new FormStandard();
                form.Show();
                form.Location = new Point(200, 100);
                Press(form, Keys.Alt | Keys.Shift | Keys.Left);
                return (form.Location, form.Width, Main.ClientSize.Width);
            });

            Assert.AreEqual(new Point(0, 0), location);
            Assert.AreEqual(clientWidth / 2 - 32 + 24, width);
        }

        private static void Press(Control control, Keys keys)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new KeyEventArgs(keys) });
        }
    }
}
