using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Budget.CreateRow;
using BellaZo.Budget.Lib;
using BellaZo.Budget.Management;
using BellaZo.Budget.Report;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Budget.Tests
{
    /// <summary>
    /// Steps on the started program's budget: its window (016) and the functions in its menu, the
    /// panels beside its tree, and plans, accounts and circles saved as the program saves them.
    /// </summary>
    internal static class BudgetSteps
    {
        public static readonly DateTime Begin = new DateTime(2024, 1, 1);

        public static readonly DateTime Middle = new DateTime(2024, 6, 30);

        public static readonly DateTime End = new DateTime(2024, 12, 31);

        /// <summary>
        /// Opens the budget window anew through the main menu.
        /// </summary>
        public static FormManagement OpenWindow()
        {
            CloseWindow();
            var management = ProgramSteps.Get<PluginManagement>();
            Ui.ClickMenu(Ui.Shown(management.MenuCaptionBase), Ui.Shown(management.Caption));
            return Ui.WaitForForm<FormManagement>();
        }

        /// <summary>
        /// Clicks the entry of the window's menu with the caption and answers the dialogs that
        /// follow (the function's dialog first).
        /// </summary>
        public static void ClickWindowMenu(FormManagement form, string caption, params Func<Form, bool>[] answers) =>
            Click(() => Items(form.MainMenuStrip.Items).Concat(Items(ProgramWithDatabase.Main.MainMenuStrip.Items))
                .First(i => Ui.Shown(i.Text) == Ui.Shown(caption)).PerformClick(), answers);

        /// <summary>
        /// Clicks on the UI thread as the user does, answers the dialogs that follow and waits
        /// until the click's work is done.
        /// </summary>
        public static void Click(Action click, params Func<Form, bool>[] answers)
        {
            var clicked = false;
            Exception failure = null;
            using (var answerer = new DialogAnswerer(answers))
            {
                Ui.Post(() =>
                {
                    try
                    {
                        click();
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    clicked = true;
                });
                Ui.WaitUntil(() => answerer.Done && clicked, "Dialoge beantwortet");
            }
            if (failure != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        /// <summary>
        /// Closes the budget window where it is open, so that its panels are made anew when it
        /// opens (they read their lists when they are made).
        /// </summary>
        private static void CloseWindow() => Ui.Run(() => Application.OpenForms.OfType<FormManagement>().ToList().ForEach(f => f.Close()));

        /// <summary>
        /// The periods panel of a new plan of two half years, whose position has the limits 100
        /// and 50.
        /// </summary>
        public static (FormManagement form, IPlan plan, ControlPeriods panel) OpenPeriods(string number)
        {
            var chart = ProgramSteps.CreateChart(number);
            var plan = CreatePlan(chart, "P" + number, CreateAccount(chart, "4000", "Material"));
            SaveLimits(plan, 100m, 50m);
            var form = OpenWindow();
            return (form, plan, Panel<ControlPeriods>(form, plan, "Períodos"));
        }

        public static void SelectPeriods(ControlPeriods panel, params int[] indices) => Ui.Run(() =>
        {
            foreach (var index in indices)
            {
                Ui.Find<ListView>(panel, "_listView").Items[index].Selected = true;
            }
        });

        public static void ClickPeriods(ControlPeriods panel, string button, params Func<Form, bool>[] answers) =>
            Click(() => Ui.Find<ToolStrip>(panel, "_toolStripActions").Items[button].PerformClick(), answers);

        /// <summary>
        /// The periods of the plan, ascending, as "begin-end".
        /// </summary>
        public static string Periods(IPlan plan) => Ui.Run(() => string.Join(", ", plan.GetAvailablePeriodsAscending()
            .Select(p => p.Begin.ToString("dd.MM.yyyy") + "-" + p.End.ToString("dd.MM.yyyy"))));

        /// <summary>
        /// The current limits of the plan as "begin of their period: amount".
        /// </summary>
        public static string Limits(IPlan plan) => Ui.Run(() => string.Join(", ", plan.GetCurrentLimits().OrderBy(l => l.Period.Begin)
            .Select(l => l.Period.Begin.ToString("dd.MM.yyyy") + ": " + l.Amount.ToString("0"))));

        /// <summary>
        /// Saves a limit of the plan's only position for each of its periods (in their order) that
        /// has an amount.
        /// </summary>
        public static void SaveLimits(IPlan plan, params decimal[] amounts) => ProgramSteps.Save(() =>
        {
            var position = plan.GetAvailablePositions().Single();
            Ui.Facade.Save<ILimit>(plan.GetAvailablePeriodsAscending().Zip(amounts, (p, a) => new Limit(position, p, null, a)).ToArray<ILimit>());
        });

        /// <summary>
        /// Shows the object in the window, as "show in the budget window" does, and brings its
        /// panel with the caption to the front.
        /// </summary>
        public static T Panel<T>(FormManagement form, object obj, string caption) where T : Control => Ui.Run(() =>
        {
            ((IPluginFunction)ProgramSteps.Get<PluginManagement>()).Call(new ArrayList { obj });
            var tabs = Ui.Find<TabControl>(form, "_tabControl");
            var page = tabs.TabPages.Cast<TabPage>().SingleOrDefault(p => p.Text == caption)
                ?? throw new AssertFailedException(caption + " fehlt: " + string.Join(", ", tabs.TabPages.Cast<TabPage>().Select(p => p.Text)) + " / " + Ui.Find<ControlUserDeletableObjectTree>(form, "_controlTree").Selected);
            tabs.SelectedTab = page;
            return All(page).OfType<T>().FirstOrDefault() ?? throw new AssertFailedException(string.Join(", ", tabs.TabPages.Cast<TabPage>().Select(p => p.Text + ":" + string.Join("/", All(p).Select(c => c.GetType().Name))))
                + " / " + Ui.Find<ControlUserDeletableObjectTree>(form, "_controlTree").Selected);
        });

        /// <summary>
        /// Shows the target in the window (where its tree doesn't hold it) and drags the object onto
        /// its node of the tree, as the user drags a list's item or a node (the data it hands on,
        /// or the object itself): the tree tells of the drag's move and drop at the node's place on the
        /// screen, and the dialogs that follow are answered. Returns the effect that the move over
        /// the node offered.
        /// </summary>
        public static DragDropEffects Drop(FormManagement form, IUserDeletableObject target, object dropped, params Func<Form, bool>[] answers)
        {
            if (!Ui.Run(() => Nodes(Tree(form).Nodes).Any(n => n.Tag == target)))
            {
                Ui.Run(() => ((IPluginFunction)ProgramSteps.Get<PluginManagement>()).Call(new ArrayList { target }));
            }
            var effect = DragDropEffects.None;
            Click(() =>
            {
                var tree = Tree(form);
                var node = Nodes(tree.Nodes).Single(n => n.Tag == target);
                var point = tree.PointToScreen(new System.Drawing.Point(node.Bounds.X + 4, node.Bounds.Y + 4));
                var args = new DragEventArgs(dropped as IDataObject ?? new DataObject(dropped), 0, point.X, point.Y, DragDropEffects.Move | DragDropEffects.Link, DragDropEffects.None);
                Raise(tree, "OnDragOver", args);
                effect = args.Effect;
                Raise(tree, "OnDragDrop", args);
            }, answers);
            return effect;
        }

        /// <summary>
        /// The data that the position's account list (009's panel) hands on when the account's
        /// item is dragged.
        /// </summary>
        public static object Listed(FormManagement form, IPosition position, IAccount account)
        {
            var panel = Panel<ControlSelectAccountsExtended>(form, position, "Konten");
            return Ui.Run(() =>
            {
                // The user presses the mouse on the item: the list has the focus then.
                var control = Ui.Find<ControlListNumberNameDescriptionObject>(panel, "_controlList");
                var list = Ui.Find<ListView>(control, "_listView");
                list.Focus();
                var item = list.Items.Cast<ListViewItem>().Single(i => i.Tag == account);
                return typeof(ControlListNumberNameDescriptionObject).GetMethod("GetDragData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(control, new object[] { item });
            });
        }

        /// <summary>
        /// The object under whose node the object's node stands in the window's tree.
        /// </summary>
        public static object ShownUnder(FormManagement form, object obj) => Ui.Run(() => Nodes(Tree(form).Nodes).Single(n => n.Tag == obj).Parent?.Tag);

        /// <summary>
        /// Rows at the plan's root with the numbers, made with the window's menu function (004).
        /// </summary>
        public static IRow[] CreateRows(FormManagement form, IPlan plan, params string[] numbers)
        {
            foreach (var number in numbers)
            {
                ClickWindowMenu(form, ProgramSteps.Get<PluginCreateRow>().Caption, DialogAnswerer.Dialog<FormCreateRow>(f =>
                {
                    f.RowPlan = plan;
                    f.ParentRow = null;
                    f.RowNumber = number;
                    f.RowName = "Zeile " + number;
                }));
            }
            return Ui.Run(() => numbers.Select(n => plan.GetAvailableRows().Single(r => r.Number == n)).ToArray());
        }

        /// <summary>
        /// Clicks "Übernehmen" of the window, which the edits of the panels must have enabled.
        /// </summary>
        public static void Apply(FormManagement form, params Func<Form, bool>[] answers)
        {
            var button = Ui.Find<Button>(form, "_buttonSave");
            Assert.IsTrue(Ui.Run(() => button.Enabled), "Übernehmen ist nicht freigegeben.");
            using (var answerer = new DialogAnswerer(answers))
            {
                Ui.Post(button.PerformClick);
                Ui.WaitUntil(() => answerer.Done && !Ui.Run(() => button.Enabled), "Übernommen");
            }
        }

        /// <summary>
        /// Types the amount into the cell of a limits grid, as the user edits it.
        /// </summary>
        public static void TypeLimit(Control panel, int row, int column, decimal amount) => Ui.Run(() =>
        {
            var grid = Ui.Find<C1FlexGrid>(panel, "_grid");
            grid.StartEditing(grid.Rows.Fixed + row, column);
            grid.Editor.Text = amount.ToString("0.00");
            grid.FinishEditing();
        });

        /// <summary>
        /// An account of the chart's class with the number and name.
        /// </summary>
        public static MainAccount CreateAccount(Chart chart, string number, string name) => ProgramSteps.Save(() =>
        {
            var account = new MainAccount(chart.Class);
            Ui.Facade.Save(account);
            Ui.Facade.Save(new AccountData(account, number, name, "", new DateTime(2000, 1, 1), AccountCategory.Nominal, SubtotalCondition.Normal));
            return account;
        });

        /// <summary>
        /// Books a circle of one row from the account to the bank on the day.
        /// </summary>
        public static void Book(Chart chart, IAccount account, DateTime date, decimal amount)
        {
            var user = Ui.Auth.Current;
            var circle = new AccountingCircle(chart.Unit, null, chart.DocumentType, user);
            circle.Add(new AccountingCircleData(date, date, "B" + amount.ToString("0"), "Budget", string.Empty, user));
            var row = new AccountingCircleRow(circle, amount, chart.Unit, amount);
            row.Add(AccountingSide.Debit, account);
            row.Add(AccountingSide.Credit, chart.Bank);
            circle.Add(row);
            Ui.Run(() => ProgramSteps.TransactionData.Book(circle));
        }

        /// <summary>
        /// A plan of the chart's unit with the half years as periods and a position at its root
        /// for each account, saved as the plan's forms save.
        /// </summary>
        public static IPlan CreatePlan(Chart chart, string number, params IAccount[] accounts) => ProgramSteps.Save(() =>
        {
            var plan = new Plan();
            Ui.Facade.Save<IPlan>(plan);
            Ui.Facade.Save<IPlanData>(new PlanData(plan, number, "Plan " + number, "", chart.Unit, null));
            Ui.Facade.Save<IPeriod>(new Period(plan, Begin, Middle), new Period(plan, Middle.AddDays(1), End));
            foreach (var account in accounts)
            {
                var position = new Position(plan);
                Ui.Facade.Save<IPosition>(position);
                Ui.Facade.Save<IPositionData>(new PositionData(position, null, account.Number, account.Name, "", LimitationEnum.Greater));
                Ui.Facade.Save<ILink>(new Link(position, account));
            }
            return (IPlan)plan;
        });

        /// <summary>
        /// The report of the plan as its window shows it for the plan chosen there.
        /// </summary>
        public static PlanReport ReportOf(string number)
        {
            var form = OpenReport(number);
            return Ui.Run(() =>
            {
                var result = form.Report;
                form.Close();
                return result;
            });
        }

        /// <summary>
        /// Opens the report window as its entry in the main menu does (the budget window merges
        /// its menu there) and executes the report of the plan chosen there.
        /// </summary>
        public static BellaZo.Budget.Report.FormReport OpenReport(string number)
        {
            Ui.Run(() => ((IPluginFunction)ProgramSteps.Get<PluginReport>()).Call(new ArrayList()));
            var form = Ui.WaitForForm<BellaZo.Budget.Report.FormReport>();
            Ui.Run(() =>
            {
                form.Select(Ui.Facade.GetAvailable<IPlan>().Single(p => p.Number == number));
                Ui.Find<Button>(form, "_buttonExecute").PerformClick();
            });
            return form;
        }

        /// <summary>
        /// The rows of the first sheet of the written .xlsx, their non-empty cells joined by "|".
        /// </summary>
        public static string[] ReadSheet(string file)
        {
            using (var package = new OfficeOpenXml.ExcelPackage(new System.IO.FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.First();
                return Enumerable.Range(1, sheet.Dimension.End.Row).Select(r => string.Join("|", Enumerable.Range(1, sheet.Dimension.End.Column)
                    .Select(c => sheet.Cells[r, c].Value).Where(v => v != null && v.ToString() != string.Empty))).ToArray();
            }
        }

        private static TreeView Tree(FormManagement form) => Ui.Find<TreeView>(Ui.Find<ControlUserDeletableObjectTree>(form, "_controlTree"), "_treeView");

        private static void Raise(Control control, string method, DragEventArgs args) =>
            typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { args });

        private static System.Collections.Generic.IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        private static System.Collections.Generic.IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        private static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items) =>
            items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Items(i.DropDownItems)));
    }
}
