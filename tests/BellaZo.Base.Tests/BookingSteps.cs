using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.Base.BookLib;
using BellaZo.Base.Controls;
using BellaZo.Base.EnterAccountingCircle;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Steps of a user in the booking form of 377 (Buchhaltung > Buchen) and on the context menus
    /// of circles: the header, the cells of the booking grid (345) and the book button.
    /// </summary>
    internal static class BookingSteps
    {
        public const int DEBIT_TYPE = 0;
        public const int DEBIT_ACCOUNT = 2;
        public const int DEBIT_AMOUNT = 4;
        public const int CREDIT_ACCOUNT = 7;
        public const int CREDIT_AMOUNT = 9;
        public const int TEXT = 16;

        public static readonly DateTime Date = new DateTime(2024, 4, 10);

        public static FormEnterAccountingCircle Open()
        {
            var open = OpenForms();
            Ui.ClickMenu("Buchhaltung", "Buchen");
            return WaitForNew(open);
        }

        /// <summary>
        /// Fills the header: the chart's client and document type, the day as booking and document
        /// date, the document number and the text.
        /// </summary>
        public static void Header(FormEnterAccountingCircle form, Chart chart, string documentNumber, string text) => Ui.Run(() =>
        {
            var header = Ui.Find<ControlAccountingCircle>(form, "_controlAccountingCircle");
            header.MandatoryClient = chart.Client;
            header.DocumentType = chart.DocumentType;
            header.AccountingDate = Date;
            header.DocumentDate = Date;
            header.DocumentNumber = documentNumber;
            header.Text = text;
        }, form);

        /// <summary>
        /// Types the text into the cell of the grid's entry line (counted from the top, as shown)
        /// and leaves the cell, as the user does.
        /// </summary>
        public static void Type(FormEnterAccountingCircle form, int line, int column, string text) => Ui.Run(() =>
        {
            var grid = Grid(form);
            var row = Lines(grid)[line];
            grid.Select(row, column);
            Assert.IsTrue(grid.StartEditing(row, column), "Die Zelle " + line + "/" + column + " ist nicht bearbeitbar.");
            grid.Editor.Text = text;
            grid.FinishEditing();
        }, form);

        /// <summary>
        /// Clicks the cell of the entry line with the mouse and types the keys into it, then Enter,
        /// as the user does.
        /// </summary>
        public static void TypeKeys(FormEnterAccountingCircle form, int line, int column, string keys) => Ui.Run(() =>
        {
            var grid = Grid(form);
            var cell = grid.GetCellRect(Lines(grid)[line], column);
            Click(grid, new Point(cell.Left + cell.Width / 2, cell.Top + cell.Height / 2));
            foreach (var key in keys + "\r")
            {
                // Key down, its character and key up go to the control that has the focus then (none
                // while a question of the form is open), as the message loop hands them on: to the
                // key handling of the control and its parents first, else to the control's window
                // procedure.
                foreach (var message in new[] { 0x100, 0x102, 0x101 })
                {
                    var focused = Focused(form);
                    if (focused == null)
                    {
                        continue;
                    }
                    var m = Message.Create(focused.Handle, message, (IntPtr)(message == 0x102 ? key : char.ToUpperInvariant(key)), IntPtr.Zero);
                    if (!focused.PreProcessMessage(ref m))
                    {
                        WindowProcedure.Invoke(focused, new object[] { m });
                    }
                }
            }
        }, form);

        /// <summary>
        /// A click of the left mouse button at the point of the control, through its window
        /// procedure as the system hands it on.
        /// </summary>
        public static void Click(Control control, Point point)
        {
            var position = (IntPtr)((point.Y << 16) | (point.X & 0xFFFF));
            WindowProcedure.Invoke(control, new object[] { Message.Create(control.Handle, 0x201, (IntPtr)1, position) });
            WindowProcedure.Invoke(control, new object[] { Message.Create(control.Handle, 0x202, IntPtr.Zero, position) });
        }

        private static MethodInfo WindowProcedure => typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        private static Control Focused(Control parent) => parent.Focused ? parent : parent.Controls.Cast<Control>().Select(Focused).FirstOrDefault(c => c != null);

        /// <summary>
        /// A booking of the amount from the debit to the credit account, entered line by line.
        /// </summary>
        public static void Enter(FormEnterAccountingCircle form, string debit, string credit, string amount)
        {
            Type(form, 0, DEBIT_ACCOUNT, debit);
            Type(form, 0, DEBIT_AMOUNT, amount);
            Type(form, 1, CREDIT_ACCOUNT, credit);
        }

        /// <summary>
        /// The shown text of a cell of an entry line.
        /// </summary>
        public static string Cell(FormEnterAccountingCircle form, int line, int column) => Ui.Run(() =>
        {
            var grid = Grid(form);
            return grid.GetDataDisplay(Lines(grid)[line], column);
        }, form);

        /// <summary>
        /// The entry line (counted from the top) whose cell shows the text.
        /// </summary>
        public static int Line(FormEnterAccountingCircle form, int column, string text) => Ui.Run(() =>
        {
            var grid = Grid(form);
            return Array.FindIndex(Lines(grid), row => grid.GetDataDisplay(row, column) == text);
        }, form);

        public static bool CanBook(FormEnterAccountingCircle form) => Ui.Run(() => Ui.Find<Button>(form, "_buttonBook").Enabled, form);

        /// <summary>
        /// Clicks the book button and answers the questions that follow with the given answers
        /// (by their captions), then waits until they are answered.
        /// </summary>
        public static void Book(FormEnterAccountingCircle form, params Func<Form, bool>[] answers)
        {
            Assert.IsTrue(CanBook(form), Ui.Run(() => form.Status, form));
            using (var answerer = new DialogAnswerer(answers))
            {
                form.BeginInvoke(new MethodInvoker(() => Ui.Find<Button>(form, "_buttonBook").PerformClick()));
                Ui.WaitUntil(() => answerer.Done, "Fragen beantwortet");
            }
        }

        public static void Close(Form form) => Ui.Run(() => form.Close(), form);

        /// <summary>
        /// Clicks the entry with the caption in the context menu of the list (its selected row),
        /// and answers the questions that follow.
        /// </summary>
        public static void ClickContextFunction(Control list, string caption, params Func<Form, bool>[] answers)
        {
            using (var answerer = new DialogAnswerer(answers))
            {
                ContextMenu.Click(list, caption);
                Ui.WaitUntil(() => answerer.Done, "Fragen beantwortet");
            }
        }

        /// <summary>
        /// Clicks the entry with the caption in a menu that the test builds for the objects (a
        /// context of the category), as the other areas' tests still take it, and answers the
        /// questions that follow.
        /// </summary>
        public static void ClickContextFunction(object[] objects, ContextFunctionCategory category, string caption, params Func<Form, bool>[] answers)
        {
            using (var answerer = new DialogAnswerer(answers))
            {
                Ui.Post(() =>
                {
                    var context = new Context { Category = category, ToolStrip = new ContextMenuStrip() };
                    context.AddRange(objects);
                    var item = context.ToolStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == caption);
                    Assert.IsTrue(item.Enabled, caption);
                    item.PerformClick();
                });
                Ui.WaitUntil(() => answerer.Done, "Fragen beantwortet");
            }
        }

        /// <summary>
        /// A circle of the chart booked through the facade, as it reads back.
        /// </summary>
        public static AccountingCircle BookCircle(Chart chart, decimal amount, string text)
        {
            var circle = chart.CreateCircle(Date, amount, text);
            ProgramSteps.TransactionData.Book(circle);
            return ProgramSteps.TransactionData.GetAccountingCircles(circle.Id).Single();
        }

        /// <summary>
        /// The booking form as the context function of the list's selected row opens it.
        /// </summary>
        public static FormEnterAccountingCircle OpenThrough(Control list, string caption)
        {
            var open = OpenForms();
            ClickContextFunction(list, caption);
            // The new form, once it shows the lines it was opened with.
            var form = WaitForNew(open);
            Ui.WaitUntil(() => Ui.Run(() => Lines(Grid(form)).Any(l => Grid(form).GetDataDisplay(l, DEBIT_ACCOUNT) != "" || Grid(form).GetDataDisplay(l, CREDIT_ACCOUNT) != ""), form), caption);
            return form;
        }

        private static Form[] OpenForms() => Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());

        /// <summary>
        /// The booking form that opens now, not one of a test before that is still closing.
        /// </summary>
        private static FormEnterAccountingCircle WaitForNew(Form[] open)
        {
            var form = (FormEnterAccountingCircle)Ui.WaitForForm(f => f is FormEnterAccountingCircle && !open.Contains(f), () => ProgramWithDatabase.Failure);
            Ui.WaitUntil(() => Ui.Run(() => Lines(Grid(form)).Length > 0, form), "Buchungszeilen");
            return form;
        }

        private static C1FlexGrid Grid(Form form) => Ui.Find<C1FlexGrid>(Ui.Find<ControlBookGrid>(form, "_grid"), "_grid");

        /// <summary>
        /// The rows of the entry lines (the leaves of the booking tree), as shown from the top.
        /// </summary>
        private static int[] Lines(C1FlexGrid grid) => grid.Rows.Cast<Row>()
            .Where(r => r.Index >= grid.Rows.Fixed && r.Visible && r.IsNode && r.Node.Level == 2).Select(r => r.Index).ToArray();
    }
}
