using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ReportBankAccount;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;
using OfficeOpenXml;

namespace BellaZo.Payment.Tests
{
    /// <summary>
    /// Steps of the tests of the payment jobs: a bank movement of the day, message boxes answered
    /// by their text, windows opened by a job and the cells a grid shows.
    /// </summary>
    internal static class PaymentJobSteps
    {
        public static BankMovement SaveMovement(IMainAccount bank, DateTime date, decimal amount, decimal balance, string name, string purpose, string endToEndId = "") => ProgramSteps.Save(() =>
        {
            var movement = new BankMovement(bank, "37040044", "532013000", "", "", name, "", "166", amount, "EUR", date, date, endToEndId, "", "", new[] { purpose }) { Balance = balance };
            Ui.Facade.Save(movement);
            return movement;
        });

        /// <summary>
        /// Closes the message box whose caption holds the caption with the answer; its text is
        /// kept in shown.
        /// </summary>
        public static Func<Form, bool> MessageBox(string caption, DialogResult answer, Action<string> shown = null) => form =>
        {
            var field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (field == null || !form.Text.Contains(caption))
            {
                return false;
            }
            shown?.Invoke((string)field.GetValue(form));
            form.DialogResult = answer;
            return true;
        };

        /// <summary>
        /// "Bankkontoauszug" from the bank account's node in Kontenverwaltung, run over the month
        /// of the day.
        /// </summary>
        public static FormReportBankingAccount Statement(IMainAccount bank, DateTime day)
        {
            var open = OpenForms();
            var tree = ManagementSteps.Tree(bank);
            ContextMenu.Click(tree, "Bankkontoauszug");
            var statement = WaitForNew<FormReportBankingAccount>(open);
            Ui.Run(() => tree.FindForm().Close(), tree);
            Ui.Run(() =>
            {
                statement.Begin = new DateTime(day.Year, day.Month, 1);
                statement.End = new DateTime(day.Year, day.Month, 1).AddMonths(1).AddDays(-1);
                Ui.Find<Button>(statement, "_buttonExecute").PerformClick();
            }, statement);
            return statement;
        }

        /// <summary>
        /// The statement's list of movements with the row of the movement with the purpose
        /// selected, as a right-click on it selects it.
        /// </summary>
        public static C1FlexGrid MovementRow(FormReportBankingAccount statement, string purpose) =>
            ContextMenu.Select(Ui.Run(() => Ui.Find<C1FlexGrid>(Ui.Find<Control>(statement, "_controlBankMovements"), "_grid"), statement), purpose);

        /// <summary>
        /// Presses the key in the control as the message loop hands it on: to the key handling of
        /// the control and its parents first, else to the control's window procedure.
        /// </summary>
        public static void Press(Control control, Keys key) => Ui.Run(() =>
        {
            control.Focus();
            var message = Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
            if (!control.PreProcessMessage(ref message))
            {
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { message });
            }
        }, control);

        public static Form[] OpenForms() => Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());

        /// <summary>
        /// The window of the type that opens now, not one open before.
        /// </summary>
        public static T WaitForNew<T>(Form[] open) where T : Form =>
            (T)Ui.WaitForForm(f => f is T && !open.Contains(f), () => ProgramWithDatabase.Failure);

        /// <summary>
        /// The circle list that a job opens now, once it shows its circles.
        /// </summary>
        public static AccountingCircle[] WaitForList(Form[] open)
        {
            var list = WaitForNew<FormAccountingCircle>(open);
            Ui.WaitUntil(() => Ui.Run(() => list.GetAccountingCircles().Any(), list), "die Buchungsliste");
            var circles = Ui.Run(() => list.GetAccountingCircles().ToArray(), list);
            Ui.Run(list.Close, list);
            return circles;
        }

        /// <summary>
        /// The shown cells of the grid's rows below its fixed rows, each row's non-empty cells
        /// joined by blanks, the rows by "|".
        /// </summary>
        public static string Cells(C1FlexGrid grid) => string.Join("|", Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
            .Select(r => string.Join(" ", Enumerable.Range(0, grid.Cols.Count).Select(c => grid.GetDataDisplay(r, c)).Where(s => !string.IsNullOrWhiteSpace(s)))));

        /// <summary>
        /// The texts of the first sheet's cells of the .xlsx file, row by row.
        /// </summary>
        public static string Sheet(string file)
        {
            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.First();
                return string.Join("|", Enumerable.Range(1, sheet.Dimension.End.Row)
                    .Select(r => string.Join(" ", Enumerable.Range(1, sheet.Dimension.End.Column).Select(c => sheet.Cells[r, c].Text).Where(t => t != ""))).Where(l => l != ""));
            }
        }
    }
}
