using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.MelnoFen.AuthorizationSummary;
using BellaZo.MelnoFen.EditCurrentUser;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ManageUser;
using BellaZo.MelnoFen.ShowHistoryVersionedDataObject;
using C1.Win.C1FlexGrid;
using MelnoFen.Kernel.Classes;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.MelnoFen.Users.Tests
{
    /// <summary>
    /// The other jobs of the user management: own names, rights by drag and drop, the summary
    /// of the rights in Excel, the versions of a user and the list columns.
    /// </summary>
    [TestClass]
    public class MoreUserJobsTests
    {
        /// <summary>
        /// A user changes his own fore and surname (263); the names are a new version of his data
        /// and his password stays.
        /// </summary>
        [TestMethod]
        public void EditCurrentUser_StoresTheNewNamesWithTheOldPassword()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            UserSteps.CreateUser("gerd", "Gerd", "Gans", "Ge-rd#789");
            Ui.Relogin("gerd", "Ge-rd#789");

            Ui.ClickMenu("System", "Benutzerdaten ändern");
            var dialog = Ui.WaitForForm<FormCurrentUser>();
            Ui.Run(() =>
            {
                Ui.Find<TextBox>(dialog, "_textBoxForeName").Text = "Gerhard";
                Ui.Find<TextBox>(dialog, "_textBoxSurName").Text = "Ganser";
                ((Button)dialog.AcceptButton).PerformClick();
            }, dialog);
            Ui.WaitUntil(() => Ui.Auth.Current.Name == "Gerhard Ganser", "neue Namen gespeichert");

            Assert.AreEqual(User.CalculateHash("gerd", "Ge-rd#789"), Ui.Auth.Current.Passhash);
            Assert.AreEqual(2, Ui.Auth.Current.Data.Count);
        }

        /// <summary>
        /// Dropping a user with a right onto another user in the user management (277) copies the
        /// right after the question is answered with yes.
        /// </summary>
        [TestMethod]
        public void DragAndDrop_OfAUserOntoAnother_CopiesHisRights()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            var hans = UserSteps.CreateUser("hans", "Hans", "Hahn", "Ha-ns#321");
            var ida = UserSteps.CreateUser("ida", "Ida", "Igel", "I-da#6543");
            UserSteps.SetRight(hans, "history/system", true);

            var form = UserSteps.OpenUserManagement();
            var list = Ui.Find<ControlListNumberNameDescriptionObject>(form, "_controlUserList");
            var listView = Ui.Find<ListView>(list, "_listView");
            var drop = typeof(FormManagement).GetMethod("ControlUserList_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance);
            Ui.Post(() =>
            {
                var item = listView.Items.Cast<ListViewItem>().Single(i => i.Tag == ida);
                var point = listView.PointToScreen(new System.Drawing.Point(item.Bounds.X + 4, item.Bounds.Y + 4));
                var data = new DataObject(hans);
                drop.Invoke(form, new object[] { list, new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
            });
            var question = Ui.WaitForForm(f => f.Text == "Berechtigungen kopieren", () => ProgramWithDatabase.Failure);
            Ui.Run(() => question.DialogResult = DialogResult.Yes, question);

            Ui.WaitUntil(() => Ui.Auth.Access(ida, "history/system", false), "Recht kopiert");
        }

        /// <summary>
        /// The page "Zusammenfassungen" prints the rights per user (253): the spreadsheet holds a
        /// sheet for the user with his right.
        /// </summary>
        [TestMethod]
        public void Summary_PrintsTheRightsOfEachUserIntoASpreadsheet()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            var fritz = UserSteps.CreateUser("fritz", "Fritz", "Fink", "Fr-itz#987");
            UserSteps.SetRight(fritz, "history/system", true);
            var before = DateTime.Now.AddSeconds(-1);

            var form = UserSteps.OpenUserManagement();
            UserSteps.Select(form, fritz);
            var tabs = Ui.Find<TabControl>(form, "_tabControl");
            Ui.Run(() => tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "Zusammenfassungen"), form);
            var summary = Ui.Run(() => tabs.SelectedTab.Controls.OfType<ControlAuthorizationSummary>().Single(), form);
            Ui.Run(() => Ui.Find<Button>(summary, "_buttonPrint").PerformClick(), form);

            var file = new DirectoryInfo(Path.GetTempPath()).GetFiles("Zusammenfassung der Berechtigungen_*.xlsx")
                .Where(f => f.LastWriteTime >= before).OrderBy(f => f.LastWriteTime).Last();
            using (var package = new ExcelPackage(file))
            {
                var sheet = package.Workbook.Worksheets["Fritz Fink (fritz)"];
                Assert.IsNotNull(sheet, string.Join(", ", package.Workbook.Worksheets.Select(w => w.Name)));
                Assert.IsTrue(sheet.Cells.Any(c => Equals(c.Value, "Änderungsprotokoll anzeigen")));
            }
        }

        /// <summary>
        /// The versions of a user's data (292) stand in a grid, the older ones struck out.
        /// </summary>
        [TestMethod]
        public void ShowChanges_OfAUser_StrikesOutTheOlderVersions()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            var karl = UserSteps.CreateUser("karl", "Karl", "Kern", "Ka-rl#135");
            Assert.IsTrue(MicroKernel.Singleton.GetPlugin<IPluginTransactionRepeater>().Start(() =>
                Ui.Facade.Save(new UserData(karl, karl.Passhash, "Karl", "Kerner"))));

            Ui.Run(() => MicroKernel.Singleton.GetPlugin<IPluginShowHistoryVersionedDataObject>().ShowChanges<User, UserData>(karl, "Versionen karl"));
            var form = Ui.WaitForForm<FormHistoryVersionedDataObject>();
            var grid = Ui.Find<C1FlexGrid>(form, "_c1FlexGrid");
            var rows = Ui.Run(() => grid.Rows.Cast<Row>().Skip(grid.Rows.Fixed).Select(r => r.Style?.Font.Strikeout ?? false).ToList(), form);

            CollectionAssert.AreEqual(new[] { true, false }, rows);
        }

        /// <summary>
        /// The list columns (293, 294, 295) give a user's login, its creator and its last change.
        /// </summary>
        [TestMethod]
        public void ColumnSuppliers_GiveLoginCreatorAndLastChangeOfAUser()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            var lena = UserSteps.CreateUser("lena", "Lena", "Lang", "Le-na#246");

            var values = MicroKernel.Singleton.GetPlugins<global::MelnoFen.Kernel.Interfaces.IPlugin>().OfType<IColumnSupplier>().Where(s => s.Handle(typeof(User)))
                .SelectMany(s => s.Columns.Select(c => c.Name + "=" + s.GetValue(c.Name, lena))).ToList();

            CollectionAssert.IsSubsetOf(new[] { "columnNumber=lena", "columnName=Lena Lang", "columnUserName=Administrator", "columnLastEditUser=Administrator" }, values, string.Join(", ", values));
        }
    }
}
