using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ManageImportExport;
using BellaZo.MelnoFen.ManageUser;
using BellaZo.MelnoFen.SettingsColumns;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The columns service (289) with the views of the logged-in user in the settings of the
    /// database (280), and the closing of all windows (267), in the running program.
    /// </summary>
    [TestClass]
    public class ColumnsAndCloserTests
    {
        [TestCleanup]
        public void CloseWindows() => ServiceSteps.CloseWindows();

        /// <summary>
        /// The user changes the widths and the order of a window's columns in his saved view and
        /// closes it; the window opens again in that view with his columns.
        /// </summary>
        [TestMethod]
        public void Window_OpensAgainInTheUsersViewWithItsColumnsWidthsVisibilityAndOrder()
        {
            // A window with grid columns and views, compiled here: no part in the build offers one,
            // and a type of this assembly that derives from the program's would load before the
            // program's folder is known.
            var type = ServiceSteps.Compile(@"
                public class TestColumnsForm : BellaZo.MelnoFen.Lib.FormStandard, BellaZo.MelnoFen.Lib.ISettingsColumnsBase
                {
                    public event System.EventHandler BeforeUserViewChanged, DemandAddUserViewSetting, DemandRemoveAllUserViewSettings,
                        DemandRemoveUserViewSetting, DemandSaveCurrentUserViewSetting, UserViewChanged;
                    public TestColumnsForm(BellaZo.MelnoFen.Lib.UserView view) { Name = ""TestColumnsForm""; CurrentUserView = view; }
                    public System.Collections.Generic.Dictionary<string, int> ColumnsOrder { get; set; } =
                        new System.Collections.Generic.Dictionary<string, int> { { ""Number"", 0 }, { ""Name"", 1 } };
                    public System.Collections.Generic.Dictionary<string, int> ColumnsWidth { get; set; } =
                        new System.Collections.Generic.Dictionary<string, int> { { ""Number"", 100 }, { ""Name"", 100 } };
                    public BellaZo.MelnoFen.Lib.UserView CurrentUserView { get; set; }
                    public string[] VisibleColumns { get; set; } = { ""Number"", ""Name"" };
                }", "TestColumnsForm");
            var views = MicroKernel.Singleton.GetPlugin<IPluginSettingsFormUserViews>();
            views.SaveUserView("TestColumnsForm", new UserView("Monat", "Monatsübersicht " + PluginSettingsColumns.AUTO_SAVE_CURRENT_VIEW));
            Func<ISettingsColumnsBase> Open = () =>
            {
                var form = (Form)Activator.CreateInstance(type, views.GetUserViews("TestColumnsForm").Single());
                form.Show();
                return (ISettingsColumnsBase)form;
            };

            Ui.Run(() =>
            {
                var form = Open();
                form.ColumnsWidth = new Dictionary<string, int> { { "Number", 80 }, { "Name", 0 } };
                form.ColumnsOrder = new Dictionary<string, int> { { "Number", 1 }, { "Name", 0 } };
                ((Form)form).Close();
            });
            var (widths, visible, order) = Ui.Run(() =>
            {
                var form = Open();
                ((Form)form).Close();
                return (form.ColumnsWidth, form.VisibleColumns, form.ColumnsOrder);
            });

            CollectionAssert.AreEquivalent(new Dictionary<string, int> { { "Number", 80 }, { "Name", 0 } }, widths);
            CollectionAssert.AreEqual(new[] { "Number" }, visible);
            Assert.AreEqual(1, order["Number"]);
        }

        /// <summary>
        /// "Fenster > Alle Fenster schließen" closes the open windows and turns itself off; a
        /// window opened later turns it on, and the logout closes that window too.
        /// </summary>
        [TestMethod]
        public void CloseAll_ClosesEveryOpenWindow_AndSoDoesTheLogout()
        {
            var forms = new Form[]
            {
                ServiceSteps.Open<FormManagement>("System", "Benutzerverwaltung"),
                ServiceSteps.Open<FormImportExport>("System", "Import & Export"),
            };

            Ui.ClickMenu("Fenster", "Alle Fenster schließen");
            Ui.WaitUntil(() => forms.All(f => f.IsDisposed), "Alle Fenster geschlossen");
            var offAfterClosing = !Ui.IsMenuEnabled("Fenster", "Alle Fenster schließen");

            var later = ServiceSteps.Open<FormManagement>("System", "Benutzerverwaltung");
            var onAfterOpening = Ui.IsMenuEnabled("Fenster", "Alle Fenster schließen");
            Ui.ClickMenu("System", "Abmelden");
            var question = Ui.WaitForForm(f => f.Text == "Abmelden", () => ProgramWithDatabase.Failure);
            Ui.Run(() => question.DialogResult = DialogResult.Yes, question);
            Ui.WaitUntil(() => Ui.Auth.Current == null, "Abmeldung");
            // Read on the UI thread, once the logout has told every plugin.
            var closedByLogout = Ui.Run(() => later.IsDisposed);
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);

            Assert.IsTrue(offAfterClosing);
            Assert.IsTrue(onAfterOpening);
            Assert.IsTrue(closedByLogout);
        }
    }
}
