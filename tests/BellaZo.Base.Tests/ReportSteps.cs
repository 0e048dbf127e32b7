using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.ClearOpenItems;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportJournal;
using BellaZo.Base.ReportProtocol;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Steps of the report tests: the booked data they report on, the texts a report window
    /// shows and its buttons.
    /// </summary>
    internal static class ReportSteps
    {
        public static readonly DateTime Date = new DateTime(2024, 6, 12);

        /// <summary>
        /// The texts that the window shows in its grids (rows below the fixed ones, cells joined
        /// by "|", amounts without decimals) and lists, once one of them matches.
        /// </summary>
        public static string[] WaitForTexts(Form form, Func<string, bool> match, string what)
        {
            Ui.WaitUntil(() => Texts(form).Any(match), what);
            return Texts(form);
        }

        public static string[] Texts(Form form) => Ui.Run(() => All(form).SelectMany(c =>
        {
            if (c is C1FlexGrid grid)
            {
                return Enumerable.Range(grid.Rows.Fixed, Math.Max(0, grid.Rows.Count - grid.Rows.Fixed)).Select(r => string.Join("|",
                    Enumerable.Range(0, grid.Cols.Count).Select(col => grid[r, col] is decimal d ? d.ToString("0") : grid.GetDataDisplay(r, col))));
            }
            return c is ListView list ? list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)))
                : Enumerable.Empty<string>();
        }).ToArray(), form);

        /// <summary>
        /// The grid that the control shows.
        /// </summary>
        public static C1FlexGrid Grid(Control control) => All(control).OfType<C1FlexGrid>().First();

        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        public static SimpleBalance[] Balances(Chart chart)
        {
            var query = new QueryByDateParameter(chart.Client, null, TransactionDataEnum.RealData, Date, Date);
            return ProgramSteps.TransactionData.GetSimpleBalances(query).GetBalances(query).ToArray();
        }

        public static void Click(Form form, string button) => Ui.Run(() => Ui.Find<Button>(form, button).PerformClick(), form);

        /// <summary>
        /// Picks the object in the box, as the user does where the box shows (on the UI thread):
        /// the point in the middle of the box is the box's, not another control's or none.
        /// </summary>
        public static void Choose(ComboBoxVisibleUniqueObjectExtended box, INumberNameDescriptionObject o)
        {
            var bounds = box.RectangleToScreen(box.ClientRectangle);
            Control top = box.FindForm();
            for (Control child; top != box && (child = top.GetChildAtPoint(top.PointToClient(new System.Drawing.Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2)), GetChildAtPointSkip.Invisible)) != null;)
            {
                top = child;
            }
            Assert.AreSame(box, top, box.Name + " " + bounds + " zeigt sich nicht, an seiner Stelle " + top.Name + " " + top.RectangleToScreen(top.ClientRectangle) + ".");
            box.Selected = o;
        }

        /// <summary>
        /// Berichte > Journal... of the client, journal numbers 1 to the end, executed; its grid.
        /// Cancelled circles show where the toolbar's button for them is pressed.
        /// </summary>
        public static C1FlexGrid Journal(IMandatoryClient client, int end, bool cancelled = false) =>
            Journal(ReportsTest.Open<FormJournal>("Journal..."), client, end, cancelled);

        /// <summary>
        /// In the journal window, as the user does: the client chosen in its box, the toolbar's
        /// button for cancelled circles pressed as needed, 1 and the end typed into the range's
        /// boxes (a box takes numbers up to the client's last), executed with its button.
        /// </summary>
        public static C1FlexGrid Journal(FormJournal form, IMandatoryClient client, int end, bool cancelled = false)
        {
            Ui.Run(() =>
            {
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxMandatoryClient").Selected = client;
                var show = (ToolStripButton)Ui.Find<ToolStrip>(form, "_toolStripCancelation").Items["_toolStripButtonShowCanceled"];
                if (show.Checked != cancelled)
                {
                    show.PerformClick();
                }
                foreach (var (box, value) in new[] { ("_numericUpDownBegin", 1), ("_numericUpDownEnd", end) })
                {
                    var field = Ui.Find<NumericUpDown>(form, box);
                    field.Select();
                    field.Text = value.ToString();
                    // The box takes the text typed when it is left (as the button's click leaves it).
                    field.Value.ToString();
                }
            }, form);
            Ui.ClickShown(Ui.Find<Button>(form, "_buttonExecute"));
            ReportAccountingCirclesTest.ReadRows(form);
            return Ui.Find<C1FlexGrid>(form, "_grid");
        }

        /// <summary>
        /// Berichte > Vorerfassungen... (the drafts) of the client on the day, executed; its grid.
        /// </summary>
        public static C1FlexGrid Drafts(IMandatoryClient client, DateTime date)
        {
            var form = ReportsTest.Open<FormProtocol>("Vorerfassungen...");
            Ui.Run(() =>
            {
                form.MandatoryClient = client;
                Ui.Find<ComboBox>(form, "_comboBoxDateFilter").SelectedIndex = 1;
                form.Begin = date;
                form.End = date;
            }, form);
            return Execute(form);
        }

        /// <summary>
        /// The window of "Offene Posten ausziffern" in the context menu of the debtor's node in
        /// Kontenverwaltung's tree, once it lists the debtor's open items.
        /// </summary>
        public static FormClearOpenItems ClearingWindow(MainAccount debtor)
        {
            var tree = ManagementSteps.Tree(debtor);
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            ContextMenu.Click(tree, "Offene Posten ausziffern");
            var form = (FormClearOpenItems)Ui.WaitForForm(f => f is FormClearOpenItems && !open.Contains(f), () => ProgramWithDatabase.Failure);
            Ui.WaitUntil(() => Ui.Run(() => Ui.Find<Button>(form, "_buttonExport").Enabled, form), "Offene Posten gelistet");
            return form;
        }

        /// <summary>
        /// The list of open items in the clearing window with the row of the open item's number
        /// selected (as a right-click on it does).
        /// </summary>
        public static C1FlexGrid OpenItemRow(FormClearOpenItems form, string number) =>
            ContextMenu.Select(Ui.Find<C1FlexGrid>(Ui.Find<ControlOpenItemList>(form, "_controlOpenItemList"), "_grid"), number);

        /// <summary>
        /// Closes the window of the grid.
        /// </summary>
        public static void Close(Control grid) => Ui.Run(() => grid.FindForm().Close(), grid);

        private static C1FlexGrid Execute(Form form)
        {
            Click(form, "_buttonExecute");
            ReportAccountingCirclesTest.ReadRows(form);
            return Ui.Find<C1FlexGrid>(form, "_grid");
        }

        /// <summary>
        /// A chart with a debtor whose open item R1 holds an invoice of 119 against the revenues.
        /// </summary>
        public static Chart BookDebtorInvoice(string clientNumber, out MainAccount debtor)
        {
            var chart = ProgramSteps.CreateChart(clientNumber);
            debtor = OpenItemSteps.CreateDebtor(chart);
            OpenItemSteps.BookInvoice(chart, OpenItemSteps.CreateOpenItem(debtor, "R1", Date), Date, 119m, "Rechnung 1");
            return chart;
        }

    }
}
