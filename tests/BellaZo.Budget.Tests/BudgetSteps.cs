using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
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
        /// Opens the budget window through the main menu.
        /// </summary>
        public static FormManagement OpenWindow()
        {
            var management = ProgramSteps.Get<PluginManagement>();
            Ui.ClickMenu(Ui.Shown(management.MenuCaptionBase), Ui.Shown(management.Caption));
            return Ui.WaitForForm<FormManagement>();
        }

        /// <summary>
        /// Clicks the entry of the window's menu with the caption and answers the dialogs that
        /// follow (the function's dialog first).
        /// </summary>
        public static void ClickWindowMenu(FormManagement form, string caption, params Func<Form, bool>[] answers)
        {
            using (var answerer = new DialogAnswerer(answers))
            {
                Ui.Post(() => Items(form.MainMenuStrip.Items).Concat(Items(ProgramWithDatabase.Main.MainMenuStrip.Items))
                    .First(i => Ui.Shown(i.Text) == Ui.Shown(caption)).PerformClick());
                Ui.WaitUntil(() => answerer.Done, "Dialoge beantwortet: " + caption);
            }
            Ui.Run(() => { }, form);
        }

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
            var plugin = ProgramSteps.Get<PluginReport>();
            // As its entry in the main menu does (the budget window merges its menu there).
            Ui.Run(() => ((IPluginFunction)plugin).Call(new ArrayList()));
            var form = Ui.WaitForForm<BellaZo.Budget.Report.FormReport>();
            return Ui.Run(() =>
            {
                var plan = Ui.Facade.GetAvailable<IPlan>().Single(p => p.Number == number);
                form.Select(plan);
                Ui.Find<Button>(form, "_buttonExecute").PerformClick();
                var result = form.Report;
                form.Close();
                return result;
            });
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        private static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items) =>
            items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Items(i.DropDownItems)));
    }
}
