using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.FormCloser;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.SettingsColumns;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;
using static BellaZo.MelnoFen.Services.Tests.ProgramRun;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The columns service (289) and the close-all function (267), on windows of the running
    /// program; their services of the database and the rights stand in as mocks.
    /// </summary>
    [TestClass]
    public class ColumnsAndCloserTests
    {
        [TestMethod]
        public void Window_OpensAgainWithItsColumnsWidthsVisibilityAndOrder()
        {
            // A window with grid columns, compiled here: a type of this assembly that derives
            // from the program's would load before the program's folder is known.
            var type = ProgramRun.Compile(@"
                public class TestColumnsForm : BellaZo.MelnoFen.Lib.FormStandard, BellaZo.MelnoFen.Lib.ISettingsColumnsBase
                {
                    public event System.EventHandler BeforeUserViewChanged, DemandAddUserViewSetting, DemandRemoveAllUserViewSettings,
                        DemandRemoveUserViewSetting, DemandSaveCurrentUserViewSetting, UserViewChanged;
                    public TestColumnsForm() { Name = ""TestColumnsForm""; }
                    public System.Collections.Generic.Dictionary<string, int> ColumnsOrder { get; set; }
                    public System.Collections.Generic.Dictionary<string, int> ColumnsWidth { get; set; }
                    public BellaZo.MelnoFen.Lib.UserView CurrentUserView { get; set; }
                    public string[] VisibleColumns { get; set; }
                }", "TestColumnsForm");
            Func<ISettingsColumnsBase> ColumnsForm = () => (ISettingsColumnsBase)Activator.CreateInstance(type);
            var plugin = new PluginSettingsColumns();
            plugin.Init();
            try
            {
                Ui(() =>
                {
                    var form = ColumnsForm();
                    ((Form)form).Show();
                    form.ColumnsWidth = new Dictionary<string, int> { { "Number", 80 }, { "Name", 0 } };
                    form.ColumnsOrder = new Dictionary<string, int> { { "Number", 1 }, { "Name", 0 } };
                    ((Form)form).Close();
                });

                var reopened = Ui(() =>
                {
                    var form = ColumnsForm();
                    ((Form)form).Show();
                    ((Form)form).Close();
                    return form;
                });

                CollectionAssert.AreEquivalent(new Dictionary<string, int> { { "Number", 80 }, { "Name", 0 } }, reopened.ColumnsWidth);
                CollectionAssert.AreEqual(new[] { "Number" }, reopened.VisibleColumns);
                Assert.AreEqual(1, reopened.ColumnsOrder["Number"]);
            }
            finally
            {
                plugin.Stop();
            }
        }

        [TestMethod]
        public void CloseAll_ClosesEveryOpenWindow_AndSoDoesTheLogout()
        {
            var menu = new Mock<IPluginMenu>();
            var auth = new Mock<IPluginAuth>();
            var plugin = new PluginFormCloser { PluginMenu = menu.Object, PluginAuth = auth.Object };
            plugin.Init();

            var forms = Ui(() =>
            {
                var all = new[] { new FormStandard(), new FormStandard() };
                foreach (var form in all)
                {
                    form.Show();
                }

                plugin.Call(new ArrayList());
                return all;
            });

            Assert.IsTrue(forms.All(f => f.IsDisposed));
            menu.Verify(m => m.SetEnabled("/zz_windows/200_close_all", false));

            var later = Ui(() =>
            {
                var form = new FormStandard();
                form.Show();
                auth.Raise(a => a.CurrentChanged += null, new TypedEventArgs<User>(null));
                return form;
            });
            Assert.IsTrue(later.IsDisposed);
        }
    }
}
