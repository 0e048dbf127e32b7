using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ShowHistory;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using MelnoFen.History.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using OfficeOpenXml;

namespace BellaZo.MelnoFen.Users.Tests
{
    [TestClass]
    public class HistoryTests
    {
        /// <summary>
        /// A category whose search fails on the database (the table of the DATEV accounts'
        /// deletions is gone; their model is read first by this search, which runs first) is
        /// shown to the user as an error; the program goes on and "Ausführen" is enabled again.
        /// </summary>
        [TestMethod]
        public void History_AFailedSearchIsShown_AndExecuteIsEnabledAgain()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            ProgramWithDatabase.Database.Execute("RENAME TABLE `datev_account_deletion` TO `datev_account_deletion_weg`");
            try
            {
                var form = SearchAllCategories(out var execute);

                var error = Ui.WaitForForm(f => f.Text == "Fehler", () => ProgramWithDatabase.Failure);
                Ui.Run(() => error.DialogResult = DialogResult.OK, error);
                Ui.WaitUntil(() => Ui.Run(() => execute.Enabled, form), "Ausführen wieder möglich");
                Ui.Run(() => form.Close(), form);
            }
            finally
            {
                ProgramWithDatabase.Database.Execute("RENAME TABLE `datev_account_deletion_weg` TO `datev_account_deletion`");
            }
        }

        /// <summary>
        /// The change log (291 with the providers of 271 and 269), opened by a user with the right
        /// to it, lists his creation, the right given to him and his new password, searched over
        /// every category.
        /// </summary>
        [TestMethod]
        public void History_ListsTheCreationOfAUserTheRightGivenToHimAndHisNewPassword()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            var emil = UserSteps.CreateUser("emil", "Emil", "Engel", "Em-il#456");
            UserSteps.SetRight(emil, "history/system", true);
            Ui.Relogin("emil", "Em-il#456");
            UserSteps.ChangePassword("Em-il#456", "kurz", "Neu-Emil#789");
            Ui.WaitUntil(() => Ui.Auth.Current.Passhash == User.CalculateHash("emil", "Neu-Emil#789"), "neues Passwort gespeichert");

            var form = SearchAllCategories(out var execute);
            var grid = Ui.Find<C1FlexGrid>(Ui.Find<Control>(form, "_controlModifications"), "_grid");
            Ui.WaitUntil(() => Ui.Run(() => execute.Enabled && grid.Rows.Count > grid.Rows.Fixed, form), "Änderungen gefunden");
            var rows = Ui.Run(() => grid.Rows.Cast<Row>().Skip(grid.Rows.Fixed)
                .Select(r => r["Category"] + "|" + r["ModificationType"] + "|" + r["Target"] + "|" + r["Summary"]).ToList(), form);

            CollectionAssert.Contains(rows, "Benutzer|angelegt|emil|Vorname: Emil, Login: emil, Nachname: Engel", string.Join("\n", rows));
            CollectionAssert.Contains(rows, "Berechtigungen|angelegt|emil|Änderungsprotokoll anzeigen: Erlaubt");
            Assert.IsTrue(rows.Any(r => r.StartsWith("Benutzer|geändert|emil|") && r.Contains("Passwort")), string.Join("\n", rows));
        }

        /// <summary>
        /// The change log's export of an unfiltered search (no targets) writes its changes on one
        /// sheet (291's exporter, which the window's buttons don't reach, through its own class).
        /// </summary>
        [TestMethod]
        public void HistoryExport_WithoutTargets_WritesOneSheetOfTheChanges()
        {
            var assembly = typeof(FormHistory).Assembly;
            var parameter = Activator.CreateInstance(assembly.GetType("BellaZo.MelnoFen.ShowHistory.ExcelExporterHistoryParameter"),
                new Modification[0], DateTime.MinValue, DateTime.MaxValue);
            var exporter = (ExcelExporterRoot)Activator.CreateInstance(assembly.GetType("BellaZo.MelnoFen.ShowHistory.ExcelExporterHistory"), parameter);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            exporter.WriteToExcel(file);
            using (var package = new ExcelPackage(new FileInfo(file)))
                Assert.AreEqual("Änderungen", package.Workbook.Worksheets.Single().Name);
        }

        /// <summary>
        /// System > Änderungsprotokoll, "Alle auswählen" in the categories' menu, then Ausführen.
        /// </summary>
        private static FormHistory SearchAllCategories(out Button execute)
        {
            Ui.ClickMenu("System", "Änderungsprotokoll");
            var form = Ui.WaitForForm<FormHistory>();
            var categories = Ui.Find<C1FlexGrid>(Ui.Find<Control>(form, "_controlCategories"), "_grid");
            var button = execute = Ui.Find<Button>(form, "_buttonExecute");
            Ui.Run(() =>
            {
                categories.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Alle auswählen").PerformClick();
                button.PerformClick();
            }, form);
            return form;
        }
    }
}
