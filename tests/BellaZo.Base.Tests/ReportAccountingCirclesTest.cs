using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class ReportAccountingCirclesTest
    {
        private static readonly DateTime _date = new DateTime(2024, 4, 10);

        /// <summary>
        /// The rows of the list's grid that show row accounts: text, account, debit/credit.
        /// </summary>
        /// <summary>
        /// The rows of the list, once it shows any.
        /// </summary>
        internal static string[] ReadRows(Form form)
        {
            Ui.WaitUntil(() => ReadShownRows(form).Any(), "Zeilen der Liste");
            return ReadShownRows(form);
        }

        private static string[] ReadShownRows(Form form) => Ui.Run(() =>
        {
            var grid = Ui.Find<C1FlexGrid>(form, "_grid");
            Func<int, string, string> cell = (r, column) => grid[r, grid.Cols[column].Index] is decimal amount ? amount.ToString("0") : grid.GetDataDisplay(r, grid.Cols[column].Index);
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Where(r => grid.Rows[r].UserData != null)
                .Select(r => cell(r, "ColumnAccountingCircleText") + " " + cell(r, "ColumnAccountNumber") + " " + cell(r, "ColumnDebit") + "/" + cell(r, "ColumnCredit"))
                .ToArray();
        }, form);

        internal static Form WaitForList(string text) =>
            Ui.WaitForForm(f => f is FormAccountingCircle && f.Text == text, () => ProgramWithDatabase.Failure);

        /// <summary>
        /// Circles booked through the facade, handed to the circle list by a job off the UI thread
        /// (ShowAsync, as the jobs show their results beside the work), open in a window of the
        /// main window whose grid shows their row accounts.
        /// </summary>
        [TestMethod]
        public void ShowAsync_OpensTheListWithTheRowsOfTheBookedCircles()
        {
            var chart = ProgramSteps.CreateChart("415");
            var facade = ProgramSteps.TransactionData;
            facade.Book(chart.CreateCircle(_date, 119m, "Rechnung 1"));
            facade.Book(chart.CreateCircle(_date, 50m, "Rechnung 2"));
            var circles = facade.GetAccountingCircles(new QueryByJournalParameter(chart.Client)).ToArray();

            Task.Run(() => ProgramSteps.Get<IPluginReportAccountingCircles>().ShowAsync(circles, "Gebuchte Rechnungen")).Wait();
            var form = WaitForList("Gebuchte Rechnungen");
            try
            {
                Assert.AreSame(ProgramWithDatabase.Main, Ui.Run(() => form.MdiParent));
                CollectionAssert.AreEqual(new[] { "Rechnung 1 1200 119/", "Rechnung 1 8400 /119", "Rechnung 2 1200 50/", "Rechnung 2 8400 /50" },
                    ReadRows(form));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }
    }
}
